/*
 * Opens game dialogs and overlays by loading prefabs from Resources and instantiating them, and
 * refreshes the money and power labels, with behaviour that depends on whether the loaded scene is
 * PlayScene. In PlayScene most pop-ups are moved to x = -10, keeping their y and z, while
 * elsewhere they stay where the prefab puts them; the lose, win and pause pop-ups are moved in any
 * scene. All working methods are static, so callers use them without the Instance object. The
 * warnings and the star-gift panel are parented under a found scene object and skipped when it is
 * missing.
 */
using UnityEngine;

public class DialogManager {

	/// <summary>
	/// Created on the first read of Instance and reused after that; no static method here reads it.
	/// </summary>
	static DialogManager mInstance = null;	
	public static DialogManager Instance	
	{
		get
		{
			if(mInstance == null)	
				mInstance = new DialogManager();//第一次调用实例时新生成一个
			return mInstance;	
		}	
	}

	/// <summary>
	/// Needs an object tagged Manager in the scene; SendMessage calls SetTipTitles on the scripts
	/// attached to it, and Unity logs an error if none of them has that method.
	/// </summary>
	public static void ShowGoodTips( string contents ){
		SoundManager.Instance.PlayKindAudio( AUDIO_TYPE.GET_GOODS_TYPE );
		GameObject managerObject = GameObject.FindGameObjectWithTag("Manager");
		managerObject.SendMessage("SetTipTitles", contents );
	}
	public static void LoadNextScene( string sceneName ){
		
		// LoadingNextScene on the new panel receives the scene name; this method does not load the
		// scene itself.
		GameObject loadPanel = Resources.Load("LoadingScene/LoadPanel", typeof(GameObject)) as GameObject;
		GameObject loadObj = Object.Instantiate(loadPanel) as GameObject;
		loadObj.GetComponent<LoadingScene> ().LoadingNextScene(sceneName);
		
		//这边下一关的处理
		if( IsCurrentPlayScene() ){
			// In PlayScene the loading panel is shifted to x = -10 like the other pop-ups there;
			// elsewhere it keeps the prefab's position.
			Vector3 oldPos = loadObj.gameObject.transform.position;
			loadObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
		}
		
	}
	
	public static void PopBuyPropShopDialog(){
		PopBuyMoneyDialog( true );
	}
	
	public static void PopBuyMoneyShopDialog(){
		PopBuyMoneyDialog( false );
	}
	
	/// <summary>
	/// Shared body of both shop entry points: PopBuyPropShopDialog passes true and
	/// PopBuyMoneyShopDialog false, and the flag goes straight to ShopPanel.PopPropList after
	/// positioning.
	/// </summary>
	static void PopBuyMoneyDialog( bool popProp ){
		GameObject shopPanel = Resources.Load("Animal_FunctionDialogue/new_shangdian/keepResourece/ShopPerfab", typeof(GameObject)) as GameObject;
		GameObject shopObj = Object.Instantiate(shopPanel) as GameObject;
		if( IsCurrentPlayScene() ){
			Vector3 oldPos = shopObj.gameObject.transform.position;
			shopObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
		}
		ShopPanel infoScript = shopObj.GetComponent<ShopPanel>();
		infoScript.PopPropList( popProp );
	}
	
