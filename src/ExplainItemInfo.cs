/// <summary>
/// Parses one comma-separated row into icon, description and name strings; with fewer than three
/// fields all three stay null.
/// </summary>
public class ExplainItemInfo {
	
	public string iconString;
	public string descString;
	public string nameString;
	
	public ExplainItemInfo(string content)
	{
        string[] itemArr = content.Split(',');
       
        if (itemArr.Length > 2)
        {
            iconString = itemArr[0];
            descString = itemArr[1];
            nameString = itemArr[2];
        }
	}
}
