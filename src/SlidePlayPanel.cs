/*
 * Moves the bubble panel this component sits on, one frame at a time, and decides win or loss
 * while it moves. The intro runs SlidePanelShowAllPubble, then PlayUIScript's pre-UI effect, then
 * the MovePreBubble drop. ShowEndTouchAction then passes through DelyExeFunction to
 * StarBarrExeNormalThing, which starts the endless ManageSlideAction loop. Each frame that loop
 * moves the panel according to type_CurrentSlideType and then runs the state, fail and win checks.
 * Snow, disappear, top-panel, boss and stop states save the previous state in the single slot
 * type_LastSlideType and later restore it, so a second interruption before the first ends
 * overwrites what comes back.
 */
using UnityEngine;
using System.Collections;

public class SlidePlayPanel : MonoBehaviour
{
    /// <summary>
    /// Scene marker positions read once in Awake. CheckAnyTimeSlideType compares the bottom
    /// bubble's y against the slowly, constant and fastest markers to pick the old-model speed, and
    /// old_DieLinePositon is the fail line.
    /// </summary>
    private Vector3 old_ShowStopPosition;
    private Vector3 old_FastestPosition;
    private Vector3 old_ConstantPosition;
    private Vector3 old_SlowldPositon;
    private Vector3 old_DieLinePositon;

    /// <summary>
    /// Band for the new model: SlideNewStopType holds the panel still while the bottom bubble stays
    /// between these two y values, give or take 0.2 units.
    /// </summary>
    private Vector3 new_HeightPositon;
    private Vector3 new_LowPositon;

    /// <summary>
    /// Speeds are world units per second, scaled by Time.deltaTime each frame; for example 0.1 at
    /// 60 frames per second moves the panel about 0.0017 units per frame.
    /// </summary>
    private float old_FastestSpeed = 1.0f;
    private float old_QuickSpeed = 1.0f;
    private float old_ConstantSpeed = 0.1f;
    private float old_SlowlySpeed = 0.05f;

    private float new_QuickUpSpeed = 1.0f;
    private float new_QuickDownSpeed = 1.0f;
    /// <summary>
    /// Crush pushes the panel up at 3 units per second until prop_CrushCountDis passes
    /// prop_CrushBackDis. ExeCrushFunction sets that distance to 4.38, so a crush lasts about 1.46
    /// seconds.
    /// </summary>
    private float prop_CrushBackSpeed = 3.0f;
    private float prop_CrushBackDis;
    private float prop_CrushCountDis;

    /// <summary>
    /// With a speed of 0.4 units per second and the 0.365 distance set in ExeFunctionGoOnEffect,
    /// the disappear lift lasts about 0.91 seconds.
    /// </summary>
    private float effect_DisappearSpeed = 0.4f;
    private float effect_DisappearDis;
    private float effect_CountDisappearDis;

    /// <summary>
    /// limit_PerMoveDis is computed once from the Time.deltaTime of the frame that starts the lift.
    /// Every later frame moves by that same fixed step, whatever its own frame time.
    /// </summary>
    public float limit_PanelUpSpeed = 3.0f;
    private float limit_PanelUpDis;
    private float limit_CountUpDis;
    private float limit_PerMoveDis;

    /// <summary>
    /// Boss lowering works like the limit lift: boss2_PerMowDis is a fixed per-frame step taken
    /// from the starting frame, counted in boss2_countDownDis up to boss2_DownDis.
    /// </summary>
    private float boss2_DownSpeed = 1.0f;
    private float boss2_DownDis;
    private float boss2_countDownDis;
    private float boss2_PerMowDis;

    //当前移动类型
    private SlideType type_LastSlideType, type_CurrentSlideType;

    /// <summary>
    /// MovePreBubble sets isMoveShowEnd when the intro drop ends, and ShowTargetMiddle sets
    /// isTargetShowMiddle. ShowEndTouchAction acts only when both are true, and neither is cleared
    /// in this class.
    /// </summary>
    private bool isMoveShowEnd = false;
    private bool isTargetShowMiddle = false;
    public delegate void VoidMethodDelegate();
    /// <summary>
    /// MovePreBubble calls ShowTargetUIDelegate once the drop ends; SlidePropCrushType calls
    /// crushFinishDelegate on the frame the crush distance is reached.
    /// </summary>
    public VoidMethodDelegate ShowTargetUIDelegate = null;
    public VoidMethodDelegate crushFinishDelegate = null;

    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken and then refers to the
    /// most recently awoken one.
    /// </summary>
    private static SlidePlayPanel m_Instance = null;
    /// <summary>
    /// CountWinScore sets this to 100 in step modes, 30 in time modes and 50 otherwise.
    /// </summary>
    public int extraAddScore=0;//just for win

