/*
 * Runs the new-player tutorial through a lazily created singleton. Progress is one index saved in
 * PlayerPrefs under "tuitionIndex". Each check re-reads that index, loads the matching line of
 * document/tuitiontxt into a TuitionInfo, and proceeds only when the step's level equals the
 * chosen level and its situation matches the caller: level scene, play begin or win check.
 * CreateTuition shows the tutorial panel and sets the in-progress state, which enables
 * GetTuitionPrepareBubble. SaveTuitionInfo ends the step, advances and stores the index, and on a
 * win-check step unlocks and grants that step's prop.
 */
using UnityEngine;

/// <summary>
/// 新手引导系统类
/// </summary>
public class TuitionManager {

    enum TUITION_STATE { 
        TUITION_AGO_STATE,      //引导之前
        TUITION_ING_STATE,      //引导中
        TUITION_END_STATE,      //引导结束
    
    }

    //标记是否显示引导
    public bool IsShowTuition = false;

    private static TuitionManager mInstance;
    public static TuitionManager Instance {
        get {
            if (mInstance == null) {
                mInstance = new TuitionManager();
            }
            return mInstance;
        }
    }

    //引导状态默认未引导
    private TUITION_STATE tuitionState = TUITION_STATE.TUITION_AGO_STATE;

    //引导下标
    private int tuitionIndex = 0;

    //引导信息
    private TuitionInfo tuitionInfo;
    //气泡下标
    private int tuitionBubbleIndex = 0;

    /// <summary>
    /// Needs a current tuitionInfo, so it must follow a successful check that loaded a step.
    /// </summary>
    public void SaveTuitionInfo() {
        tuitionState = TUITION_STATE.TUITION_END_STATE;
        //保存信息
        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_PLAY_BEGIN_TYPE) {
            // Restarts the slide that ShowBeginTuitionUI stopped for a play-begin step.
            SlidePlayPanel.Instance.EndTuitionRestartSlide();
        }

        // The index is advanced and then persisted, so the next check loads the following line of
        // the tutorial file.
        tuitionIndex++;
        //存储到本地
        PlayerPrefs.SetInt("tuitionIndex", tuitionIndex);

