/// <summary>
/// Parses a shop row of seven comma-separated fields: icon, count, description, price, prop type,
/// show value and extra count.
/// </summary>
public class ShopItemInfo 
{
	public string iconString;
	public int itemNumber;
	public string itemDesc;
	public int itemPrice;
	
	public SHOP_PROP_TYPE shopPropType;
	public int itemShow;
	public int extraNum;
	
	public ShopItemInfo(string content)
	{
        string[] itemArr = content.Split(',');
       
        if (itemArr.Length > 0)
        {
            iconString = itemArr[0];
            itemNumber = int.Parse(itemArr[1]);
            // The description is taken as the third field unchanged, so it cannot contain a comma
            // itself.
            itemDesc = itemArr[2];
            itemPrice = int.Parse(itemArr[3]);
            shopPropType = (SHOP_PROP_TYPE)(int.Parse(itemArr[4]));
            itemShow = int.Parse(itemArr[5]);
			
			extraNum = int.Parse(itemArr[6]);
        }
	}
}
