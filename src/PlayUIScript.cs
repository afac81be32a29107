/*
 * Drives the play screen's UI: coin count, score bar and stars, boss health bar, prop buttons,
 * combo score labels and the opening animation. Start copies the level's star thresholds and shows
 * the coins; each AddScore call then adds a burst score, refreshes the bar and stars and, in boss
 * levels, passes the total score on to the boss. ShowPreUIEffect slides the top and bottom panels
 * into place, then fires ShowUIEndDelegate and registers ShowTargetDlg with SlidePlayPanel. The
 * target dialog's midpoint callback is forwarded to ShowTargetMidDelegate, and DestroyTarget
 * finishes the sequence by enabling the pause button. The single instance is stored in Awake for
 * other scripts to reach.
 */
using UnityEngine;
using System.Collections;

//游戏界面的UI逻辑控制

public class PlayUIScript : MonoBehaviour {
	//玩家钱数
	public UILabel moneyLabel;
	private int customNumber;
	//玩家星星数
	private int playerStar;
	//玩家分数
	private int playerScore;
	//星星显示
	public UISprite star1Sp;
	public UISprite star2Sp;
	public UISprite star3Sp;
	//分数层
	public UISprite scoreSp;
	/// <summary>
	/// Star score thresholds, copied from the chosen level in ShowOriginTopInfo; star3Score is also
	/// the score that fills the bar completely.
	/// </summary>
	private int star1Score;
	private int star2Score;
	private int star3Score;
	//boss相关显示UI
	public GameObject bossBloodBk;
	public UISprite bossBloodHightSp;

	//暂停按钮
	public UIButtonScale pauseButton;

	/// <summary>
	/// Prop button objects, looked up by scene path the first time ChangePropLabelNum needs that
	/// prop type and then reused from these fields.
	/// </summary>
	private GameObject fireObject;
	private GameObject crossObject;
	private GameObject brushObject;
	private GameObject hammerObject;
	private GameObject lockLineObject;
	private GameObject shootLineObject;

	/// <summary>
	/// Label templates that ShowCorrectLabel clones, chosen by the current burst count.
	/// </summary>
	public GameObject normalLabelObj;
	public GameObject coolLabelObj;
	public GameObject goodLabelObj;
	public GameObject perfectLabelObj;

	//show end
	public ShowPreUIEndHandle ShowUIEndDelegate;
	public ShowPreUIEndHandle ShowTargetMidDelegate;
	private BarrTargetScript targetScript;
	/// <summary>
	/// Set to true only by DestroyTarget and read by GetShowEndState; nothing here sets it back to
	/// false.
	/// </summary>
	private bool isOpenState;
	//icon
	private GameObject iconObject;
	//单例模式
	private static PlayUIScript instance = null;
	public static PlayUIScript Instance{
		get{
			return instance;
		}
	}

	void Awake(){
		// Each Awake overwrites the static reference, so the last object to wake is the one
		// Instance returns.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		//显示最初的关卡信息
		ShowOriginTopInfo ();
		//hidden boss blood
		HiddenBossBlood ();
		//有特效开启之前，暂时保持不激活状态
		pauseButton.enabled = false;
	}

	//显示最新的游戏信息
	/// <summary>
	/// Shows the origin top info.
	/// </summary>
	private void ShowOriginTopInfo(){
		//玩家拥有的钱数
		ShowCorrectMoney ();
		//当前关卡的星级分数
		LevelInfo currentLevelInfo = UserInstanse.GetInstance ().LevelData [UserInstanse.GetInstance ().GetChooseBarrIndex ()];
		// These must be set before ShowCorrectStart runs, because it compares the score against
		// them and divides by star3Score.
		star1Score = currentLevelInfo.star1;
		star2Score = currentLevelInfo.star2;
		star3Score = currentLevelInfo.star3;
		ShowCorrectStart ();
	}

	public void ShowCorrectMoney(){
		moneyLabel.text = string.Empty + UserInstanse.GetInstance ().GetPlayerMoney ();
	}

