using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//不同游戏模式逻辑
public class PlayModelLogic:MonoBehaviour {
	//步数报警阈值
	private const int step_WarningStepNum = 10;
	//时间报警阈值
	private const int time_WarningTimeNum = 15;
	/// <summary>
	/// Set in Awake so other scripts' Start methods can reach this instance; it holds only the most
	/// recently awoken component.
	/// </summary>
	private static PlayModelLogic m_Instance;
	//关卡相关设置
	private LevelInfo leveInfo;
	//模式类型参数
	public PlayModelStyle playModeType  = PlayModelStyle.PLAY_NORMAL_STYLE;

	//步数\时间类型相关
	public int step_AllStepNum;
	public int step_SurplusStepNum;
	public int step_UsedStepNum;
	private UILabel step_SurpNumLabel;
	//时间模式
	private float time_SurplusTimeNum;
	private float time_AllNum;
	private UISprite time_SurpSprite;
	//老的限制模式
	private int limit_CountShootNum;
	//是否爆出提示对话框
	private bool isShowTime = false;

	public static PlayModelLogic Instance{
		get{ 
			return m_Instance;
		}
	}

	void Awake(){
		m_Instance = this;
	}

	void Start () {
		// Level data is indexed by the chosen level, so the user singleton must already hold a
		// valid choice when this runs.
		leveInfo = UserInstanse.GetInstance ().LevelData [UserInstanse.GetInstance ().GetChooseBarrIndex ()];
		
		//赋予模式类型
		playModeType = (PlayModelStyle)leveInfo.type;
		//step
		step_SurplusStepNum = leveInfo.step;
		// Captured before pre-bought extra steps are added, so the step percentage can exceed 1
		// once that bonus applies.
		step_AllStepNum = step_SurplusStepNum;
		step_SurpNumLabel = GameObject.Find ("SurpStepLabel").GetComponent<UILabel> ();
		// The counter panel starts hidden and is shown only for step and time modes; the time
		// branch reuses the same label.
		step_SurpNumLabel.transform.parent.gameObject.SetActive (false);
		if(playModeType == PlayModelStyle.PLAY_CHANLLENGE_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE
		   || playModeType == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE){
			step_SurpNumLabel.transform.parent.gameObject.SetActive (true);
			ShowCurrentStepNum ();
		}
		//time
		time_SurplusTimeNum = leveInfo.level_time;
		// Time modes never overwrite the step text, because ShowSurpTime replaces the label text
		// with a minutes:seconds string.
		if(playModeType == PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE || playModeType == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE
		   || playModeType == PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE){
			step_SurpNumLabel.transform.parent.gameObject.SetActive (true);
			step_SurpNumLabel.GetComponentInChildren<UISprite>().enabled = true;
			// Total time is recorded only for time modes, so GetSurpTimePercent returns 0 in every
			// other mode.
			time_AllNum = time_SurplusTimeNum;
			ShowSurpTime();
		}

		//create help pubble
		if(playModeType == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE || playModeType == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE)
		{
			// The three level values are passed through to the helper controller in this order;
			// this class reads none of them.
			HelpController.Instance.ControllerHelp(leveInfo.help_one_num,leveInfo.help_two_num,leveInfo.help_thr_num);
		}

		//create boss pubble
		CreateBoss(leveInfo);
		//compute prepare prop
		PrepareUseInfo();
		//create tutorial
		CreateTutor();
		//hidden deadLine
		HiddenDeadLine();
	}

	//准备发射道真的prop
	public void PrepareUseInfo(){
		//get add step prop
		if(UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE))
		{
			ShopItemInfo shopInfo = Configuration.Instance.GetBeforePropInfo(SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE);
			// Raises the total as the time prop does, so the percentage stays at or below 1; with
			// 20 steps plus 5, both values become 25.
			step_SurplusStepNum += shopInfo.extraNum;
			step_AllStepNum = Mathf.Max(step_AllStepNum, step_SurplusStepNum);
			ShowCurrentStepNum();
		}

