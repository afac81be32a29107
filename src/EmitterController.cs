/*
 * Drives the launcher character's Animator from one current action. Switching clears the old
 * action's bool and sets the new one, so only one action bool is on at a time. A shot switches to
 * the shoot action and goes back to idle 0.3 s later, unless another action has taken over. A loss
 * hides the loaded bubble, a win records the win, and each plays only once. One second later, a
 * loss pops the lose dialog and a win runs the prop-unlock check.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The launcher's character. actionType is the action it is playing; its Animator gets one bool
/// per action. A win or a loss is played once, until ReliveAction brings back the idle action.
/// </summary>
public class EmitterController : MonoBehaviour {

    private const float shootActionTime = 0.3f;
    private const float endActionTime = 1f;

    private static EmitterController m_Instance;

    public static EmitterController Instance
    {
        get { return m_Instance; }
    }

    public GIRL_ACTION_TYPE actionType = GIRL_ACTION_TYPE.GIRL_IDL1_ACTION_TYPE;
    private Animator girlAnimator;

    void Awake() {
        // Instance is null until Awake has run, so callers must not use it earlier.
        m_Instance = this;
        girlAnimator = GetComponentInChildren<Animator>();
    }

    private void ChangeAction(GIRL_ACTION_TYPE type) {
        if (girlAnimator != null) {
            // The Animator parameters are named after the enum values, so each name must match
            // exactly.
            girlAnimator.SetBool(actionType.ToString(), false);
            girlAnimator.SetBool(type.ToString(), true);
        }
        // Stored even without an Animator, so the win and lose guards keep working.
        actionType = type;
    }

    public void PlayShootAnimation() {
        // A shot during a win or loss leaves that action unchanged.
        if (actionType == GIRL_ACTION_TYPE.GIRL_WIN_ACTION_TYPE || actionType == GIRL_ACTION_TYPE.GIRL_LOSE_ACTION_TYPE) {
            return;
        }
        ChangeAction(GIRL_ACTION_TYPE.GIRL_SHOOT_ACTION_TYPE);
        // Started and stopped by name so that a new shot resets the timer. With rapid shots, idle
        // returns 0.3 s after the last one.
        StopCoroutine("BackToIdle");
        StartCoroutine("BackToIdle");
    }

    IEnumerator BackToIdle() {
        yield return new WaitForSeconds(shootActionTime);
        // Skipped if a win or loss began during the wait.
        if (actionType == GIRL_ACTION_TYPE.GIRL_SHOOT_ACTION_TYPE) {
            ChangeAction(GIRL_ACTION_TYPE.GIRL_IDL1_ACTION_TYPE);
        }
    }

    public void PlayFailAnimation() {
        if (actionType == GIRL_ACTION_TYPE.GIRL_LOSE_ACTION_TYPE) {
            return;
        }
        ChangeAction(GIRL_ACTION_TYPE.GIRL_LOSE_ACTION_TYPE);
        StrikeManager.Instance.HiddenFirstBubble();
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.BARR_PLAY_FAIL);
        StartCoroutine(PopLoseTip());
    }

    IEnumerator PopLoseTip() {
        yield return new WaitForSeconds(endActionTime);
        DialogManager.PopLoseTipDialog();
    }

    public void PlayWinAnimation() {
        if (actionType == GIRL_ACTION_TYPE.GIRL_WIN_ACTION_TYPE) {
            return;
        }
        ChangeAction(GIRL_ACTION_TYPE.GIRL_WIN_ACTION_TYPE);
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.BARR_PLAY_WIN);
        StartCoroutine(CheckUnLockProp());
    }

    IEnumerator CheckUnLockProp() {
        yield return new WaitForSeconds(endActionTime);
        SlidePlayPanel.Instance.CheckUnLockProp();
    }

    public void ReliveAction() {
        // Returns to idle whatever the current action is, which also clears a win or loss.
        ChangeAction(GIRL_ACTION_TYPE.GIRL_IDL1_ACTION_TYPE);
    }
}
