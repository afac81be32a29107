/*
 * Shows a star gift box in one of three states: closed, open with an owned/total star label, or
 * touchable when a cell reward can be claimed. Its index is the object name after the first eight
 * characters. Info comes from StarGiftManager's record, or else from Configuration. Touching opens
 * PassBarrDlg, which calls ReceiveNotification once nothing is left to claim.
 */
using UnityEngine;

public class GiftBox : MonoBehaviour {
	public	GameObject	giftBoxOpen;
	public	GameObject	giftBoxClose;
	public	GameObject	giftBoxTouch;

	public	UILabel		showStarLabel;

	public	UITexture	showStarSp;

	private	StarGiftInfo	giftInfo;
	//0:关闭，1：未领取，2：可领取
	private	int		giftBoxState = 0;

	// Use this for initialization
	void Start (){
		int	currIndex = int.Parse(gameObject.name.Substring(8));
		giftInfo = StarGiftManager.Instance.GetRecordStarBoxInfo(currIndex);
		if(giftInfo==null){
			giftInfo = Configuration.GetCorrectGiftInfo(currIndex);
		}
		ShowCorrectInfo();
	}
	
	private	void	ShowCorrectInfo(){


		int ownStarNum = giftInfo.ownStarNum;
		// A zero count is recomputed from the user's level stars over this box's range, so a range
		// that truly has zero stars is recounted on every call.
		if(ownStarNum == 0){
			ownStarNum = UserInstanse.GetInstance().GetStarNumber(giftInfo.barrBefIndex-1,giftInfo.barrEndIndex);
		}

		giftInfo.ownStarNum = ownStarNum;

		if(ownStarNum == 0){
			// With no stars, the box stays closed while the first level of its range is locked;
			// otherwise it shows 0/total.
			LevelInfo currBarrInfo = UserInstanse.GetInstance().GetBarrInfoByIndex(giftInfo.barrBefIndex-1);
			if(currBarrInfo.open == 0){
				giftBoxState = 0;
			}else{
				giftBoxState = 1;
			}

		}else{
			giftBoxState = 0;
			for(int i = 0 ; i < giftInfo.awardIndexArr.Length ; i++){
				StarCellInfo	tmpCellInfo = Configuration.GetCellGiftInfo(giftInfo.awardIndexArr[i]);
				// One reached cell whose stored state is not 2 is enough to make the box
				// touchable.
				if(tmpCellInfo.limitStarNum <= ownStarNum){
					string	cellKey = CellGiftDlg.constKeyStr + tmpCellInfo.cellIndex;
					int tmpState = PlayerPrefs.GetInt(cellKey,0);
					if(tmpState != 2){
						giftBoxState = 2;
						break;
					}
				}
			}

			// With no unclaimed reached cell, the box shows its star count, on a recount too.
			if(giftBoxState == 0){
				giftBoxState = 1;
			}
		}

		OpenOneState();
	}

	private	void	OpenOneState(){
		giftBoxClose.SetActive(false);
		giftBoxOpen.SetActive(false);
		giftBoxTouch.SetActive(false);
		if(giftBoxState == 0){
			giftBoxClose.SetActive(true);
		}else if(giftBoxState == 1){
			giftBoxOpen.SetActive(true);
			string	showStarStr = giftInfo.ownStarNum+"/"+giftInfo.starAllNum;
			showStarLabel.text = showStarStr;
		}else{
			giftBoxTouch.SetActive(true);
		}
	}

	//礼品盒的事件方法
	public	void	TouchBoxAction(){
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		DialogManager.PopPassBarrDlg(giftInfo,gameObject);
	}

	public	void	ReceiveNotification(){
		giftBoxState = 1;
		OpenOneState();
	}

	//展开界面时，会用到！
	public	StarGiftInfo	GetBoxStarInfo(){
		return giftInfo;
	}

	public	void	ShowCorrectStarInfo(){
		int currIndex = int.Parse(gameObject.name.Substring(8));
		giftInfo = Configuration.GetCorrectGiftInfo(currIndex);

		ShowCorrectInfo();
	}
}