	/// <summary>
	/// Shows the correct star.
	/// </summary>
	private void ShowCorrectStart(){
		// The score is cast to float so the ratio is not cut to zero by integer division; for
		// example, a score of 150 with star3Score 300 fills the bar to 0.5.
		float percentage = (float)playerScore / (float)star3Score;
		scoreSp.fillAmount = percentage;
		// A score at or above a threshold shows that star and every star below it. Star sprites are
		// switched on only, never off.
		if (playerScore >= star1Score) {
			star1Sp.enabled = true;
			playerStar = 1;
		}
		if (playerScore >= star2Score) {
			star2Sp.enabled = true;
			playerStar = 2;
		}
		if (playerScore >= star3Score) {
			star3Sp.enabled = true;
			playerStar = 3;
		}
	}

	//function set
	/// <summary>
	/// Gets the player star.  function　insterface
	/// </summary>
	/// <returns>The player star.</returns>
	public int GetPlayerStar(){
		return playerStar;
	}

	/// <summary>
	/// Changes the prop label number.
	/// </summary>
	/// <param name="propType">Prop type.</param>
	/// <param name="isuse">If set to <c>true</c> isuse.</param>
	public void ChangePropLabelNum(SHOP_PROP_TYPE propType = default(SHOP_PROP_TYPE), bool isuse = true){
		GameObject propButton = null;
		switch (propType) {
		case SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE:
			if(crossObject == null){
				crossObject = GameObject.Find("UILayer/BottomSprite/BottomProps/CrossButton");
			}
			propButton = crossObject;
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE:
			if(fireObject == null){
				fireObject = GameObject.Find("UILayer/BottomSprite/BottomProps/FireButton");
			}
			propButton = fireObject;
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE:
			if(hammerObject == null){
				hammerObject = GameObject.Find("UILayer/BottomSprite/BottomProps/HammarButton");
			}
			propButton = hammerObject;
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE:
			if(brushObject == null){
				brushObject = GameObject.Find("UILayer/BottomSprite/BottomProps/BrushButton");
			}
			propButton = brushObject;
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE:
			if(lockLineObject == null){
				lockLineObject = GameObject.Find("UILayer/BottomSprite/BottomProps/LockLineButton");
			}
			propButton = lockLineObject;
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE:
			if(shootLineObject == null){
				shootLineObject = GameObject.Find("UILayer/BottomSprite/BottomProps/ShootButton");
			}
			propButton = shootLineObject;
			break;
		default:
			break;
		}

		if(propType == SHOP_PROP_TYPE.SHOP_PROP_EMPTY_TYPE || propButton == null){
			return;
		}
		// The found button must carry a BottomPropItem, which receives the prop type and the use
		// flag.
		BottomPropItem propItem = propButton.GetComponent<BottomPropItem> ();
		propItem.UseBubbleProp (propType,isuse);
	}

	/// <summary>
	/// ternminal use interface
	/// </summary>
	/// <returns>The player star number.</returns>
	public int GetPlayerStarNum(){
		return playerStar;
	}

	/// <summary>
	/// Gets the player score.
	/// </summary>
	/// <returns>The player score.</returns>
	public int GetPlayerScore(){
		return playerScore;
	}

	#region boss相关处理
	/// <summary>
	/// Hiddens the boss.
	/// </summary>
	private void HiddenBossBlood(){
		bossBloodBk.SetActive (false);
	}

	/// <summary>
	/// Shows the boss blood.
	/// </summary>
	public void ShowBossBlood(){
		if (PlayModelLogic.Instance.IsBossType()) {
			bossBloodBk.SetActive (true);
		}
	}

	/// <summary>
	/// Changes the boss blood.
	/// </summary>
	/// <param name="percent">Percent.</param>
	public void ShowBossBloodChange(float percent){
		bossBloodHightSp.fillAmount = percent;
	}
	#endregion