    public static SlidePlayPanel Instance
    {
        get
        {
            return m_Instance;
        }
    }
	// Use this for initialization
	void Awake()
    {
        m_Instance = this;
        // GameObject.Find returns null for a missing path, so any missing marker makes Awake throw
        // on .transform and leaves the later fields unset.
        old_ShowStopPosition = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_ShowStopPosition").transform.position;
        old_FastestPosition = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_FastestPosition").transform.position;
        old_ConstantPosition = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_ConstantPosition").transform.position;
        old_SlowldPositon = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_SlowldPositon").transform.position;
        old_DieLinePositon = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_DieLinePositon").transform.position;

        // The fail line sits 0.4 units below its marker; CheckGameFail and GetDeadLinePos both use
        // this lowered value.
        old_DieLinePositon = new Vector3(old_DieLinePositon.x, old_DieLinePositon.y - 0.4f, old_DieLinePositon.z);

        new_HeightPositon = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/new_HeightPositon").transform.position;
        new_LowPositon = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/new_LowPositon").transform.position;
	}

    void Start()
    {
        
    }

    #region move logic

    /// <summary>
    /// 泡泡呼出来后的移动
    /// </summary>
    /// <returns></returns>
    public IEnumerator SlidePanelShowAllPubble()
    {
        yield return null;
        PlayPreUIEffect();
    }

    /// <summary>
    /// 播放提示
    /// </summary>
    private void PlayPreUIEffect()
    {
        // Both callbacks are assigned before the effect coroutine starts, so they are in place
        // whenever ShowPreUIEffect invokes them.
        PlayUIScript.Instance.ShowUIEndDelegate = ShowUIEndHanldeMoveBubble;
        PlayUIScript.Instance.ShowTargetMidDelegate = ShowTargetMiddle;
        StartCoroutine(PlayUIScript.Instance.ShowPreUIEffect());
    }

    /// <summary>
    /// 停止出现延时移动
    /// </summary>
    private void ShowUIEndHanldeMoveBubble()
    {
        StartCoroutine(MovePreBubble());
    }

    /// <summary>
    /// 目标弹出到一半
    /// </summary>
    private void ShowTargetMiddle()
    {
        isTargetShowMiddle = true;
    }

    /// <summary>
    /// 上方泡泡移动时机
    /// </summary>
    /// <returns></returns>
    private IEnumerator MovePreBubble()
    {
        //停止刷新线的Y值
        float limitStopY = CollideParam.Instance.newModelStopY;
        if (PlayModelLogic.Instance.CurrentModelIsOld())
        {
            limitStopY = CollideParam.Instance.oldModelStopY;
        }
        float showSpeed = CollideParam.Instance.originDownSpeed;
        Transform myTransform = transform;
        // Each frame lowers the panel by originDownSpeed times deltaTime. On the frame it passes
        // below limitStopY, the shoot bubble is created and the loop exits after that frame's
        // yield. If isMoveShowEnd is already true, the loop is skipped and ShowTargetUIDelegate
        // runs at once.
        while (!isMoveShowEnd)
        {
            Vector3 myPos = myTransform.position;
            Vector3 newPos = new Vector3(myPos.x, myPos.y - showSpeed * Time.deltaTime, myPos.z);
            myTransform.position = newPos;
            if (newPos.y < limitStopY)
            {
                isMoveShowEnd = true;
                StrikeManager.Instance.CreateShootBubbleAfterGenerate();
            }
            yield return null;
        }
        if (ShowTargetUIDelegate != null)
        {
            ShowTargetUIDelegate();
        }
        yield return null;
    }

    /// <summary>
    /// 刷新机器走到点击为止做的延时
    /// </summary>
    /// <returns></returns>
    public float ShowEndTouchAction()
    {
        // Returns the extra wait before touch, built from the same parts DelyExeFunction waits on:
        // delayTime, plus 1.5 on a boss level, plus 0.6 when the show-end tutorial applies. For
        // example, delayTime 1.0 on a boss level with the tutorial gives 3.1. Until both intro
        // flags are set, it returns 0 and starts nothing.
        float extraDelyTime = CollideParam.Instance.delayTime;
        if (isMoveShowEnd && isTargetShowMiddle)
        {
            //第三步
            PlayUIScript.Instance.DestroyTarget();
            if (PlayModelLogic.Instance.IsBossType())
            {
                extraDelyTime += 1.5f;
            }
            if (TuitionManager.Instance.CheckPlayShowEndTuition())
            {
                extraDelyTime += 0.6f;
            }
            // Each call that passes the check destroys the target again and starts another
            // DelyExeFunction.
            StartCoroutine(DelyExeFunction());
        }
        else
        {
            extraDelyTime = 0.0f;
        }
        return extraDelyTime;
    }

