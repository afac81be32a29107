/// <summary>
/// Parses a star-reward cell: index, star count, '|'-separated icon names, award counts and award
/// types, and a star limit.
/// </summary>
public class StarCellInfo
{
	public int cellIndex;
	public int starNumber;
	public string[] iconStrs;
	
	public int[] awardNums;
	public SHOP_PROP_TYPE[] awardTypes;
	public int limitStarNum;
	
	public StarCellInfo (string itemStr)
	{
		string[] contentArr = itemStr.Split(',');
		
		cellIndex = int.Parse(contentArr[0]);
		starNumber = int.Parse(contentArr[1]);
		
		// Icon names stay strings, so an empty field gives one empty name, while an empty count or
		// type field makes int.Parse throw.
		iconStrs = contentArr[2].Split('|');
		
		string[] numstrArr = contentArr[3].Split('|');
		awardNums = new int[numstrArr.Length];
		for (int i = 0; i < numstrArr.Length; i++)
		{
			awardNums[i] = int.Parse(numstrArr[i]);
		}
		
		
		string[] typestrArr = contentArr[4].Split('|');
		awardTypes = new SHOP_PROP_TYPE[typestrArr.Length];
		for (int i = 0; i < typestrArr.Length; i++)
		{
			awardTypes[i] = (SHOP_PROP_TYPE)int.Parse(typestrArr[i]);
		}
		
		limitStarNum = int.Parse(contentArr[5]);
	}
}
