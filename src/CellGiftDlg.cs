/*
 * Shows one reward cell of a star gift dialog and lets the player claim it. ShowCorrectCellInfo
 * fills the icons and counts from a StarCellInfo, then reads the cell's state from PlayerPrefs and
 * promotes it from grayed to claimable when the owned stars reach the cell's limit. Claiming
 * grants each award, stores state 2, notifies the parent and flies money or power icon copies
 * toward the HUD.
 */
using UnityEngine;
using System.Collections;

public class CellGiftDlg : MonoBehaviour {
	/// <summary>
	/// This is the prefix of each cell's PlayerPrefs key. GiftBox builds the same key to test for
	/// unclaimed cells, so the two must stay equal.
	/// </summary>
	public	const	string		constKeyStr = "wardkey";

	public	UISprite	starSprite;
	public	UILabel		starNumLabel;
	public	UISprite[]	awardSprites;
	public	UILabel[]	awardLabels;

	public	GameObject	grayGetObject;
	public	GameObject	getButtonObject;
	public	GameObject	markGotObject;

	private	StarCellInfo	cellInfo;

	private	int		ownStarNum;
	//0：置灰，1：已展开，2：已领取
	private	int		awardState = 0;

	// Use this for initialization
	void Start (){
	}
	
	public	void ShowCorrectCellInfo(StarCellInfo info, int	starNum){
		cellInfo = info;
		ownStarNum = starNum;
		// Only as many slots as the cell has icons are switched on. The same index i is used for
		// awardSprites, awardLabels and awardNums.
		for(int i = 0 ; i < cellInfo.iconStrs.Length ; i++){
			awardSprites[i].transform.parent.gameObject.SetActive(true);
			awardSprites[i].spriteName = cellInfo.iconStrs[i];
			string	awardStr = "x" + cellInfo.awardNums[i];
			awardLabels[i].text = awardStr;
		}
		starNumLabel.text = "x"+cellInfo.starNumber;

		CheckAwardState();
	}

	//0：置灰，1：已展开，2：已领取
	private	void	CheckAwardState(){
		string	cellKey = constKeyStr+cellInfo.cellIndex;
		// This class only ever writes 2, and an unset key reads as 0. For example, with a limit of
		// 10, 12 owned stars and nothing stored, the state becomes 1.
		awardState = PlayerPrefs.GetInt(cellKey,0);
		if(awardState == 0){
			if(ownStarNum >= cellInfo.limitStarNum){
				awardState = 1;
			}
		}

		ShowCorrectState();
	}

	private	void	ShowCorrectState(){
		grayGetObject.SetActive(false);
		getButtonObject.SetActive(false);
		markGotObject.SetActive(false);
		if(awardState == 0){
			grayGetObject.SetActive(true);
		}else if(awardState == 1){
			getButtonObject.SetActive(true);
		}else{
			markGotObject.SetActive(true);
		}
	}

	//领取按钮的事件方法
	public	void	GetButtonAction(){
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);

		//首先给用户提供能力
		for(int i = 0 ; i < cellInfo.awardTypes.Length ; i++){
			if(cellInfo.awardTypes[i] == SHOP_PROP_TYPE.SHOP_POWER_TYPE){
				//当前是体力形式
				UserInstanse.GetInstance().AddPlayerPower(cellInfo.awardNums[i]);
				DialogManager.ShowCorrectPlayerPower();
			}else{
				UserInstanse.GetInstance().AddKindPropNum(cellInfo.awardTypes[i],cellInfo.awardNums[i]);
			}
		}

		//接着将领取状态保存在本地
		string	cellKey = constKeyStr+cellInfo.cellIndex;
		PlayerPrefs.SetInt(cellKey,2);
		PlayerPrefs.Save();
		awardState = 2;
		ShowCorrectState();

		//通知父层已领取
		SendMessageUpwards("CheckCellGiftState");
		ShowAwardAnimation();
	}

	public	bool	AwardStateIsCanGet(){
		return awardState == 1;
	}

	private	void	ShowAwardAnimation(){
		for(int i = 0 ; i < cellInfo.awardTypes.Length ; i++){
			if(cellInfo.awardTypes[i] == SHOP_PROP_TYPE.AWARD_MONEY_TYPE ||
			   cellInfo.awardTypes[i] == SHOP_PROP_TYPE.SHOP_POWER_TYPE){

				string	targetObjectName = "MoneySp";
				if(cellInfo.awardTypes[i] == SHOP_PROP_TYPE.SHOP_POWER_TYPE){
					targetObjectName = "PowerSp";
				}

				GameObject	tmpObj = Instantiate(awardSprites[i].gameObject) as GameObject;
				tmpObj.transform.parent = awardSprites[i].transform.parent;
				tmpObj.transform.position = awardSprites[i].transform.position;
				tmpObj.transform.localScale = Vector3.one;

				GameObject	targetObject = GameObject.Find(targetObjectName);
				Vector3		targetVec = targetObject.transform.position;

				StartCoroutine(MoveGoodToTarget(tmpObj,targetVec));
			}
		}
	}

	IEnumerator	MoveGoodToTarget(GameObject moveObj , Vector3	targetVec){
		float	spendTime = 0.8f;
		bool	isMove = true;
		float	countTime = 0.0f;
		Transform	moveTran = moveObj.transform;
		Vector3		originVec = moveTran.position;
		// The velocity is constant so the copy takes 0.8 s, e.g. 4 units of distance gives 5 units
		// per second. Position is set before deltaTime is added, so the last frame stops just
		// short of the target before the copy is destroyed.
		Vector3		moveSpVec = (targetVec-originVec)/spendTime;
		while(isMove){
			moveTran.position = originVec+moveSpVec*countTime;
			countTime += Time.deltaTime;
			if(countTime >= spendTime){
				isMove = false;
			}
			yield return null;
		}

		Destroy(moveObj);
	}
}
