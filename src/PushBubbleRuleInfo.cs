public class PushBubbleRuleInfo {
	
	private int ruleIndex;
	public int chooseBubbleNum;
	public float[] eachPercents;
	public int ruleType;
	public int[] eachBubbleNums;
	
	/// <summary>
	/// Fields: index, choose count, '|' percents, rule type, '|' bubble counts. Percents are read
	/// with dot decimals whatever the device's culture.
	/// </summary>
	public PushBubbleRuleInfo(string content)
	{
	    string[] contentArr = content.Split(',');
		
		ruleIndex = int.Parse(contentArr[0]);
		chooseBubbleNum = int.Parse(contentArr[1]);
		
		// An empty list field leaves its array null.
		if (contentArr[2] != string.Empty)
		{
			string[] percentArr = contentArr[2].Split('|');
			
			eachPercents = new float[percentArr.Length];
			
			for (int i = 0; i < percentArr.Length; i++)
			{
				eachPercents[i] = float.Parse(percentArr[i], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		ruleType = int.Parse(contentArr[3]);
			
		if (contentArr[4] != string.Empty)
		{
			string[] numsArr = contentArr[4].Split('|');
			
			eachBubbleNums = new int[numsArr.Length];
			for (int i = 0; i < numsArr.Length; i++)
			{
				eachBubbleNums[i] = int.Parse(numsArr[i]);
			}
		}
	}
	
}
