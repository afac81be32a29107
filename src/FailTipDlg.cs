/*
 * Shows the offer made after a lost round. Start picks a prop type from the play mode, and
 * ShowCorrectInfo sets the matching sprites and shows the price only when the player owns none of
 * that prop. The confirm button spends one owned prop to revive play. If none is owned, it buys
 * one for the labelled price and runs again, or it opens the money shop when funds fall short.
 */
using UnityEngine;

public class FailTipDlg : MonoBehaviour {
	
	private SHOP_PROP_TYPE shopType;
	
	public UISprite propSprite;
	
	public UILabel moneyLabel;
	
	/// <summary>
	/// Lets the touch sound play once per dialog, so the recursive call after a purchase stays
	/// silent.
	/// </summary>
	private bool isPlaySound = true;
	
	public UISprite tipLabel;

	// Use this for initialization
	void Start () {
		
		PlayModelStyle playStyle = PlayModelLogic.Instance.playModeType;
		
		// A mode that matches no case leaves shopType at the enum's default value.
		switch (playStyle)
		{
		case PlayModelStyle.PLAY_NORMAL_STYLE:
		case PlayModelStyle.PLAY_LIMIT_STYLE:
			shopType = SHOP_PROP_TYPE.SHOP_CRUSH_TYPE;
			break;
		case PlayModelStyle.PLAY_CHANLLENGE_STYLE:
			// Challenge mode offers the crush prop when isExitSurpStep returns true, and extra
			// steps otherwise.
			if (PlayModelLogic.Instance.isExitSurpStep())
			{
				shopType = SHOP_PROP_TYPE.SHOP_CRUSH_TYPE;
			}
			else
			{
				shopType = SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE;	
			}
			break;
		case PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE:
		case PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE:
		case PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE:
			shopType = SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE;
			break;
		case PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE:
		case PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE:
		case PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE:
			shopType = SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE;
			break;
		}
		
		ShowCorrectInfo();
	}
	
	
	private void ShowCorrectInfo()
	{
		int propNum = UserInstanse.GetInstance().GetKindPropNum(shopType);
		
		switch (shopType)
		{
		case SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE:
			tipLabel.spriteName = "wenzi_zengjiangbushu";
			propSprite.spriteName = "shop_bushu";
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE:
			tipLabel.spriteName = "wenzi_zengjiashijian";
			propSprite.spriteName = "shop_shijian";
			break;
		case SHOP_PROP_TYPE.SHOP_CRUSH_TYPE:
			tipLabel.spriteName = "wenzi_chongjibo";
			propSprite.spriteName = "shop_chongji";
			break;
		default:
		    break;
		}
		
		// The money label carries the price and is visible only when the player has to buy.
		if (propNum <= 0)
		{
			moneyLabel.gameObject.SetActive(true);
		}
		else
		{
			moneyLabel.gameObject.SetActive(false);
		}
	}
	
	public void CloseTipDialog()
	{
		Destroy(this.gameObject);
		DialogManager.PopLoseDialog();
	}
	
	public void SureButtonAction()
	{	
		if (isPlaySound)
		{
			SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
			isPlaySound = false;
		}
		
		if (UserInstanse.GetInstance().GetKindPropNum(shopType) > 0)
		{
			UserInstanse.GetInstance().UseOrCancleBeforePropNum(shopType, true);
			StrikeManager.Instance.ShowFirstBubble();
			EmitterController.Instance.ReliveAction();
			
			// The crush prop is fired as a crush bubble; step and time props instead refresh the
			// play info and restart the slide.
			if (shopType == SHOP_PROP_TYPE.SHOP_CRUSH_TYPE)
			{
				StrikeManager.Instance.ExecuteEmissionPropPubble(PubbleColorType.PUBBLE_CRUSH_PROP_TYPE);
			}
			else
			{
				PlayModelLogic.Instance.PrepareUseInfo();
				SlidePlayPanel.Instance.RestartSlide();
			}
			
			DataEyeManager.CountGoodsEvent(shopType, Data_GOODS_STATE.DATA_GOODS_USE);
			
			Destroy(this.gameObject);
		}
		else
		{
			UILabel priceLabel = moneyLabel.GetComponent<UILabel>();
			// The price comes from the label text, so that text must be a plain integer or
			// int.Parse throws.
			int usePrice = int.Parse(priceLabel.text);
			
			if (UserInstanse.GetInstance().GetPlayerMoney() >= usePrice)
			{
				UserInstanse.GetInstance().UsePlayerMoney(usePrice);
				
				UserInstanse.GetInstance().AddKindPropNum(shopType, 1);
				
				// After one prop is added the count is above zero, so this call takes the use
				// branch; the buy event is logged only after that use.
				SureButtonAction();
				
				DataEyeManager.CountGoodsEvent(shopType, Data_GOODS_STATE.DATA_GOODS_BUY_FIN);
			}
			else
			{
				DialogManager.PopBuyMoneyShopDialog();
			}			
		}
	}
}
