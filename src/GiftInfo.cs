/// <summary>
/// Parses a gift row: a prop type, then '|'-separated award types and award counts. An empty list
/// field leaves its array null, and the row needs at least three fields.
/// </summary>
public class GiftInfo {
	
	public SHOP_PROP_TYPE propType;
	public SHOP_PROP_TYPE[] awardTypes;
	public int[] awardNums;
	public int giftPrice;
	
	public GiftInfo(string content)
	{
	    string[] contentArr = content.Split(',');
		
		propType = (SHOP_PROP_TYPE)(int.Parse(contentArr[0]));
		
		if (contentArr[1] != string.Empty)
		{
			string[] typeArr = contentArr[1].Split('|');
			
			awardTypes = new SHOP_PROP_TYPE[typeArr.Length];
			
			for (int i = 0; i < typeArr.Length; i++)
			{
				awardTypes[i] = (SHOP_PROP_TYPE)(int.Parse(typeArr[i]));
			}
		}
		
		// Counts are parsed separately from types, so nothing checks that the two arrays have
		// equal length.
		if (contentArr[2] != string.Empty)
		{
			string[] numArr = contentArr[2].Split('|');
			
			awardNums = new int[numArr.Length];
			
			for (int i = 0; i < numArr.Length; i++)
			{
				awardNums[i] = int.Parse(numArr[i]);
			}
		}
		
		
		if (contentArr.Length == 4)
		{
		}
	}
}