        //解锁道具
        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_CHECK_WIN_TYPE) {
            // Sets the unlock flag that PropIsUnlock reads, then adds the step's prop count to the
            // player's stock.
            UnLockProp(tuitionInfo.tuitionPropType);

            UserInstanse.GetInstance().AddKindPropNum(tuitionInfo.tuitionPropType, tuitionInfo.tuitionPropNum);
        }

    }

    public TuitionInfo GetCurrentTuitionInfo() {
        return this.tuitionInfo;
    }

    /// <summary>
    /// A prop type with no unlock key always reports false, meaning locked.
    /// </summary>
    public bool PropIsUnlock(SHOP_PROP_TYPE type) {
        return GetPropLockState(type);
    
    }

    /// <summary>
    /// 检查出现主界面引导
    /// </summary>
    public void CheckLevelSceneTuition() {
        // Each check reloads progress and the tutorial file, which replaces tuitionInfo and resets
        // the bubble index.
        if (!this.CheckShowTuition()) {
            return;
        }

        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_LEVEL_SCENE_TYPE) {
            CreateTuition();
        }

    }

    /// <summary>
    /// Unlike the level-scene and win checks, this one does not create the panel;
    /// ShowBeginTuitionUI does that separately.
    /// </summary>
    public bool CheckPlayShowEndTuition() {
        if (!this.CheckShowTuition()) {
            return false;
        }

        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_PLAY_BEGIN_TYPE) {
            return true;
        }
        return false;
    }

    public void ShowBeginTuitionUI() {
 	    // SlidePlayPanel.Instance and StrikeManager.Instance must exist when this runs.
 	    CreateTuition();
        SlidePlayPanel.Instance.StopTuitionSlide();
        StrikeManager.Instance.PrepareTuitionInfo();
    }

    public bool CheckWinShowEndTuition() {
        if (!this.CheckShowTuition()) {
            return false;
        }

        if (tuitionInfo.tuitionSituate == SHOW_SITUATE_TYPE.SHOW_CHECK_WIN_TYPE) {
            CreateTuition();
            return true;
        }
        return false;
    }
    

    /// <summary>
    /// 获取配置中的气泡
    /// </summary>
    /// <returns></returns>
    public PubbleColorType GetTuitionPrepareBubble() {
        // Colours come from the step's list only while the tutorial is in progress, and each call
        // consumes one. For example, a list of three colours yields them in order, then
        // PUBBLE_EMPTY_TYPE from the fourth call on.
        if (this.tuitionState == TUITION_STATE.TUITION_ING_STATE && tuitionInfo != null) {
            if (tuitionInfo.tuitionBubbleTypes != null && tuitionInfo.tuitionBubbleTypes.Length > tuitionBubbleIndex) {
                PubbleColorType type = tuitionInfo.tuitionBubbleTypes[tuitionBubbleIndex];
                tuitionBubbleIndex++;
                return type;
            }
        }

        return PubbleColorType.PUBBLE_EMPTY_TYPE;
    }

    public static int GetTuitionIndex() {
        // Reads the saved index, 0 if none is stored, without loading the step.
        return PlayerPrefs.GetInt("tuitionIndex", 0);
    }

    private bool CheckShowTuition() {

        // Re-reading the saved index discards any in-memory value, so the persisted index decides
        // which step is current.
        this.tuitionIndex = PlayerPrefs.GetInt("tuitionIndex", 0);

        GetCorrectTuitionIndex();

        if (tuitionInfo == null) {
            return false;
        }

        // A step set for another level is ignored, so the tutorial waits until that level is
        // chosen.
        if (tuitionInfo.tuitionBarrIndex != UserInstanse.GetInstance().GetChooseBarrIndex()) {
            return false;
        }

        return true;


    }

    private void GetCorrectTuitionIndex() {

        // Resetting here makes every check restart the bubble sequence from the first colour.
        tuitionBubbleIndex = 0;
        
        string[] infoArr = ResourceManager.LoadTxtFile("document/tuitiontxt");

        // Past the last line, for example index 5 in a five-line file, tuitionInfo becomes null
        // and every check returns false, ending the tutorial.
        if (infoArr.Length > tuitionIndex) {
            tuitionInfo = new TuitionInfo(infoArr[tuitionIndex]);
        }
        else {
            tuitionInfo = null;
        }
    }

    /// <summary>
    /// 创建引导界面
    /// </summary>
    private void CreateTuition() {
        // Setting the in-progress state is what lets GetTuitionPrepareBubble return the configured
        // colours.
        this.tuitionState = TUITION_STATE.TUITION_ING_STATE;

        GameObject tmpSouObj = Resources.Load("Animal_FunctionDialogue/new_xinshou/keepResourece/TuitionPanel") as GameObject;
        GameObject tmpCopyObj = GameObject.Instantiate(tmpSouObj) as GameObject;

        // In the play scene the panel is moved to x = -10; elsewhere it keeps the prefab's own
        // position.
        if (DialogManager.IsCurrentPlayScene()) {
            tmpCopyObj.transform.position = new Vector3(-10, 0, 0);
        }
    }

    
    /// <summary>
    /// 解锁响应道具
    /// </summary>
    /// <param name="type"></param>
    private void UnLockProp(SHOP_PROP_TYPE type) {
        // Each prop has its own PlayerPrefs key set to 1, and unknown types are ignored.
        // GetPropLockState must use the same key names.
        switch (type) {
            case SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockShootLine" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_COLOR_BUBBLE_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockColorBubble" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockAddStep" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockAddTime" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockHammar" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockFire" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockCross" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockLockLine" , 1);
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE:
                {
                    PlayerPrefs.SetInt("UnLockBrush" , 1);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    ///  获取到道具的状态
    /// </summary>
    /// <param name="type"></param>
    private bool GetPropLockState(SHOP_PROP_TYPE type) {
        bool ret = false;
        switch (type) {
            case SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE:
                {
                    // Any stored value above 0 counts as unlocked; a missing key defaults to 0,
                    // which means locked.
                    ret = PlayerPrefs.GetInt("UnLockShootLine", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_COLOR_BUBBLE_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockColorBubble", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockAddStep", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockAddTime", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockHammar", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockFire", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockCross", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockLockLine", 0) > 0 ? true : false;
                    break;
                }
            case SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE:
                {
                    ret = PlayerPrefs.GetInt("UnLockBrush", 0) > 0 ? true : false;
                    break;
                }
            default:
                break;
        }

        return ret;
    }
}
