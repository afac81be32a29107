/*
 * Plays the level-goal banner: four tweens start, each is stopped at half its duration, and a
 * title sprite chosen by play mode plus the level's target text are shown. FixedUpdate adds up
 * fixed-step time and stops each tween once its half time has passed, clearing that tween's flag.
 * CheckMiddleAction polls those flags every frame and calls ShowMiddleDelegate once all four are
 * cleared. TweenBackAction turns the tweens on again and resets the flags and timer, and
 * CountTimeBackTween destroys the banner once FixedUpdate has cleared the flags a second time.
 */
using UnityEngine;
using System.Collections;

public class BarrTargetScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Each cutoff is half the tween's duration, so a 1.0 s tween stops being updated at 0.5 s,
        // partway through its motion.
        biaotiTime = biaotiAlphaTween.duration / 2.0f;
        dikuangTime = dikuangAlphaTween.duration / 2.0f;
        xiabianTime = xiabianPosTween.duration / 2.0f;
        shangbianTime = shangbianPosTween.duration / 2.0f;

        ShowTargetTxt();

        StartCoroutine(CheckMiddleAction());

	}

    private void ShowTargetTxt() {
        // Modes are tested in the order boss, time, step; any other mode falls back to the
        // "lifetype" sprite.
        if (PlayModelLogic.Instance.IsBossType())
        {
            titleSprite.spriteName = "bosstype";
        }
        else if (PlayModelLogic.Instance.IsTimeType())
        { 
            titleSprite.spriteName = "timetype";
        }
        else if (PlayModelLogic.Instance.IsStepType())
        {
            titleSprite.spriteName = "xin_jishukuangxin_jishukuang";
        } else {
            titleSprite.spriteName = "lifetype";
        }

        // If no extra info exists for the chosen level index, the label keeps whatever text it
        // already had.
        ExtraInfo extraInfo = Configuration.GetExtraInfoByBarrIndex(UserInstanse.GetInstance().GetChooseBarrIndex());
        if (extraInfo != null)
        {
            targetLabel.text = extraInfo.barrTarget;
        }
    }

    void FixedUpdate() {
        // Fixed-step time is used, so the cutoffs follow physics ticks rather than frame rate.
        // Clearing each flag makes every check act only once per run.
        countTime += Time.fixedDeltaTime;
        if (countTime> biaotiTime && biaotiEnable)
        {
            biaotiAlphaTween.enabled = false;
            biaotiEnable = false;
        }
        if (countTime > dikuangTime && dikuangEnable)
        {
            dikuangAlphaTween.enabled = false;
            dikuangEnable = false;
        }
        if (countTime > xiabianTime && xiabianEnable)
        {
            xiabianPosTween.enabled = false;
            xiabianEnable = false;
        }
        if (countTime > shangbianTime && shangbianEnable)
        {
            shangbianPosTween.enabled = false;
            shangbianEnable = false;
        }
    }

    /// <summary>
    /// True while the matching tween may still run. FixedUpdate clears these flags and
    /// TweenBackAction sets them again.
    /// </summary>
    private bool biaotiEnable = true;
    private bool dikuangEnable = true;
    private bool xiabianEnable = true;
    private bool shangbianEnable = true;

    private float biaotiTime;
    private float dikuangTime;
    private float xiabianTime;
    private float shangbianTime;

    /// <summary>
    /// Seconds of fixed-step time since Start or the last TweenBackAction.
    /// </summary>
    private float countTime;

    /// <summary>
    /// Set once the middle callback has fired. This ends CheckMiddleAction and keeps the callback
    /// from firing twice.
    /// </summary>
    private bool isMiddle;

    /// <summary>
    /// Runs one check per frame. The delegate is read only at the moment all four flags are clear,
    /// so it must be assigned before then.
    /// </summary>
    IEnumerator CheckMiddleAction() { 
        while(!isMiddle){
            if(!biaotiEnable && !dikuangEnable && !xiabianEnable && !shangbianEnable){
                if (ShowMiddleDelegate != null)
                {
                    ShowMiddleDelegate();
                }
                isMiddle = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Resetting countTime to zero makes FixedUpdate stop each tween again after another half
    /// duration. isMiddle stays true, so the middle callback does not repeat.
    /// </summary>
    public void TweenBackAction() {
        biaotiAlphaTween.enabled = true;
        dikuangAlphaTween.enabled = true;
        xiabianPosTween.enabled = true;
        shangbianPosTween.enabled = true;

        biaotiEnable = true;
        dikuangEnable = true;
        xiabianEnable = true;
        shangbianEnable = true;
        countTime = 0;
        StartCoroutine(CountTimeBackTween());
    }

    /// <summary>
    /// Waits for FixedUpdate to clear all four flags, then removes the whole banner object.
    /// </summary>
    IEnumerator CountTimeBackTween() {
        while (biaotiEnable || dikuangEnable || xiabianEnable || shangbianEnable) {
            yield return null;
        }

        Destroy(gameObject);
    }

    public UILabel targetLabel;

    public UISprite titleSprite;

    public delegate void ShowTargetMidHandle();

    /// <summary>
    /// Called with no arguments when the intro tweens have all stopped.
    /// </summary>
    public ShowTargetMidHandle ShowMiddleDelegate;

    public TweenAlpha biaotiAlphaTween;
    public TweenAlpha dikuangAlphaTween;
    public TweenPosition xiabianPosTween;
    public TweenPosition shangbianPosTween;
}