	//显示分数Label
	/// <summary>
	/// Shows the correct label.
	/// </summary>
	/// <param name="worldPos">World position.</param>
	public void ShowCorrectLabel(Vector3 worldPos){
		// The world position is scaled by 100 and raised 40 units to place the label in this
		// object's local space; for example, (1.2, -0.5) becomes (120, -10, 0).
		Vector3 currPos = new Vector3 (worldPos.x * 100, worldPos.y * 100 + 40f, 0);
		int count = BubbleGenerate.Instance.GetBurstTimes ();
		int addScore = GetBurstScore ();

		GameObject cloneLabel = null;
		//根据连击数显示不同的label
		if (count < 2) {
			cloneLabel = Instantiate (normalLabelObj) as GameObject;
		} else if (count < 4) {
			cloneLabel = Instantiate (coolLabelObj) as GameObject;
		} else if (count < 6) {
			cloneLabel = Instantiate (goodLabelObj) as GameObject;
		} else {
			cloneLabel = Instantiate (perfectLabelObj) as GameObject;
		}
		
		if (cloneLabel != null) {
			cloneLabel.transform.parent = transform;
			cloneLabel.transform.localPosition = currPos;
			cloneLabel.transform.localScale = Vector3.one;
			
			UILabel labelShow = cloneLabel.GetComponentInChildren<UILabel>();
			labelShow.text = addScore.ToString();
		}
	}

	// The score a burst adds and its label shows: 10 per burst, replaced by the panel's extra
	// score when that is positive, and never below 10.
	int GetBurstScore(){
		// For example, 3 bursts with no extra score give 30, an extra score of 50 gives 50, and 0
		// bursts with no extra score give the floor of 10.
		int addScore = 10 * BubbleGenerate.Instance.GetBurstTimes ();
		int extraScore = SlidePlayPanel.Instance.extraAddScore;
		if (extraScore > 0) {
			addScore = extraScore;
		}
		return Mathf.Max(10,addScore);
	}

	//增加分数
	/// <summary>
	/// Adds the score.
	/// </summary>
	public void AddScore(){
		// AddScore uses the same GetBurstScore as ShowCorrectLabel, so while the burst count and
		// extra score are unchanged, the added score matches the number on the label.
		int addScore = GetBurstScore ();
		playerScore += addScore;
		ShowCorrectStart ();
		if (PlayModelLogic.Instance.IsBossType()) {
			// The boss receives the running total, not only this burst's increment.
			BossController.Instance.CutBossBlood (playerScore);
		}
	}

	//显示钻石label
	/// <summary>
	/// Shows the correct diamond label.
	/// </summary>
	public void ShowCorrectDiamondLabel(){
		StartCoroutine(AddDiamondToPlayer ());
	}
	
	IEnumerator AddDiamondToPlayer(){
		// After a 0.2 s delay, 4 coins are added and the label is refreshed. Each call starts its
		// own coroutine, so three quick calls add 12 coins.
		yield return new WaitForSeconds (0.2f);
		UserInstanse.GetInstance ().AddPlayerMoney (4);
		ShowCorrectMoney ();
	}

	//UI上按钮触发动作
	public void PauseButtonAction(){
		SoundManager.Instance.PlayKindAudio (AUDIO_TYPE.TOUCH_TYPE);
		DialogManager.PopPauseDialog ();
	}

	//tip current help info
	//提示当前关卡的目标
	public void TipCurrentBarrType(){
		bool isHelp = PlayModelLogic.Instance.IsHelpType ();
		bool isTime = PlayModelLogic.Instance.IsTimeType ();
		bool isStep = PlayModelLogic.Instance.IsStepType ();
		if (isHelp || isTime || isStep) {
			string path = string.Empty;
			Vector3 targetPos = Vector3.zero;
			// Help levels are also step or time levels, so this order makes the help tip win over
			// the time or step tip.
			if(isHelp){
				path = "Animal_FunctionDialogue/new_xinshou/keepResourece/helpbarrtipanimation";
				targetPos = GameObject.Find("UILayer/TopUIParent/TopUIMoveParent/mubiaokuang/HelpKindSprite").transform.position;
			}else if(isTime){
				path = "Animal_FunctionDialogue/new_xinshou/keepResourece/shijiandonghua";
				targetPos = GameObject.Find("UILayer/BottomSprite/SurpNumSprite").transform.position;
			}else if(isStep){
				path = "Animal_FunctionDialogue/new_xinshou/keepResourece/bushudonghua";
				targetPos = GameObject.Find("UILayer/BottomSprite/SurpNumSprite").transform.position;
			}

			// The tip appears at this object's local origin and waits 1 s before it moves toward
			// the target.
			StartCoroutine(CreateTip(path,targetPos,Vector3.zero,1f));
		}
	}

