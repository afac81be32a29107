/*
 * One shop row, for a prop or for money as isPropList selects. Start parses the row index from the
 * object name, fetches the entry from Configuration and destroys the row when there is none or
 * itemShow is 0. Prop rows spend in-game money and credit props; money rows go through
 * RechargeInstanse, with HandleBuyMoney and HandleBuyFail as callbacks. Each buy press logs a
 * touch event.
 */
using UnityEngine;

public class ShopPropItem : MonoBehaviour
{
	
	public UISprite iconSprite;
	public UILabel numLabel;
	public UILabel descLabel;
	public UILabel priceLabel;
	
	private ShopItemInfo itemInfo;

    public bool isPropList = true;
	
	void Start()
	{
		// The name needs four leading characters and then an integer: "Item3" gives index 3; a
		// shorter name or a non-numeric rest throws.
		string indexString = gameObject.name.Substring(4);
		int index = int.Parse(indexString);
    
        if (isPropList)
        {
		    itemInfo = Configuration.Instance.GetShopPropInfoByIndex(index);
        }
        else
        {
            itemInfo = Configuration.Instance.GetShopMoneyInfoByIndex(index);
        }
		if (itemInfo == null || itemInfo.itemShow == 0)
        {
			Destroy(gameObject);
		}
        else
        {
		    ShowCorrectInfo();
        }
	}
	
	private void ShowCorrectInfo()
	{
		iconSprite.spriteName = itemInfo.iconString;
        if (isPropList)
        {
		    numLabel.text = "x"+ UserInstanse.GetInstance().GetKindPropNum(itemInfo.shopPropType).ToString();
        }
        else
        {
            // Money rows show no count, so the label's parent object is removed.
            Destroy(numLabel.transform.parent.gameObject);
        }
		descLabel.text = itemInfo.itemDesc;
		priceLabel.text = itemInfo.itemPrice.ToString();
	}
	
	public void BuyButtonAction()
	{

        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        if (isPropList)
        {
		    BuyPropGoods();
        }
        else
        {
            BuyMoneyGoods();
        }

        // The touch event is logged after either branch, whether or not a purchase happened.
        DataEyeManager.CountGoodsEvent(itemInfo.shopPropType, Data_GOODS_STATE.DATA_GOODS_TOUCH);
	}
	
	private void BuyPropGoods()
	{
		// Strictly more money than the price is needed; otherwise SendMessageUpwards calls
		// OpenMoneyList by name on a parent, which switches ShopPanel to its money tab.
		if(UserInstanse.GetInstance().GetPlayerMoney() > itemInfo.itemPrice)
        {
			UserInstanse.GetInstance().UsePlayerMoney(itemInfo.itemPrice);
			UserInstanse.GetInstance().AddKindPropNum(itemInfo.shopPropType,itemInfo.itemNumber);

            // The tip text is the sprite name and the amount joined by a comma.
            string propName = Configuration.GetKindPropSpriteName(itemInfo.shopPropType) + "," + itemInfo.itemNumber.ToString();
            DialogManager.ShowGoodTips(propName);

			numLabel.text = "x"+ UserInstanse.GetInstance().GetKindPropNum(itemInfo.shopPropType).ToString();

            DataEyeManager.CountGoodsEvent(itemInfo.shopPropType, Data_GOODS_STATE.DATA_GOODS_BUY_FIN);
		}
        else
        {
            SendMessageUpwards("OpenMoneyList");
        }
	}
	
	private void BuyMoneyGoods()
	{
        RechargeInstanse.GetInstance().RechargeFunc(itemInfo.shopPropType, HandleBuyMoney, HandleBuyFail);
	}

	
	public void HandleBuyMoney()
	{
			// Credits extraNum of money, not itemNumber.
			UserInstanse.GetInstance().AddPlayerMoney(itemInfo.extraNum );
            string propName = Configuration.GetKindPropSpriteName(SHOP_PROP_TYPE.AWARD_MONEY_TYPE) + "," + itemInfo.extraNum.ToString();
            DialogManager.ShowGoodTips(propName);
		
	}
	
	
	public void HandleBuyFail ()
	{
		
	}
}
