/// <summary>
/// Parses a login-reward row: index, icon name, and '|'-separated prop types and counts. Neither
/// list is checked for emptiness before parsing, so an empty list field makes int.Parse throw.
/// </summary>
public class LoginItemInfo 
{
	public int itemIndex;
	public string iconString;
	public SHOP_PROP_TYPE[] itemTypes;
	public int[] itemNumbers;
	
	public LoginItemInfo(string content)
	{
        string[] contentArr = content.Split(',');
		
		// Always true after Split; a row with fewer than four fields makes the indexing throw.
		if (contentArr.Length > 0)
		{
			itemIndex = int.Parse(contentArr[0]);
			iconString = contentArr[1];
			
			string[] typeArr = contentArr[2].Split('|');
			itemTypes = new SHOP_PROP_TYPE[typeArr.Length];
			for (int i = 0; i < typeArr.Length; i++)
			{
				itemTypes[i] = (SHOP_PROP_TYPE)int.Parse(typeArr[i]);
			}
			
			string[] numArr = contentArr[3].Split('|');
			itemNumbers = new int[numArr.Length];
			for (int i = 0; i < numArr.Length; i++)
			{
				itemNumbers[i] = int.Parse(numArr[i]);
			}
		}	
	}
}
