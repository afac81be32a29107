/// <summary>
/// Parses a star gift row: index, two level indices, total stars and '|'-separated award indices;
/// ownStarNum is not set here, so it starts at 0.
/// </summary>
public class StarGiftInfo
{
	public int giftIndex;
	public int barrBefIndex;
	public int barrEndIndex;
	public int starAllNum;
	public int[] awardIndexArr;
	
	public int ownStarNum;

	public StarGiftInfo (string giftStr)
	{
		string[] contentStrArr = giftStr.Split(',');
		giftIndex = int.Parse(contentStrArr[0]);
		barrBefIndex = int.Parse(contentStrArr[1]);
		barrEndIndex = int.Parse(contentStrArr[2]);
		starAllNum = int.Parse(contentStrArr[3]);
		
		string[] awardStrs = contentStrArr[4].Split('|');
		awardIndexArr = new int[awardStrs.Length];
		for (int i = 0; i < awardStrs.Length; i++)
		{
			awardIndexArr[i] = int.Parse(awardStrs[i]);
		}
	}
}