	public static void PopStartPanelDialog(){
		GameObject startPanel = Resources.Load("Animal_FunctionDialogue/new_guankaxuanze/keepResourece/StartPanel", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(startPanel);
	}
	
	public static void PopLoginAwardDialog(){
		GameObject loginAwardPanel = Resources.Load("Animal_FunctionDialogue/LoginAwardDialog/keepResource/LoginAwardDialog", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(loginAwardPanel);
	}
	
	public static void PopExplainDialog(){
		GameObject explainDlg = Resources.Load("Animal_FunctionDialogue/new_shuoming/keepResource/shuoming", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(explainDlg);
	}
	
	public static bool IsCurrentPlayScene(){
		// Exact, case-sensitive comparison with the loaded level name, so renaming the scene
		// changes the branch every caller here takes.
		return Application.loadedLevelName == "PlayScene";
	}
	
	public static void ShowCorrectPlayerMoney(){
		// Any scene other than PlayScene takes the else branch, which needs a LevelSceneUI object
		// with a LevelUI component.
		if( IsCurrentPlayScene() ){
			PlayUIScript uiScript = GameObject.Find("UILayer").GetComponent<PlayUIScript>();
			uiScript.ShowCorrectMoney();
		}else{
			LevelUI uiScript = GameObject.Find("LevelSceneUI").GetComponent<LevelUI>();
			uiScript.ShowCorrectMoney();
		}
	}
	
	public static void ShowCorrectPlayerPower(){
		// Refreshes only outside PlayScene; in PlayScene the call does nothing.
		if( !IsCurrentPlayScene() ){
			LevelUI uiScript = GameObject.Find("LevelSceneUI").GetComponent<LevelUI>();
			uiScript.ShowCorrectPower();
		}
	}
	
	public static void PopBuyPowerDialog(){
		// Starts the power purchase through RechargeInstanse with BuyPowerSuccess as the callback
		// and null for the last argument; power is granted only inside that callback.
		RechargeInstanse.GetInstance ().RechargeFunc (SHOP_PROP_TYPE.SHOP_POWER_TYPE, BuyPowerSuccess, null);
	}
	
	public static void BuyPowerSuccess(){
		// Adds powerConstant to the player's power, then refreshes the label, which has a visible
		// effect only outside PlayScene.
		UserInstanse.GetInstance ().AddPlayerPower( UserInstanse.GetInstance().powerConstant );
		ShowCorrectPlayerPower();
	}
	
	public static void PopBuyPowerDlg(){
		GameObject buyPowerPrefab = Resources.Load("Animal_FunctionDialogue/new_tankuang/keepResourece/tishikuang_tili", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(buyPowerPrefab);
	}
	
	public static void PopTipWordDlg( string title ){
		// Instantiated copies are named with a (Clone) suffix, so this finds an earlier tip
		// dialog; Destroy takes effect at the end of the frame, so both can exist until then.
		GameObject preDlgObj = GameObject.Find("WordTipDlg(Clone)");
		Object.Destroy( preDlgObj );
		
		GameObject wordDlgPrefab = Resources.Load("Animal_FunctionDialogue/new_tankuang/keepResourece/WordTipDlg", typeof(GameObject)) as GameObject;
		GameObject dlgObj = Object.Instantiate(wordDlgPrefab) as GameObject;

		WordTipDlg tipDlg =  dlgObj.GetComponent<WordTipDlg>();
		tipDlg.ShowTipWord( title );
	}
	
	public static void StartPlayBarrByPower(){
		
		// Raises the volume and plays the touch sound, resets restart and prop state, then goes to
		// LevelScene through LoadNextScene.
		SoundManager.Instance.BlowUpVolume();
		SoundManager.Instance.PlayKindAudio( AUDIO_TYPE.TOUCH_TYPE );
		
		UserInstanse.GetInstance().ReStartGameOpenPanel();
		UserInstanse.GetInstance().ResetBeforePropState();
		LoadNextScene("LevelScene");
	}
	
	public static void PopLoseTipDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/new_failTip/keepResourece/FailTipPerfab", typeof(GameObject)) as GameObject;
		GameObject menuObj = Object.Instantiate(popMenu) as GameObject;
		
		// Moved to x = -10 without checking the scene, unlike the settings and shop dialogs.
		Vector3 oldPos = menuObj.gameObject.transform.position;
		menuObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
	}
	
	public static void PopPauseDialog(){
		
		// The pause dialog opens only in the state where a bubble can be shot; otherwise the call
		// does nothing. StopSlide runs before the dialog is created.
		if( SlidePlayPanel.Instance.IsCanShootBubbleState() ){
			SlidePlayPanel.Instance.StopSlide();
			
			GameObject popMenu = Resources.Load("Animal_FunctionDialogue/new_pause/keepResource/GamePausePerfab", typeof(GameObject)) as GameObject;
			GameObject menuObj = Object.Instantiate(popMenu) as GameObject;
			
			Vector3 oldPos = menuObj.gameObject.transform.position;
			menuObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
		}
	}
	
	public static void PopLoseDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/FailDlg/FailKeep/FailDlg", typeof(GameObject)) as GameObject;
		GameObject menuObj = Object.Instantiate(popMenu) as GameObject;
		
		Vector3 oldPos = menuObj.gameObject.transform.position;
		menuObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
	}
	
	public static void PopWinTipDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/WinDlg/WinDlg", typeof(GameObject)) as GameObject;
		GameObject menuObj = Object.Instantiate(popMenu) as GameObject;
		
		Vector3 oldPos = menuObj.gameObject.transform.position;
		menuObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
	}
	
	public static void PopSettingDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/new_shezhi/keepResourece/SettingDialog", typeof(GameObject)) as GameObject;
		GameObject menuObj = Object.Instantiate(popMenu) as GameObject;
		
		if( IsCurrentPlayScene() ){
			Vector3 oldPos = menuObj.gameObject.transform.position;
			menuObj.gameObject.transform.position = new Vector3( -10.0f, oldPos.y, oldPos.z );
		}
	}
	