    //动作完成之后需要延时动作
    private IEnumerator DelyExeFunction()
    {
        // Waits delayTime, then 1.5 seconds more while the boss slides out on boss levels.
        yield return new WaitForSeconds(CollideParam.Instance.delayTime);
        if (PlayModelLogic.Instance.IsBossType())
        {
            BossController.Instance.SlideOutBoss();
            yield return new WaitForSeconds(1.5f);
        }
        // With the tutorial, starting the slide is left to EndTuitionRestartSlide; otherwise the
        // normal slide starts here.
        if (TuitionManager.Instance.CheckPlayShowEndTuition())
        {
            yield return new WaitForSeconds(0.5f);
            TuitionManager.Instance.ShowBeginTuitionUI();
        }
        else
        {
            StarBarrExeNormalThing();
        }
    }

    /// <summary>
    /// 刷新机器不同模式值先工作
    /// </summary>
    public void StarBarrExeNormalThing()
    {
        // Starts the breathe check, puts the panel into its model's default moving state, opens
        // collision and starts the per-frame loop. Each call starts an additional
        // ManageSlideAction coroutine, since nothing here stops an earlier one.
        StartCoroutine(BubbleGenerate.Instance.CheckBreathe());
        SlideType slideType = SlideType.SLIDE_NEW_MID_STOP_TYPE;
        if (PlayModelLogic.Instance.CurrentModelIsOld())
        {
            slideType = SlideType.SLIDE_OLD_CONSTANT_TYPE;
        }
        type_CurrentSlideType = slideType;
        StrikeManager.Instance.OpenCollide();
        StartCoroutine(ManageSlideAction());
        if (PlayModelLogic.Instance.IsTimeType())
        {
            // In time modes, SendMessage also calls PlayModelInterface on the components of this
            // GameObject.
            gameObject.SendMessage("PlayModelInterface");
        }
    }

    /// <summary>
    /// 泡泡动作控制
    /// </summary>
    /// <returns></returns>
    public IEnumerator ManageSlideAction()
    {
        // isContinue is never set false, so the loop runs until its coroutine is stopped, for
        // example by disabling or destroying this GameObject.
        bool isContinue = true;
        while (isContinue)
        {
            // When there is no bottom bubble nothing moves, but the checks below still run with a
            // null transform, which CheckGameFail tests for.
            Transform bottomTransform = ManageBottomBubble.Instance.GetBottomTransform();

            if (bottomTransform != null)
            {
                switch (type_CurrentSlideType)
                {
                    // Show-all, snow and stop hold the panel still, and so does the tutorial
                    // state, which has no case.
                    case SlideType.SLIDE_SHOW_ALL_TYPE:
                        break;
                    case SlideType.SLIDE_OLD_FASTEST_TYPE:
                        SlideFastestType(bottomTransform);
                        break;
                    case SlideType.SLIDE_OLD_QUICK_TYPE:
                        SlideQuickType(bottomTransform);
                        break;
                    case SlideType.SLIDE_OLD_CONSTANT_TYPE:
                        SlideConstantType(bottomTransform);
                        break;
                    case SlideType.SLIDE_OLD_SLOWLY_TYPE:
                        SlideSlowlySpeedType(bottomTransform);
                        break;
                    case SlideType.SLIDE_NEW_MID_STOP_TYPE:
                        SlideNewStopType(bottomTransform);
                        break;
                    case SlideType.SLIDE_NEW_QUICK_UP_TYPE:
                        SlideNewQuickUpType(bottomTransform);
                        break;
                    case SlideType.SLIDE_NEW_QUICK_DOWN_TYPE:
                        SlideNewQuickDownType(bottomTransform);
                        break;
                    case SlideType.SLIDE_PROP_CRUSH_TYPE:
                        SlidePropCrushType(bottomTransform);
                        break;
                    case SlideType.SLIDE_PROP_SNOW_TYPE:
                        break;
                    case SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE:
                        SlideEffectDisappearType();
                        break;
                    case SlideType.SLIDE_LIMIT_TOPPANEL_UP_TYPE:
                        SlidePanelMoveType();
                        break;
                    case SlideType.SLIDE_BOSS2_DOWN_SLIDE_TYPE:
                        SlideBoss2DwonSlideType();
                        break;
                    case SlideType.SLIDE_STOP_SLIDE_TYPE:
                        SlideStopSlideType();
                        break;
                }
            }
            //检查游戏win or Lose
            ManageAnyTimeToCheck(bottomTransform);
            yield return null;
        }
        yield return null;
    }

