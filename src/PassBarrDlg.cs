/*
 * Lists the reward cells of one star gift box. ShowCorrectInfo has to run before Start, because
 * Start reads the stored info to fill the title and give each cell its StarCellInfo and the box's
 * star count. CellGiftDlg claims call CheckCellGiftState, which tells the box to open once no cell
 * is claimable.
 */
using UnityEngine;

public class PassBarrDlg : MonoBehaviour {

	public	UILabel	starNumLabel;
	public	UILabel	barrIndexLabel;
	private	StarGiftInfo barrGiftInfo;

	public	CellGiftDlg[]	cellList;

	private	GameObject		touchButtonObject;

	// Use this for initialization
	void Start (){
		ShowAllCellInfo();
	}

	public	void	ShowCorrectInfo(StarGiftInfo info,GameObject touchObject){
		barrGiftInfo = info;
		touchButtonObject = touchObject;
	}

	private	void	ShowAllCellInfo(){
		//首先显示标题信息
		string	barrIndexStr = barrGiftInfo.barrBefIndex+"/"+barrGiftInfo.barrEndIndex;
		barrIndexLabel.text = barrIndexStr;

		string	barrStarStr = barrGiftInfo.ownStarNum+"/"+barrGiftInfo.starAllNum;
		starNumLabel.text  = barrStarStr;

		//然后显示七个小格子信息
		for(int i = 0 ; i < cellList.Length ; i++){
			// Cell i uses award index i, so awardIndexArr needs at least as many entries as
			// cellList.
			StarCellInfo	cellInfo = Configuration.GetCellGiftInfo(barrGiftInfo.awardIndexArr[i]);
			cellList[i].ShowCorrectCellInfo(cellInfo,barrGiftInfo.ownStarNum);
		}
	}

	//检查全部是否有可领取的
	public	void	CheckCellGiftState(){
		bool	canGetState = false;
		for(int i = 0 ; i < cellList.Length ; i++){
			if(cellList[i].AwardStateIsCanGet()){
				canGetState = true;
			}
		}

		if(!canGetState){
			//表明全部都领取过了，
			touchButtonObject.SendMessage("ReceiveNotification");
		}
	}

	//点击关闭按钮
	public	void	CloseDlgAction(){
		SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
		Destroy(gameObject);
	}
}