	public static void PopHelpDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/new_bangzhuguanyu/bangzhu", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(popMenu);
	}
	
	public static void PopAboutDialog(){
		GameObject popMenu = Resources.Load("Animal_FunctionDialogue/new_bangzhuguanyu/guanyu", typeof(GameObject)) as GameObject;
		GameObject.Instantiate(popMenu);
	}
	
	public static void PopBigGiftDialog(){

		string prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/BigGiftPanelMM";

		// The AI channel type selects the _AI prefab variant and every other channel keeps the
		// default path above; the small and one gift dialogs below follow the same rule.
		if (RechargeInstanse.Show_Channel_Type == RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE){
			prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/BigGiftPanel_AI";
		}

		GameObject popMenu = Resources.Load( prefabName, typeof(GameObject)) as GameObject;
		GameObject.Instantiate(popMenu);
	}
	
	public static void PopSmallGiftDialog(){

		string prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/SmallGiftPanelMM";
		if (RechargeInstanse.Show_Channel_Type == RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE){
			prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/SmallGiftPanel_AI";
		}

		GameObject popMenu = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		GameObject.Instantiate(popMenu);
	}
	
	public static void PopOneGiftDialog(){

		string prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/OneGiftPanelMM";

		if (RechargeInstanse.Show_Channel_Type == RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE){
			prefabName = "Animal_FunctionDialogue/new_libao/keepResourece/OneGiftPanel_AI";
		}

		GameObject popMenu = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		GameObject.Instantiate(popMenu);
	}
	
	public static void PopPassBarrDlg( StarGiftInfo info, GameObject touchObject ){
		
		GameObject sceneObject = GameObject.Find("LevelSceneUI");
		// Needs LevelSceneUI; when it is absent nothing is created and info is ignored. Setting
		// transform.parent keeps the world position, so local position and scale are reset to
		// centre the panel on its parent at the parent's scale.
		if( sceneObject != null ){
			GameObject prefabObj = Resources.Load("Animal_FunctionDialogue/new_baoxiangUI/baoxiang_UI", typeof(GameObject)) as GameObject;
			GameObject initObj = Object.Instantiate(prefabObj) as GameObject;
			initObj.transform.parent = sceneObject.transform;
			initObj.transform.localPosition = Vector3.zero;
			initObj.transform.localScale = Vector3.one;
			
			PassBarrDlg passDlg =  initObj.GetComponent<PassBarrDlg>();
			passDlg.ShowCorrectInfo(info, touchObject);
		}

	}
	
	public static void TipStepWarning(){
		
		// Skipped when no object tagged UIRoot exists; the warning is parented under it and
		// centred at its origin with unit local scale, the same placement as TipTimeWarning and
		// ShowWarningRed.
		GameObject rootObject = GameObject.FindGameObjectWithTag("UIRoot");
		if( rootObject != null ){
			GameObject prefabObj = Resources.Load("Animal_FunctionDialogue/shengyutishi/bushushengyu", typeof(GameObject)) as GameObject;
			GameObject initObj = Object.Instantiate(prefabObj) as GameObject;
			initObj.transform.parent = rootObject.transform;
			initObj.transform.localPosition = Vector3.zero;
			initObj.transform.localScale = Vector3.one;
		}
	}
	
	public static void TipTimeWarning(){
		
		GameObject rootObject = GameObject.FindGameObjectWithTag("UIRoot");
		if( rootObject != null ){
			GameObject prefabObj = Resources.Load("Animal_FunctionDialogue/shengyutishi/shijianshengyu", typeof(GameObject)) as GameObject;
			GameObject initObj = Object.Instantiate(prefabObj) as GameObject;
			initObj.transform.parent = rootObject.transform;
			initObj.transform.localPosition = Vector3.zero;
			initObj.transform.localScale = Vector3.one;
		}
	}
	
	public static void ShowWarningRed(){
		//提示边框特效
		
		GameObject rootObject = GameObject.FindGameObjectWithTag("UIRoot");
		if( rootObject != null ){
			// Same placement as the step and time warnings, but the prefab comes from the effects
			// folder.
			GameObject prefabObj = Resources.Load("Animal_Effects/jinggaohongbian/jingjiehongbian") as GameObject;
			GameObject initObj = Object.Instantiate(prefabObj) as GameObject;
			initObj.transform.parent = rootObject.transform;
			initObj.transform.localPosition = Vector3.zero;
			initObj.transform.localScale = Vector3.one;
		}
		
	}
	
}
