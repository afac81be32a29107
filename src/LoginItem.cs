/*
 * Shows one day cell of the login reward dialog, indexed by the object name after four characters.
 * State 0 is unavailable, 1 claimable and 2 claimed; it is read from LoginInstance at start.
 * Claiming by tap or by ChangeGetState adds each item count, asks the dialog for the award effect
 * and saves state 2.
 */
using UnityEngine;

public class LoginItem : MonoBehaviour {

	public	UISprite	itemSprite;
	public	UISprite	iconSprite;
	public	GameObject	markObject;

	private	int			awardState = 0;
	private	LoginItemInfo	loginItemInfo;

	// Use this for initialization
	void Start (){
		markObject.SetActive(false);
		int	itemIndex = int.Parse(gameObject.name.Substring(4));
		//获取到本条信息
		loginItemInfo = Configuration.Instance.GetLoginAwardInfoByIndex(itemIndex);
		//取到本条的状态
		awardState = LoginInstance.Instance().GetIndexDayState(itemIndex);
		//开始显示正确的图片信息
		ShowCorrectInfo();
	}

	//正确的显示奖励信息
	private	void	ShowCorrectInfo(){
		iconSprite.spriteName = loginItemInfo.iconString;

		//表明未通过
		if(awardState == 0){

		}else if(awardState == 1){
			//表明可以通过
			itemSprite.spriteName = "denglu_kuang02";
		}else{
			//表明已经通过
			markObject.SetActive(true);
		}
	}

	//点击当前背景
	public	void	LoginItemAction(){
		// In states 0 and 2, a tap only sends a tip text up to LoginDialog.ShowTipLabel.
		if(awardState == 0){
			string	tipStr = "不可领取";
			SendMessageUpwards("ShowTipLabel",tipStr);
		}else if(awardState == 1){
			//可以获取奖励
			awardState = 2;
			//立即增加奖励
			for(int i = 0 ; i < loginItemInfo.itemTypes.Length ; i++){
				// Each item type is paired with the count at the same index in itemNumbers.
				UserInstanse.GetInstance().AddKindPropNum(loginItemInfo.itemTypes[i],
				                                          loginItemInfo.itemNumbers[i]);
			}

			/*增加弹出动画与窗口又消失
			 */
			SendMessageUpwards("ShowAwardEffect",loginItemInfo.iconString);

			markObject.SetActive(true);

			//保存状态在本地(保存2)
			LoginInstance.Instance().SaveSevGetAwardState(
				loginItemInfo.itemIndex,awardState);
		}else if(awardState == 2){
			string	tipStr = "已领取";
			SendMessageUpwards("ShowTipLabel",tipStr);
		}
	}

	/// <summary>
	/// This method does nothing unless the item is claimable, so items already claimed are not
	/// granted twice. Unlike a tap, it also restores the normal frame sprite.
	/// </summary>
	public	void	ChangeGetState(){
		if(awardState == 1){
			awardState = 2;
			markObject.SetActive(true);
			itemSprite.spriteName = "denglu_kuang01";
			//立即增加奖励
			for(int i = 0 ; i < loginItemInfo.itemTypes.Length ; i++){
				UserInstanse.GetInstance().AddKindPropNum(loginItemInfo.itemTypes[i],
				                                          loginItemInfo.itemNumbers[i]);
			}

			/*增加弹出动画与窗口又消失
			 */
			SendMessageUpwards("ShowAwardEffect",loginItemInfo.iconString);

			//保存状态在本地(保存2)
			LoginInstance.Instance().SaveSevGetAwardState(
				loginItemInfo.itemIndex,awardState);
		}
	}
}