		//use add time prop
		if(UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE))
		{
			// The time warning is re-armed because the extra seconds push the clock back above the
			// warning threshold.
			isShowTime = false;
			ShopItemInfo shopInfo = Configuration.Instance.GetBeforePropInfo(SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE);
			time_SurplusTimeNum += shopInfo.extraNum;
			// Raises the total so the time percentage stays at or below 1; with 60 s plus 15 s,
			// both values become 75.
			time_AllNum = Mathf.Max(time_AllNum,time_SurplusTimeNum);
			ShowSurpTime();
		}
	}

	/// <summary>
	/// Levels without a boss lose their BossController component, and IsBossType relies on its
	/// absence.
	/// </summary>
	private void CreateBoss(LevelInfo leveInfo){
		if(leveInfo.boss_type > 0){
			BossController bossContro = gameObject.GetComponent<BossController> ();
			bossContro.CreateBoss (leveInfo.boss_type, leveInfo.boss_life);
		}
		else {
			Destroy(gameObject.GetComponent<BossController>());
		}
	}

	private void CreateTutor(){
		ExtraInfo extra = Configuration.GetExtraInfoByBarrIndex (UserInstanse.GetInstance ().GetChooseBarrIndex ());
		if(extra == null || extra.tutorNum <= 0){
			return;
		}
		bool isFirst = true;
		// The first creature spawns at a random height between 4 and 5, and each later one is
		// placed one unit higher.
		float height = UnityEngine.Random.Range (4f,5f);
		for(int i = 0; i < extra.tutorNum; i++){
			if(!isFirst){
				height ++;
			}
			isFirst = false;
			GameObject tutorPrefab = Resources.Load ("Animal_Effects/xiaowuguiEffect/TutoriPerfab") as GameObject;
			GameObject tutorObject = Instantiate(tutorPrefab) as GameObject;
			tutorObject.transform.parent = transform.parent;
			tutorObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(-3.2f,3.2f),height,-1.8f);
			// tutorSpeed must hold at least tutorNum entries, or indexing it here throws.
			tutorObject.GetComponent<TutorAnimScript>().SetTutorMoveSpeed(extra.tutorSpeed[i]);
		}
	}

	//隐藏掉掉线状态
	private void HiddenDeadLine(){
		GameObject deadLine = GameObject.Find ("PlayLayer/LogicParent/OtherContainer/PositionParent/old_DieLinePositon");
		// These modes keep the old death line; every other mode hides its animated child.
		if(playModeType == PlayModelStyle.PLAY_CHANLLENGE_STYLE || playModeType == PlayModelStyle.PLAY_NORMAL_STYLE 
		   || playModeType == PlayModelStyle.PLAY_LIMIT_STYLE){
			return;
		}
		deadLine.GetComponentInChildren<Animator>().gameObject.SetActive(false);
	}

	//管理不同模式逻辑
	/// <summary>
	/// Manages the kind model logic.
	/// </summary>
	public void ManageKindModelLogic(){
		// Time modes do nothing per shot; their countdown is started once through
		// PlayModelInterface.
		switch (Instance.playModeType) {
			case PlayModelStyle.PLAY_NORMAL_STYLE:
				PlayModelOldNormalType();
				break;
			case PlayModelStyle.PLAY_CHANLLENGE_STYLE:
				PlayModelChallengeType();
				break;
			case PlayModelStyle.PLAY_LIMIT_STYLE:
				PlayModelOldLimitType();
				break;
			case PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE:
				PlayModelNewStepType();
				break;
			case PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE:
				break;
			case PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE:
				PlayModeNewHelpStepType();
				break;
			case PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE:
				break;
			case PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE:
				PlayModelNewBossStepType();
				break;
			case PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE:
				break;
			default:
				break;
		}
	}

	//老的不同模式逻辑
	private void PlayModelOldNormalType(){
	}

	//挑战模式
	private void PlayModelChallengeType(){
		EveryStepCheck ();
	}

	//老版排行限制模式逻辑
	private void PlayModelOldLimitType(){
		//step handle
		limit_CountShootNum++;
		CreateNewPubbles ();
	}

	//创建新泡泡  老的用
	/// <summary>
	/// Creates the new pubbles.
	/// </summary>
	private void CreateNewPubbles(){
		//4步是周期
		if (limit_CountShootNum % 4 == 0) {
			//创建泡泡
			Dictionary<int, PubbleRowInfo> rowPubbles = UserInstanse.GetRandomInfo ();
			BubbleGenerate.Instance.GenreateLimitBubble (rowPubbles);
			//移动
			SlidePlayPanel.Instance.SlideTopPanelUpType ();
		}
	}



	#region 新的过关方式

	//泡泡消除之后计算逻辑
	/// <summary>
	/// Checks the surplus step.
	/// </summary>
	private void EveryStepCheck(){
		// The used count stops advancing at zero, but the warning, the label refresh and the fail
		// check still run.
		if (step_SurplusStepNum > 0) {
			step_UsedStepNum ++;
			step_SurplusStepNum --;
		} 
		//判断报警用户
		PopWarningTip ();
		ShowCurrentStepNum ();
		StartCoroutine (CheckSurplusStepChallengeType ());
	}

	//警告提示
	/// <summary>
	/// Pops the warning tip.
	/// </summary>
	private void PopWarningTip(){
		// Exact equality fires the warning once, on the shot that lowers the count to 10; steps
		// added by other paths can skip past it.
		if (step_SurplusStepNum == step_WarningStepNum) {
			DialogManager.TipStepWarning();
		}
	}

	//显示当前步数
	/// <summary>
	/// Shows the current step number.
	/// </summary>
	private void ShowCurrentStepNum(){
		if (step_SurpNumLabel != null) {
			step_SurpNumLabel.text = string.Empty + step_SurplusStepNum;
		}
	}

	//检测剩余步数挑战模式
	/// <summary>
	/// Checks the surplus step challenge type.
	/// </summary>
	/// <returns>The surplus step challenge type.</returns>
	IEnumerator CheckSurplusStepChallengeType(){
		if (playModeType == PlayModelStyle.PLAY_CHANLLENGE_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE 
		    || playModeType == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE) {
			if (step_SurplusStepNum <= 0) {
				// The short wait lets the current shot settle; failure plays only if the panel is
				// still able to shoot.
				yield return new WaitForSeconds(0.05f);
				if(SlidePlayPanel.Instance.IsCanShootBubbleState()){
					SlidePlayPanel.Instance.StopSlide();
					EmitterController.Instance.PlayFailAnimation();
				}
			}
		}
	}

	/// <summary>
	/// Judges whether surplus steps exist.
	/// </summary>
	/// <returns><c>true</c>, if surplus steps exist, <c>false</c> otherwise.</returns>
	public bool isExitSurpStep(){
		if (step_SurplusStepNum > 0) {
			return true;
		} 
		return false;	
	}

	public int GetSurpStep(){
		return step_SurplusStepNum;
	}

	/// <summary>
	/// Decreases the surplus step.
	/// </summary>
	private void ShowExtraStep(){
		step_SurplusStepNum --;
		step_SurplusStepNum = Mathf.Max (0,step_SurplusStepNum);
		ShowCurrentStepNum ();
	}
	/// <summary>
	/// New step type.
	/// </summary>
	private void PlayModelNewStepType(){
		EveryStepCheck ();
	}

	//time模式 倒计时
	IEnumerator CountSurpTime(){
		// Runs every frame for the rest of the scene, but time drains only while the panel allows
		// counting.
		while(true){
			if(SlidePlayPanel.Instance.IsCanCountTime()){
				bool wasCounting = time_SurplusTimeNum > 0;
				time_SurplusTimeNum -= Time.deltaTime;
				if(time_SurplusTimeNum < 0){
					time_SurplusTimeNum = 0;
				}
				ShowSurpTime();
				PopTimeWarningTip();
				// The check that ends the level starts on the frame the time runs out, not again on
				// each later frame at zero.
				if (wasCounting) {
					StartCoroutine(CheckSurpTimeTopPopBuy());
				}
			}
			yield return null;
		}
	}

	//显示剩余时间
	/// <summary>
	/// Shows the surp time.
	/// </summary>
	private void ShowSurpTime(){
		if (step_SurpNumLabel != null) {
			step_SurpNumLabel.text = GetSurpTimeString();
		}
	}

	//计算时间坐标
	/// <summary>
	/// Gets the surp time string.
	/// </summary>
	/// <returns>The surp time string.</returns>
	private string GetSurpTimeString(){
		string timeStr = string.Empty;
		int intTime = Mathf.FloorToInt(time_SurplusTimeNum);
		int min = intTime / 60;
		int sec = intTime % 60;
		// Each part has two digits; for example, 75 s gives min 1 and sec 15, which shows as
		// "01:15".
		if (min < 10) {
			timeStr += "0";
			timeStr += min.ToString();
		} else {
			timeStr += min.ToString();
		}
		timeStr += ":";
		if (sec < 10) {
			timeStr += "0";
			timeStr += sec.ToString();
		} else {
			timeStr += sec.ToString();
		}

		return timeStr;
	}

	private void PopTimeWarningTip(){
		// Time is a float, so the warning fires when it falls within two frames of 15 s, and the
		// flag keeps it to once per arming.
		if (Mathf.Abs (time_SurplusTimeNum - time_WarningTimeNum) < 2 * Time.deltaTime && !isShowTime) {
			isShowTime = true;
			DialogManager.TipTimeWarning ();
		}
	}

	//如果时间达到0，检测当前是否能够弹出购买对话框
	/// <summary>
	/// Checks the surp time top pop buy.
	/// </summary>
	/// <returns>The surp time top pop buy.</returns>
	IEnumerator CheckSurpTimeTopPopBuy(){
		if (time_SurplusTimeNum <= 0) {
			yield return new WaitForSeconds (0.05f);
			SlidePlayPanel.Instance.StopSlide();
			EmitterController.Instance.PlayFailAnimation ();
		}
	}

	//开始时间模式的倒计时
	public void PlayModelInterface(){
		if (playModeType == PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE) {
			PlayModelNewTimeType ();
		} else if (playModeType == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE) {
			PlayModelNewTimeType ();
		} else if (playModeType == PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE) {
			PlayModelNewBossTimeType ();
		}
	}

	/// <summary>
	/// Judges whether surplus time exists.
	/// </summary>
	/// <returns><c>true</c>, if surplus time exists, <c>false</c> otherwise.</returns>
	public bool IsExitSurpTime(){
		if (time_SurplusTimeNum > 0) {
			return true;
		} 
		return false;
	}

	public int GetSurpTime(){
		return (int)time_SurplusTimeNum;
	}

	/// <summary>
	/// Decreases the surplus time.
	/// </summary>
	private void ShowExtraTime(){
		// Takes one whole second, clamped at zero, and refreshes the label.
		time_SurplusTimeNum --;
		time_SurplusTimeNum = Mathf.Max (0f,time_SurplusTimeNum);
		ShowSurpTime ();
	}
	/// <summary>
	/// New time type.
	/// </summary>
	private void PlayModelNewTimeType(){
		StartCoroutine (CountSurpTime ());
	}

	//Help模式
	/// <summary>
	/// Checks the help succee.
	/// </summary>
	/// <returns><c>true</c>, if help succee was checked, <c>false</c> otherwise.</returns>
	private bool CheckHelpSuccee(){
		return false;
	}

	//帮助步数模式
	private void PlayModeNewHelpStepType(){
		if (CheckHelpSuccee ()) {
			//judge success
		} else {
			//sll jisuan
			EveryStepCheck ();
		}
	}

	//帮助时间模式
	private void PlayModelNewHelpTimeType(){
		if (CheckHelpSuccee ()) {
		} else {
		}
	}

	//Boss步数模式
	private void PlayModelNewBossStepType(){
		EveryStepCheck ();
	}

	//Boss时间模式
	public void PlayModelNewBossTimeType(){
		StartCoroutine (CountSurpTime ());
	}
	#endregion

	//判断当前是否为老模式
	/// <summary>
	/// Currents the model is old.
	/// </summary>
	/// <returns><c>true</c>, if model is old was currented, <c>false</c> otherwise.</returns>
	public bool CurrentModelIsOld(){
		// This relies on enum order: every style before the new-player modes counts as old.
		if (playModeType < PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE) {
			return true;
		} return false;
	}

	//关卡是不是boss模式
	public bool IsBossType(){
		// True only while the BossController component survives CreateBoss.
		BossController bossController = GetComponent<BossController> ();
		if(bossController != null){
			return true;
		}
		return false;
	}

	//是不是时间模式
	public bool IsTimeType(){
		return playModeType == PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE 
			|| playModeType == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE 
				|| playModeType == PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE;
	}

	//是不是步数模式
	public bool IsStepType(){
		return playModeType == PlayModelStyle.PLAY_CHANLLENGE_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE 
			|| playModeType == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE || playModeType == PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE;
	}

	//减少时间或者步数
	public void ShowExtraTimeOrStep(){
		if (IsTimeType()) {
			ShowExtraTime();
		}else if(IsStepType()){
			ShowExtraStep();
		}
	}

	//是不是帮助模式
	public bool IsHelpType(){
		return playModeType == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE || playModeType == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE;
	}

	//time percent
	private float GetSurpTimePercent(){
		if (time_AllNum > 0) {
			// In time modes, yields remaining time divided by total time, where the total includes
			// any pre-bought extra time.
			return time_SurplusTimeNum / time_AllNum;
		}
		return 0;
	}

	//step percent
	private float GetSurpStepPercent(){
		if (step_AllStepNum > 0) {
			return (float)step_SurplusStepNum / (float)step_AllStepNum;
		}
		return 0;
	}
	/// <summary>
	/// Gets the surp percent.
	/// </summary>
	/// <returns>The surp percent.</returns>
	public float GetSurpPercent(){
		if (IsTimeType ()) {
			return GetSurpTimePercent();
		} else if (IsStepType ()) {
			return GetSurpStepPercent();
		}
		return 0;
	}

	//获取boss类型
	public int GetBossType(){
		return leveInfo.boss_type;
	}
}