	IEnumerator CreateTip(string path,Vector3 tartgetPos,Vector3 originPos,float waitTime){
		// The prefab is cloned under this object at originPos. After waitTime it shrinks to 0.4
		// scale and tweens to the target's world position over 3 s, but Destroy removes it 2 s
		// into that move.
		GameObject originObject = Resources.Load (path) as GameObject;
		GameObject cloneObject = Instantiate (originObject) as GameObject;
		cloneObject.transform.parent = transform;
		cloneObject.transform.localScale = Vector3.one;
		cloneObject.transform.localPosition = originPos;
		yield return new WaitForSeconds (waitTime);
		cloneObject.transform.localScale = new Vector3 (0.4f, 0.4f, 1f);
		iTween.MoveTo(cloneObject,tartgetPos,3f);
		Destroy (cloneObject,2f);
	}


	//tip prop restore
	/// <summary>
	/// Tips the prop restore.
	/// </summary>
	/// <param name="shopType">Shop type.</param>
	public void TipPropRestore(SHOP_PROP_TYPE shopType,Vector3 originPos){
		string path = string.Empty;
		Vector3 targetPos = Vector3.zero;
		// Each of the three prop types maps to a prefab and to a button found by object name,
		// which the tip flies toward.
		if(shopType == SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE){
			path = "Animal_Perfabs/Animal_PlayScene/Animal_Perfabs_UI/HammerPerfab";
			targetPos = GameObject.Find("HammarButton").transform.position;
		}else if(shopType == SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE){
			path = "Animal_Perfabs/Animal_PlayScene/Animal_Perfabs_UI/BrushPerfab";
			targetPos = GameObject.Find("BrushButton").transform.position;
		}else if(shopType == SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE){
			path = "Animal_Perfabs/Animal_PlayScene/Animal_Perfabs_UI/LockLinePerfab";
			targetPos = GameObject.Find("LockLineButton").transform.position;
		}

		StartCoroutine (CreateTip (path,targetPos,originPos,0.1f));
	}

	//显示游戏UI
	/// <summary>
	/// Shows the pre UI effect.
	/// </summary>
	/// <returns>The pre UI effect.</returns>
	public IEnumerator ShowPreUIEffect(){
		GameObject uiMoveParent = GameObject.Find ("UILayer/TopUIParent/TopUIMoveParent");
		GameObject downMoveParent = GameObject.Find("UILayer/BottomSprite/BottomProps");
		Transform uiMoveTransform = uiMoveParent.transform;
		Transform downTransform = downMoveParent.transform;
		Vector3 uiMoveOriginPos = uiMoveTransform.localPosition;
		Vector3 downMoveOriginPos = downTransform.localPosition;
		// The top panel moves down by half of its starting local y, and the bottom panel moves up
		// by 100, both at uiDownSpeed units per second. With y 400 and a speed of 200, the top
		// finishes after about 1 s and the bottom after about 0.5 s; the last frame can pass the
		// limit by one frame's step.
		float downSpeed = CollideParam.Instance.uiDownSpeed;
		float limitPosY = uiMoveOriginPos.y / 2;
		float limitDownY = 100f;
		float countUpDis = 0;
		float countDownDis = 0;
		
		bool isContinue = true;
		bool isDownContinue = true;
		// The loop yields once per frame until both panels have reached their limits, so the
		// delegate below fires only after both movements end.
		while (isContinue || isDownContinue) {
			if(isContinue){
				countUpDis += downSpeed * Time.deltaTime;
				uiMoveTransform.localPosition = new Vector3(uiMoveOriginPos.x,uiMoveOriginPos.y - countUpDis,uiMoveOriginPos.z);
				if( countUpDis >= limitPosY){
					isContinue = false;
				}
			}
			if(isDownContinue){
				countDownDis += downSpeed * Time.deltaTime;
				downTransform.localPosition = new Vector3(downMoveOriginPos.x,downMoveOriginPos.y + countDownDis,downMoveOriginPos.z);
				if(countDownDis >= limitDownY){
					isDownContinue = false;
				}
			}
			yield return null;
		}

		// ShowTargetDlg is registered with SlidePlayPanel only when a listener is set on
		// ShowUIEndDelegate.
		if(ShowUIEndDelegate != null){
			ShowUIEndDelegate();
			SlidePlayPanel.Instance.ShowTargetUIDelegate = ShowTargetDlg;
		}
	}