    //快速向下移动
    private void SlideFastestType(Transform bottomTransform)
    {
        // The four old-model speeds move the panel straight down and ignore bottomTransform; at
        // the fastest speed of 1.0 and 60 frames per second, that is about 0.017 units per frame.
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - old_FastestSpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
    }
    //较快向下移动
    private void SlideQuickType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - old_QuickSpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
    }
    //正常速度下移动(线刷新) OLD MODEL
    private void SlideConstantType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - old_ConstantSpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
    }
    //稍慢的速度向下移动
    private void SlideSlowlySpeedType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - old_SlowlySpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
    }
    //正常移速 New...
    private void SlideNewStopType(Transform bottomTransform)
    {
        // Holds the panel still and only switches state once the bottom bubble is more than 0.2
        // beyond the band. For example, with new_LowPositon.y at -3, a bottom bubble at -3.1
        // leaves the state unchanged, while -3.25 switches to quick up.
        Vector3 curPos = bottomTransform.position;
        if (curPos.y < new_LowPositon.y)
        {
            //低于比较线
            float disY = Mathf.Abs(curPos.y - new_LowPositon.y);
            if (disY > 0.2f)
            {
                type_CurrentSlideType = SlideType.SLIDE_NEW_QUICK_UP_TYPE;
            }
        }
        else if (curPos.y > new_HeightPositon.y)
        {
            //高于比较线
            float disY = Mathf.Abs(curPos.y - new_HeightPositon.y);
            if (disY > 0.2f)
            {
                type_CurrentSlideType = SlideType.SLIDE_NEW_QUICK_DOWN_TYPE;
            }
        }
    }
    //快速向上移动 NEW
    private void SlideNewQuickUpType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y + new_QuickUpSpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
        // Leaving mid-stop needed a 0.2 gap, but returning needs none. Small movements around the
        // low line therefore do not toggle the state every frame.
        if (bottomTransform.position.y > new_LowPositon.y)
        {
            type_CurrentSlideType = SlideType.SLIDE_NEW_MID_STOP_TYPE;
        }
    }
    //快速向下移动 NEW
    private void SlideNewQuickDownType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - new_QuickDownSpeed * Time.deltaTime, tmpVecOld.z);
        transform.position = tmpVecNew;
        // Lowering continues until the bottom bubble drops below the low line, not the high line.
        // A downward correction carries it across the whole band to just under new_LowPositon,
        // where mid-stop holds it because the gap is under 0.2.
        if (bottomTransform.position.y < new_LowPositon.y)
        {
            type_CurrentSlideType = SlideType.SLIDE_NEW_MID_STOP_TYPE;
        }
    }
    //捣乱质疑举动
    private void SlidePropCrushType(Transform bottomTransform)
    {
        Vector3 tmpVecOld = transform.position;
        // The same per-frame amount lifts the panel and grows the counter. Once the counter passes
        // prop_CrushBackDis the state changes, so crushFinishDelegate fires on that one frame.
        float perMove = prop_CrushBackSpeed * Time.deltaTime;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y + perMove, tmpVecOld.z);
        transform.position = tmpVecNew;
        prop_CrushCountDis += perMove;
        // The old model resumes constant speed and the new model drops with quick down;
        // type_LastSlideType is not used here.
        if (prop_CrushCountDis > prop_CrushBackDis)
        {
            if (PlayModelLogic.Instance.CurrentModelIsOld())
            {
                type_CurrentSlideType = SlideType.SLIDE_OLD_CONSTANT_TYPE;
            }
            else
            {
                type_CurrentSlideType = SlideType.SLIDE_NEW_QUICK_DOWN_TYPE;
            }
            //调用方法执行crush
            if (crushFinishDelegate != null)
            {
                crushFinishDelegate();
            }
        }
    }
    //复原钩子
    public void ExeCrushFunction()
    {
        // Resets the counter and distance before entering crush. The current state is not saved,
        // so whatever crush interrupts is replaced when it ends.
        prop_CrushCountDis = 0;
        prop_CrushBackDis = 4.38f;
        type_CurrentSlideType = SlideType.SLIDE_PROP_CRUSH_TYPE;
    }
    public float GetCrushSpeed()
    {
        return prop_CrushBackSpeed;
    }

    //雪花辅助模块暂时停止
    public void ExeSnowFunction()
    {
        // Snow freezes the panel in place; FinishSnowFunction brings back the saved state.
        type_LastSlideType = type_CurrentSlideType;
        type_CurrentSlideType = SlideType.SLIDE_PROP_SNOW_TYPE;
    }

    //雪花解除结束
    public void FinishSnowFunction()
    {
        // Restores whatever type_LastSlideType holds now. That is the pre-snow state only if
        // nothing saved over it in between, such as StopSlide or a top-panel lift.
        type_CurrentSlideType = type_LastSlideType;
    }

    //消除特殊动画效果
    public void ExeFunctionGoOnEffect()
    {
        // Acts only in the old model and only from a plain moving state. The outer condition
        // already excludes the disappear state, so the inner test always passes and the current
        // state is always saved before the lift starts.
        if (PlayModelLogic.Instance.CurrentModelIsOld())
        {
            if (type_CurrentSlideType != SlideType.SLIDE_SHOW_ALL_TYPE &&
                    (type_CurrentSlideType != SlideType.SLIDE_PROP_SNOW_TYPE && type_CurrentSlideType != SlideType.SLIDE_PROP_CRUSH_TYPE) &&
                    type_CurrentSlideType != SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE &&
                     type_CurrentSlideType != SlideType.SLIDE_LIMIT_TOPPANEL_UP_TYPE &&
                     type_CurrentSlideType != SlideType.SLIDE_BOSS2_DOWN_SLIDE_TYPE &&
                     type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE &&
                     type_CurrentSlideType != SlideType.SLIDE_STOP_TUITION_TYPE)
            {
                if (type_CurrentSlideType != SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE)
                {
                    type_LastSlideType = type_CurrentSlideType;
                }
                type_CurrentSlideType = SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE;

                // 0.365 units at 0.4 units per second is about 0.91 seconds of lift.
                effect_DisappearDis = 0.365f;
                effect_CountDisappearDis = 0;
            }
        }
    }
    //效果消除动作
    private void SlideEffectDisappearType()
    {
        Vector3 tmpVecOld = transform.position;
        float perMove = effect_DisappearSpeed * Time.deltaTime;
        // The counter grows before the comparison, so the lift ends on the first frame the total
        // passes 0.365, with that frame's step already applied.
        effect_CountDisappearDis += perMove;
        Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y + perMove, tmpVecOld.z);
        transform.position = tmpVecNew;
        if (effect_CountDisappearDis > effect_DisappearDis)
        {
            // Restores the saved state. If the slot holds the disappear state itself, it falls
            // back to old slowly or new mid-stop by model.
            if (type_LastSlideType != SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE)
            {
                type_CurrentSlideType = type_LastSlideType;
            }
            else
            {
                //old slowly
                if (PlayModelLogic.Instance.CurrentModelIsOld())
                {
                    type_CurrentSlideType = SlideType.SLIDE_OLD_SLOWLY_TYPE;
                }
                else
                {
                    type_CurrentSlideType = SlideType.SLIDE_NEW_MID_STOP_TYPE;
                }
            }
        }
    }

    //限制模式 顶板向上移动
    public void SlideTopPanelUpType()
    {
        type_LastSlideType = type_CurrentSlideType;
        type_CurrentSlideType = SlideType.SLIDE_LIMIT_TOPPANEL_UP_TYPE;
        // The lift distance is two markMoveUnit, and the step is fixed from this frame's
        // deltaTime.
        limit_PanelUpDis = BubbleGenerate.Instance.markMoveUnit * 2;
        limit_PerMoveDis = limit_PanelUpSpeed * Time.deltaTime;
        limit_CountUpDis = 0;
    }
    private void SlidePanelMoveType()
    {
        // The counter grows before the test, so the frame that reaches the distance makes no move.
        // For example, with a step of 0.06 (speed 3, deltaTime 0.02) and a distance of 1.0, frames
        // 1 to 16 read 0.06 to 0.96 and call SetTopPanelPositon. Frame 17 reads 1.02 and restores
        // the state, so only 0.96 is passed in total.
        limit_CountUpDis += limit_PerMoveDis;

        if (limit_CountUpDis < limit_PanelUpDis)
        {
            BubbleGenerate.Instance.SetTopPanelPositon(limit_PerMoveDis);
        }
        else
        {
            type_CurrentSlideType = type_LastSlideType;
            // SetTopPanelCollideActive is called once, on the frame the lift ends, together with
            // restoring the saved state.
            BubbleGenerate.Instance.SetTopPanelCollideActive();
        }
    }

    //boss2 出现后全体下滑型
    public void SlideBoss2SlideType()
    {
        type_LastSlideType = type_CurrentSlideType;
        type_CurrentSlideType = SlideType.SLIDE_BOSS2_DOWN_SLIDE_TYPE;
        // Lowers everything by one markMoveUnit, using a fixed step taken from this frame's
        // deltaTime.
        boss2_DownDis = BubbleGenerate.Instance.markMoveUnit;
        boss2_PerMowDis = boss2_DownSpeed * Time.deltaTime;
        boss2_countDownDis = 0;
    }
    private void SlideBoss2DwonSlideType()
    {
        // Each step moves this panel down and passes the same step to SetTopPanelPositon. As with
        // the limit lift, the frame that reaches the distance makes no move and restores the saved
        // state instead.
        boss2_countDownDis += boss2_PerMowDis;
        if (boss2_countDownDis < boss2_DownDis)
        {
            Vector3 tmpVecOld = transform.position;
            Vector3 tmpVecNew = new Vector3(tmpVecOld.x, tmpVecOld.y - boss2_PerMowDis, tmpVecOld.z);
            transform.position = tmpVecNew;
            BubbleGenerate.Instance.SetTopPanelPositon(boss2_PerMowDis);
        }
        else
        {
            type_CurrentSlideType = type_LastSlideType;
            BubbleGenerate.Instance.SetTopPanelCollideActive();
        }
    }
    private void SlideStopSlideType()
    {
    }
    #endregion

    #region anytime need to check logic

    private void ManageAnyTimeToCheck(Transform bottomTransform)
    {
        // Skipping every check in the stop state keeps a win or fail from firing again on later
        // frames once StopSlide has run.
        if (type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE)
        {
            ManageWarningSound();
            // Runs before the fail and win checks, so they see the state chosen this frame.
            CheckAnyTimeSlideType();
            
            CheckGameFail(bottomTransform);
            CheckGameWin();
        }
    }
    

    //管理底部预警声音和明灭
    private void ManageWarningSound()
    {
    }
    /// <summary>
    /// 检查实时状态
    /// </summary>
    private void CheckAnyTimeSlideType()
    {
        // Applies only to the plain moving states and only in the old model. There, the band the
        // bottom bubble sits in picks the speed, lower meaning slower. For example, with markers
        // at y -2 (slowly), -1 (constant) and 1 (fastest), a bottom bubble at -1.5 gives constant,
        // 0 gives quick and 2 gives fastest. Exactly 1 matches no branch and keeps the current
        // state.
        if (type_CurrentSlideType != SlideType.SLIDE_SHOW_ALL_TYPE &&
            (type_CurrentSlideType != SlideType.SLIDE_PROP_SNOW_TYPE && type_CurrentSlideType != SlideType.SLIDE_PROP_CRUSH_TYPE) &&
            type_CurrentSlideType != SlideType.SLIDE_EFFECT_DISAPPEAR_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_LIMIT_TOPPANEL_UP_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_BOSS2_DOWN_SLIDE_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_STOP_TUITION_TYPE)
        {
            if (PlayModelLogic.Instance.CurrentModelIsOld())
            {
                // Reads the bottom bubble from ManageBottomBubble directly rather than the
                // transform passed to the loop.
                Vector3 tmpVec = ManageBottomBubble.Instance.GetBottomPosition();

                if (tmpVec.y < old_SlowldPositon.y)
                {
                    type_CurrentSlideType = SlideType.SLIDE_OLD_SLOWLY_TYPE;
                }
                else if (tmpVec.y < old_ConstantPosition.y)
                {
                    type_CurrentSlideType = SlideType.SLIDE_OLD_CONSTANT_TYPE;
                }
                else if (tmpVec.y < old_FastestPosition.y)
                {
                    type_CurrentSlideType = SlideType.SLIDE_OLD_QUICK_TYPE;
                }
                else if (tmpVec.y > old_FastestPosition.y)
                {
                    type_CurrentSlideType = SlideType.SLIDE_OLD_FASTEST_TYPE;
                }
            }
        }
    }

    /// <summary>
    /// 检测游戏失败
    /// </summary>
    private void CheckGameFail(Transform bottomTransform)
    {
        // Loss is only checked while shooting is allowed, which also requires bubbles left.
        // Temporary states and an empty board therefore never cause a loss.
        if (!IsCanShootBubbleState())
        {
            return;
        }
        switch (PlayModelLogic.Instance.playModeType)
        {
            case PlayModelStyle.PLAY_NORMAL_STYLE:
            case PlayModelStyle.PLAY_CHANLLENGE_STYLE:
            case PlayModelStyle.PLAY_LIMIT_STYLE:
                if (bottomTransform != null)
                {
                    #region 是否收到底线下降破坏

                    // In the old-style modes, loss means the bottom bubble passed below the
                    // lowered fail line. The slide stops before the fail animation so the next
                    // frames skip all checks.
                    if (bottomTransform.position.y < old_DieLinePositon.y)
                    {
                        if (type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE)
                        {
                            StopSlide();
                            EmitterController.Instance.PlayFailAnimation();
                        }
                    }
                    #endregion
                }
                break;

            case PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE:
            case PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE:
            case PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE:
                //使用时间来对比...故而这里不需要做什么
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 游戏赢取检测
    /// </summary>
    private void CheckGameWin()
    {
        // The win condition depends on the mode: the board emptied, or in limit and boss modes the
        // boss no longer alive, or in help modes HelpController reporting done. StopSlide comes
        // first so the win fires only once.
        switch (PlayModelLogic.Instance.playModeType)
        {
            case PlayModelStyle.PLAY_NORMAL_STYLE:
            case PlayModelStyle.PLAY_CHANLLENGE_STYLE:
            case PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE:
                if (BubbleGenerate.Instance.IsNullOfScriptArr())
                {
                    StopSlide();
                    PlayWinAnimation();
                }
                break;

            case PlayModelStyle.PLAY_LIMIT_STYLE:
                if (BubbleGenerate.Instance.IsNullOfScriptArr() || !BossController.Instance.isBossLiveState())
                {
                    StopSlide();
                    PlayWinAnimation();
                }
               
                break;

            case PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE:
                if (HelpController.Instance.IsFinishHelp())
                {
                    StopSlide();
                    PlayWinAnimation();
                }
                break;

            case PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE:
            case PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE:
                if (BubbleGenerate.Instance.IsNullOfScriptArr() || !BossController.Instance.isBossLiveState())
                {
                    StopSlide();
                    PlayWinAnimation();
                }
                break;

            default:
                break;
        }
    }
    //计算得分
    public void PlayWinAnimation()
    {
        StartCoroutine(CountWinScore());
    }
    private IEnumerator CountWinScore()
    {
        // Waits one frame, bursts the remaining bubbles, then picks the count for
        // ShowCountWinScore: remaining steps in step modes, remaining time in time modes,
        // otherwise a count from the star rating.
        yield return null;
        BubbleGenerate.Instance.BurstAllSurpBubble();
        PlayModelStyle playStyle = PlayModelLogic.Instance.playModeType;
        int number = 10;
        if (playStyle == PlayModelStyle.PLAY_NEW_STEP_NORMAL_STYLE 
            || playStyle == PlayModelStyle.PLAY_NEW_STEP_HELP_STYLE 
            || playStyle == PlayModelStyle.PLAY_NEW_STEP_BOSS_STYLE 
            || playStyle == PlayModelStyle.PLAY_CHANLLENGE_STYLE)
        {
            //步数模式
            number = PlayModelLogic.Instance.GetSurpStep();
            extraAddScore = 100;
        }
        else if (playStyle == PlayModelStyle.PLAY_NEW_TIME_BOSS_STYLE 
            || playStyle == PlayModelStyle.PLAY_NEW_TIME_HELP_STYLE 
            || playStyle == PlayModelStyle.PLAY_NEW_TIME_NORMAL_STYPE)
        {
            //时间模式
            number = PlayModelLogic.Instance.GetSurpTime();
            extraAddScore = 30;
        }
        else
        {
            //其他模式
            extraAddScore = 50;
            // With extraAddScore at 50, one star or fewer gives 300 / 50 = 6, two stars 400 / 50 =
            // 8, and three or more 500 / 50 = 10. The initial 10 is replaced on every branch.
            int getStar = PlayUIScript.Instance.GetPlayerStar();
            if (getStar <= 1)
            {
                number = 300 / extraAddScore;
            }
            else if (getStar == 2)
            {
                number = 400 / extraAddScore;
            }
            else
            {
                number = 500 / extraAddScore;
            }
        }
        StrikeManager.Instance.ShowCountWinScore(number);
        // The EmitterController win animation starts 3.5 seconds after the score count is shown.
        yield return new WaitForSeconds(3.5f);
        EmitterController.Instance.PlayWinAnimation();
    }

    /// <summary>
    /// 游戏Win后检查是否结束过教程
    /// </summary>
    public void CheckUnLockProp()
    {
        // The win tip dialog appears only when no end-of-win tutorial is shown.
        if (!TuitionManager.Instance.CheckWinShowEndTuition())
        {
            DialogManager.PopWinTipDialog();
        }
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public void StopSlide()
    {
        // The guard keeps a second StopSlide from saving the stop state itself, so RestartSlide
        // restores the state from before the first stop.
        if (type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE)
        {
            type_LastSlideType = type_CurrentSlideType;
            type_CurrentSlideType = SlideType.SLIDE_STOP_SLIDE_TYPE;
        }
    }
    /// <summary>
    /// 复原移动
    /// </summary>
    public void RestartSlide()
    {
        // Restores the saved state without checking the current one. Show-all restarts the intro,
        // and a saved stop state falls back to the model's default moving state.
        type_CurrentSlideType = type_LastSlideType;
        if (type_CurrentSlideType == SlideType.SLIDE_SHOW_ALL_TYPE)
        {
            StartCoroutine(SlidePanelShowAllPubble());
        }
        else if (type_CurrentSlideType == SlideType.SLIDE_STOP_SLIDE_TYPE)
        {
            if (PlayModelLogic.Instance.CurrentModelIsOld())
            {
                type_CurrentSlideType = SlideType.SLIDE_OLD_CONSTANT_TYPE;
            }
            else
            {
                type_CurrentSlideType = SlideType.SLIDE_NEW_MID_STOP_TYPE;
            }
        }
    }
    /// <summary>
    /// 限制模式 + Boss模式 判定的方法....
    /// </summary>
    /// <returns>The_hook_can_shoot? BUBBLE TRUE</returns>
    public bool IsCanShootBubbleState()
    {
        bool canShoot = false;
        // Shooting is allowed in the moving states and also during snow and the disappear lift. It
        // is not allowed in show-all, crush, top-panel lift, boss lowering, stop or tutorial
        // states, nor once the board is empty.
        if (type_CurrentSlideType != SlideType.SLIDE_SHOW_ALL_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_PROP_CRUSH_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_LIMIT_TOPPANEL_UP_TYPE && 
            type_CurrentSlideType != SlideType.SLIDE_BOSS2_DOWN_SLIDE_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE &&
            type_CurrentSlideType != SlideType.SLIDE_STOP_TUITION_TYPE && !BubbleGenerate.Instance.IsNullOfScriptArr())
        {
            canShoot = true;
        }

        return canShoot;
    }

    /// <summary>
    /// 是否处于可计时状态
    /// </summary>
    /// <returns></returns>
    public bool IsCanCountTime()
    {
        // Same as shooting but also false during snow, so time counting stops while snow holds the
        // panel even though shooting stays allowed.
        return IsCanShootBubbleState() && type_CurrentSlideType != SlideType.SLIDE_PROP_SNOW_TYPE;
    }

    /// <summary>
    /// 得到失败线的坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDeadLinePos()
    {
        // Returns the fail line already lowered by 0.4 in Awake.
        return old_DieLinePositon;
    }

    /// <summary>
    /// 停止教程的泡泡移动方法 
    /// </summary>
    public void StopTuitionSlide()
    {
        // A stop already in force keeps the pre-stop state in the slot. The tutorial state is
        // always entered, and the tutorial prefab's animation is paused if that clone exists in
        // the scene.
        if (type_CurrentSlideType != SlideType.SLIDE_STOP_SLIDE_TYPE)
        {
            type_LastSlideType = type_CurrentSlideType;
        }
        type_CurrentSlideType = SlideType.SLIDE_STOP_TUITION_TYPE;
        //教程停止方法
        GameObject tmpItem = GameObject.Find("TutoriPerfab(Clone)");
        if (tmpItem != null)
        {
            TutorAnimScript animItem = tmpItem.GetComponent<TutorAnimScript>();
            animItem.StopTutorAction();
        }
    }
    /// <summary>
    /// 教程结束后截断教程 + 复原移动
    /// </summary>
    public void EndTuitionRestartSlide()
    {
        // Does not restore type_LastSlideType. StarBarrExeNormalThing resets the state to the
        // model default and starts a ManageSlideAction loop, which is the first one when
        // DelyExeFunction took the tutorial path.
        StarBarrExeNormalThing();
        //教程滑动停止方法
        GameObject tmpItem = GameObject.Find("TutoriPerfab(Clone)");
        if (tmpItem != null)
        {
            TutorAnimScript animItem = tmpItem.GetComponent<TutorAnimScript>();
            animItem.ContinueMoveTutor();
        }
    }

    /// <summary>
    /// 是否为展示教程态
    /// </summary>
    /// <returns></returns>
    public bool IsCurrentTuitonSlideType()
    {
        bool res = false;
        // True only in the state StopTuitionSlide sets.
        if (type_CurrentSlideType == SlideType.SLIDE_STOP_TUITION_TYPE)
        {
            res = true;
        }
        return res;
    }
    #endregion
}