	/// <summary>
	/// The target dialog is cloned at the center of this object, its midpoint callback is routed
	/// through TargetMiddleHandle, and its script is kept for DestroyTarget.
	/// </summary>
	private void ShowTargetDlg(){
		GameObject targetDlg = Resources.Load ("Animal_FunctionDialogue/new_mubiaokuang/mubiaokuang") as GameObject;
		GameObject targetCloneObj = Instantiate (targetDlg) as GameObject;
		targetCloneObj.transform.parent = transform;
		targetCloneObj.transform.localScale = Vector3.one;
		targetCloneObj.transform.localPosition = Vector3.zero;
		targetScript = targetCloneObj.GetComponent<BarrTargetScript> ();
		if (targetScript != null) {
			targetScript.ShowMiddleDelegate = TargetMiddleHandle;
		}
	}
	private void TargetMiddleHandle(){
		if (ShowTargetMidDelegate != null) {
			ShowTargetMidDelegate();
		}
	}
	/// <summary>
	/// This uses the targetScript stored by ShowTargetDlg, so ShowTargetDlg must have run first;
	/// the pause button disabled in Start is enabled here.
	/// </summary>
	public void DestroyTarget(){
		targetScript.TweenBackAction ();
		pauseButton.enabled = true;
		isOpenState = true;
	}
	public bool GetShowEndState(){
		return isOpenState;
	}

	//add警告提示
	public void AddWarningTip(){
		GameObject warnObject = Resources.Load ("Animal_Effects/jinggaohongbian/jingjiehongbian") as GameObject;
		GameObject cloneObject = Instantiate (warnObject) as GameObject;
		cloneObject.transform.parent = transform;
		cloneObject.transform.localPosition = Vector3.zero;
		cloneObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Pops the prop icon.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="propIndex">Prop index.</param>
	public void ShowPropIconUI(Vector3 position,int propIndex = 0){
		// A propIndex of 0 shows no icon, 2 clones the LockLineButton, and any other value clones
		// the BrushButton. The clone's label is removed, so only the button's image remains.
		if(propIndex == 0){
			return;
		}
		string objectName = "BrushButton";
		if(propIndex == 2){
			objectName = "LockLineButton";
		}
		GameObject orginObj = GameObject.Find (objectName);
		iconObject = Instantiate (orginObj) as GameObject;
		Destroy (iconObject.GetComponentInChildren<UILabel> ());
		iconObject.transform.parent = transform;
		iconObject.transform.localScale = Vector3.one;
		iconObject.transform.localPosition = position;
		StartCoroutine (ScaleObject ());
	}
	//scale
	IEnumerator ScaleObject(){
		float countTime = 0;
		float spendTime = 0.2f;
		// The shrink rate is 0.6 / 0.2 = 3 per second, so over 0.2 s the scale goes from 1 down to
		// about 0.4. The loop stops early if HiddenPropIconUI has already destroyed the icon.
		float speend = 0.6f / spendTime;
		Transform objTran = iconObject.transform;
		while (countTime < spendTime && iconObject != null) {
			countTime += Time.deltaTime;
			objTran.localScale = new Vector3(1 - speend * countTime,1 - speend * countTime,1);
			yield return null;
		}
	}
	/// <summary>
	/// Hiddens the prop icon U.
	/// </summary>
	public void HiddenPropIconUI(){
		if (iconObject != null) {
			Destroy(iconObject);
		}
	}

	/// <summary>
	/// A callback with no arguments and no return value, used for ShowUIEndDelegate and
	/// ShowTargetMidDelegate.
	/// </summary>
	public delegate void ShowPreUIEndHandle();


}
