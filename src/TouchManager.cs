/*
 * Turns mouse or touch input on this object's collider into play actions. Dragging draws the aim
 * line, and releasing above the stored die-line height shoots a bubble. When a touch prop is
 * armed, the release instead applies a hammer, brush or lock-line prop to the bubble under the
 * touch. Input stays off until a first release makes SlidePlayPanel end its show and the returned
 * delay has passed in FixedUpdate. Prop effects run as coroutines that show a shared gray overlay,
 * then act on BubbleGenerate's bubbles. A release that finds no valid target hands the reserved
 * prop back.
 */
using UnityEngine;
using System.Collections;

public class TouchManager : MonoBehaviour
{
    /// <summary>
    /// World position of the die-line marker, read once in Start; releases at or below its y do not
    /// shoot.
    /// </summary>
    private Vector3 deadLineVec = Vector3.zero;
    private Vector3 defaultVec = Vector3.zero;
    public DrawLinePoint drawLineScript;

    /// <summary>
    /// isShowEnd is set once the show-end hand-off succeeds, and isDelayEnd once countDelayTime,
    /// summed over fixed steps, passes limitTime. Both must be true for drag or release to act.
    /// </summary>
    private bool isShowEnd;
    private bool isDelayEnd;
    private float countDelayTime;
    private float limitTime;
    /// <summary>
    /// Gray overlay, instantiated on first use and afterwards only toggled active.
    /// </summary>
    GameObject grayObject;

    void Start()
    {
        // The path is fixed; if the marker is absent, Find returns null and this line throws.
        deadLineVec = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/old_DieLinePositon").transform.position;
    }

    Vector3 GetTouchInputWorldPosition()
    {
        // Shots and UI positions use only the x and y of the result, but TouchPropAction also
        // starts its ray at the returned z.
        Vector3 mousePostion = Input.mousePosition;
        Vector3 touchPostion = Camera.main.ScreenToWorldPoint(mousePostion);
        return touchPostion;
    }

    //touch is the press left key
    void OnMouseDrag()
    {
        // Unity calls OnMouseDrag every frame while the button is held after a press on this
        // collider. The aim line is drawn only with no touch prop armed and when the panel allows
        // shooting or is in a tutorial slide step.
        if (isShowEnd && isDelayEnd)
        {
            if (!UserInstanse.GetInstance().IsUseTouchProp())
            {
                if (SlidePlayPanel.Instance.IsCanShootBubbleState() || SlidePlayPanel.Instance.IsCurrentTuitonSlideType())
                {
                    drawLineScript.DrawLinePoints(GetTouchInputWorldPosition());
                }
            }
            else
            {

            }
        }
        else
        { 
        
        }
    }

    void OnMouseUp()
    {
        if (isShowEnd && isDelayEnd)
        {
            if (!UserInstanse.GetInstance().IsUseTouchProp())
            {
                drawLineScript.HiddenAllLinePoints();
                // Line points are hidden on every normal release. The shot also needs the release
                // above the die line and the same panel state that drawing needs.
                if (GetTouchInputWorldPosition().y > deadLineVec.y)
                {
                    if (SlidePlayPanel.Instance.IsCanShootBubbleState() || SlidePlayPanel.Instance.IsCurrentTuitonSlideType())
                    {
                        StrikeManager.Instance.ShootPubble(GetTouchInputWorldPosition());
                    }
                }
            }
            else
            {
                // Only one armed prop is applied per release, checked in the order hammer, brush,
                // lock line.
                if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE))
                {
                    TouchPropAction(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE);
                }
                else if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE))
                {
                    TouchPropAction(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE);
                }
                else if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE))
                {
                    TouchPropAction(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE);
                }
                
            }
        }
        else
        {
            // Only the first kind of early release, before the show has ended, does anything;
            // releases during the delay are ignored.
            if (isShowEnd == false)
            {
                ExeFunctionShowEnd();
            }
        
        }
    }

    void ExeFunctionShowEnd()
    {
        // A result of zero or less leaves isShowEnd false, so the next release asks again. On
        // success the collider object is rescaled to fixed factors.
        limitTime = SlidePlayPanel.Instance.ShowEndTouchAction();
        if (limitTime > 0.0f)
        {
            this.transform.localScale = new Vector3(7.68f, 9.0f, 0.2f);
            isShowEnd = true;
        }
    }

    void FixedUpdate()
    {
        // Example: with limitTime 1.0 and a 0.02 s fixed step, input turns on after about 50
        // steps, on the first sum strictly above 1.0.
        if (isShowEnd && isDelayEnd == false)
        {
            countDelayTime += Time.fixedDeltaTime;
            if (countDelayTime > limitTime)
            {
                isDelayEnd = true;
            }
        }
    }

    void TouchPropAction(SHOP_PROP_TYPE propType)
    {
        // The ray runs 20 units along +z from the touch point and collects every hit. RaycastAll
        // returns hits in no guaranteed order, so with stacked colliders the one chosen depends on
        // that order.
        Vector3 touchDownPos = GetTouchInputWorldPosition();
        Vector3 rayDirection = new Vector3(0.0f, 0.0f, 1.0f);
        float rayDis = 20.0f;

        RaycastHit[] raycastHits = Physics.RaycastAll(touchDownPos, rayDirection, rayDis);
        int count = raycastHits.Length;
        for (int i = 0; i < count; ++i)
        {
            RaycastHit hit = raycastHits[i];
            GameObject hitObject = hit.collider.gameObject;
            // Hammer takes the first hit tagged as a tutorial object or Play Object and consumes
            // the prop at once, while its effect plays over the next frames.
            if(propType == SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE)
            {
                if (hitObject.tag == "TutoriPerfabTag")
                { 
                    //hit tutor first
                    //play effect

                    StartCoroutine(PlayHammerTutorFunction(hitObject));
                    UseFinishProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE);
                    return;
                }

                if (hitObject.tag == "Play Object")
                {
                    StartCoroutine( PlayHammerNormalBubbleFunction(hitObject) );
                    UseFinishProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE);
                    return;
                }
                continue;
            }

            if (propType == SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE)
            {
                if (hitObject.tag == "Play Object")
                {
                    // For brush and lock line, a Play Object the effect refuses ends the scan so
                    // the prop is restored; other tags are skipped.
                    if( PlayBrushPropEffect(hitObject) == false )
                    {
                        break;
                    }

                    UseFinishProp(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE);
                    return;
                }
                continue;
            }

            if (propType == SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE)
            {
                if (hitObject.tag == "Play Object")
                {
                    if( PlayLockLineEffect(hitObject) == false)
                    {
                        break;
                    }
                    
                    UseFinishProp(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE);
                    return;
                }
                continue;
            }

        }

        // Reached when no hit was usable: every armed prop is handed back.
        RestoreKindTouchProp();

        return;
    }

    IEnumerator PlayHammerTutorFunction(GameObject tutorObject)
    {
        PlayHammerEffect(tutorObject);
        // The short wait lets the hammer effect land before the kill sound and the tutor is
        // killed, then set moving again through its parent TutorAnimScript.
        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.KILL_TYPE);
        TutorAnimScript tutorScript = tutorObject.GetComponentInParent<TutorAnimScript>();
        tutorScript.KillTutor();
        tutorScript.ContinueMoveTutor();
    }

    IEnumerator PlayHammerNormalBubbleFunction(GameObject bubbleObject)
    {
        PlayHammerEffect(bubbleObject);
        // With no arguments the overlay's prop icon goes to (0, 0) with prop index 0; it stays for
        // 0.5 s before the bubble is hit.
        ShowGrayGround();
        yield return new WaitForSeconds(0.5f);
        HiddeGrayGround();
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.KILL_TYPE);
        PlayHammerEffectBubble(bubbleObject);
    }

    //PlayHammerObject
    void PlayHammerEffect(GameObject bubbleObject)
    {
        GameObject effectObject = Resources.Load("Animal_Effects/chuiziEffect/ChuiziEffectPerfab") as GameObject;
        GameObject cloneObject = GameObject.Instantiate(effectObject) as GameObject;
        cloneObject.transform.parent = bubbleObject.transform.parent;
        cloneObject.transform.position = new Vector3(bubbleObject.transform.position.x, bubbleObject.transform.position.y, -5.0f);
    }

    bool PlayHammerEffectBubble(GameObject bubbleObject)
    {
        BubbleBaseScript bubbleBaseScript = bubbleObject.GetComponent<BubbleBaseScript>();
        // Thunder and drop-fire bubbles run their own drop routine instead of bursting. The result
        // is ignored by the caller.
        if(bubbleBaseScript.baseBubbleType == PubbleColorType.PUBBLE_THUNDER_TYPE ||
            bubbleBaseScript.baseBubbleType == PubbleColorType.PUBBLE_DROP_FIRE_TYPE)
        {
            bubbleObject.GetComponent<BubbleDropScript>().ExefunctionDropProp();
            return true;
        }

        // Ordinary bubbles are marked and taken out of BubbleGenerate's tracking before they
        // burst; BubbleGenerate then checks for bubbles that need to drop.
        bubbleBaseScript.isMarkBurst = true;
        //effect
        BubbleGenerate.Instance.RemoveScript(bubbleBaseScript);
        bubbleBaseScript.BurstBubble();
        BubbleGenerate.Instance.CheckAllNeedDropBubble();
        
        return true;
    }

    bool PlayBrushPropEffect(GameObject bubbleObject)
    {
        BubbleBaseScript bubbleBaseScript = bubbleObject.GetComponent<BubbleBaseScript>();
        // Bubbles of the three help types cannot be brushed; false makes TouchPropAction stop and
        // restore the prop.
        if (bubbleBaseScript.baseBubbleType == PubbleColorType.PUBBLE_HELP_1_TYPE ||
            bubbleBaseScript.baseBubbleType == PubbleColorType.PUBBLE_HELP_2_TYPE ||
            bubbleBaseScript.baseBubbleType == PubbleColorType.PUBBLE_HELP_3_TYPE)
        {
            return false;
        }

        StartCoroutine(ChangeLineBubble(bubbleObject, bubbleBaseScript.baseBubbleType));
        return true;
    }

    IEnumerator ChangeLineBubble(GameObject bubbleObject, PubbleColorType targetColor)
    {
        // Brush recolors the touched bubble's row. Rays run 10 units left and right on the
        // PlayObject layer, and each hit that is not a help type becomes a marked bubble of the
        // touched bubble's color.
        Vector3 originPos = bubbleObject.transform.position;

        ShowGrayGround(1, originPos);
        yield return new WaitForSeconds(0.2f);
        HiddeGrayGround();

        GameObject guangObject = Resources.Load("Animal_Effects/shuaziEffect/wenjian/BrushEffectPerfab") as GameObject;
        GameObject cloneObject = GameObject.Instantiate(guangObject) as GameObject;
        cloneObject.transform.parent = bubbleObject.transform.parent;
        cloneObject.transform.position = new Vector3(originPos.x, originPos.y, -2.0f);

        Vector3 leftDirection = new Vector3(-1.0f, 0, 0);
        Vector3 rightDirection = new Vector3(1.0f, 0, 0);
        float rayDis = 10.0f;
        RaycastHit[] leftOldResults = Physics.RaycastAll(originPos, leftDirection, rayDis, 1 << LayerMask.NameToLayer("PlayObject"));
        RaycastHit[] rightResults = Physics.RaycastAll(originPos, rightDirection, rayDis, 1 << LayerMask.NameToLayer("PlayObject"));

        RaycastHit[] leftNewRes = null;
        if (leftOldResults.Length > 0)
        {
            // Left hits are copied in reverse order. The loop then pairs left[i] with right[i],
            // converting up to one bubble per side every 0.1 s. Example: 3 left and 5 right hits
            // take 5 steps, about 0.5 s.
            leftNewRes = new RaycastHit[leftOldResults.Length];
            for (int i = 0; i < leftOldResults.Length; ++i )
            {
                leftNewRes[i] = leftOldResults[leftOldResults.Length - i - 1];
            }
        }
        else
        {
            leftNewRes = new RaycastHit[0];
        }

        int maxLenght = Mathf.Max(leftNewRes.Length, rightResults.Length);
        for (int i = 0; i < maxLenght; ++i )
        {
            if (leftNewRes.Length > i)
            {
                GameObject hitGameObj = leftNewRes[i].collider.gameObject;
                BubbleBaseScript baseScript = hitGameObj.GetComponent<BubbleBaseScript>();

                if (baseScript != null && baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_1_TYPE &&
                    baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_2_TYPE && 
                    baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_3_TYPE)
                {
                    baseScript.ChangeBubbleToMarkBubble(targetColor, true);
                }
            }

            if (rightResults.Length > i)
            {
                GameObject hitGameObj = rightResults[i].collider.gameObject;
                BubbleBaseScript baseScript = hitGameObj.GetComponent<BubbleBaseScript>();
                if (baseScript != null && baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_1_TYPE &&
                    baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_2_TYPE && 
                    baseScript.baseBubbleType != PubbleColorType.PUBBLE_HELP_3_TYPE)
                {
                    baseScript.ChangeBubbleToMarkBubble(targetColor, true);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    bool PlayLockLineEffect(GameObject bubbleObject)
    {
        BubbleBaseScript bubbleBaseScript = bubbleObject.GetComponent<BubbleBaseScript>();
        // Only colors from yellow to red inclusive qualify, a test that relies on the enum's
        // declared order.
        if (bubbleBaseScript.baseBubbleType >= PubbleColorType.PUBBLE_YELLOW_TYPE && bubbleBaseScript.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE)
        {
            //effect change
            StartCoroutine(ShowLockLineOderEffect(bubbleBaseScript));
            return true;
        }

        return false;
    }

    IEnumerator ShowLockLineOderEffect(BubbleBaseScript baseScript)
    {
        ShowGrayGround(2, baseScript.transform.position);
        yield return new WaitForSeconds(0.2f);
        HiddeGrayGround();
        
        // Remove then Add moves this bubble to the end of allBubbleScriptsArr before the color
        // lookup and the fall-or-burst check run.
        BubbleGenerate.Instance.allBubbleScriptsArr.Remove(baseScript);
        BubbleGenerate.Instance.allBubbleScriptsArr.Add(baseScript);
        BubbleGenerate.Instance.GetScreenColorBubbleArr(baseScript.baseBubbleType, true);
        BubbleGenerate.Instance.CheckAllBubbleFallOrBurst();
    }

    void UseFinishProp(SHOP_PROP_TYPE shopType)
    {
        // Called as soon as a target is accepted, before the effect coroutine finishes: the prop
        // label changes first, then UserInstanse records the use.
        PlayUIScript.Instance.ChangePropLabelNum(shopType, true);
        UserInstanse.GetInstance().UseFinishTouchProp(shopType);
    }

    void RestoreKindTouchProp()
    {
        Vector3 touchPos = GetTouchInputWorldPosition();
        // UI positions are world x and y scaled by 100 with z 0, the same scaling ShowGrayGround
        // uses. Each prop is checked on its own, so every armed prop is returned.
        Vector3 touchGrouondPos = new Vector3(touchPos.x * 100.0f, touchPos.y * 100.0f);

        if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, false);
            PlayUIScript.Instance.TipPropRestore(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE, touchGrouondPos);
        }
        if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE, false);
            PlayUIScript.Instance.TipPropRestore(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE, touchGrouondPos);
        }

        if (UserInstanse.GetInstance().IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE))
        {
            UserInstanse.GetInstance().UseOrCancleBeforePropNum(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE, false);
            PlayUIScript.Instance.TipPropRestore(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE, touchGrouondPos);
        }
    }

    void ShowGrayGround(int propIndex = 0, Vector3 bubblePos = default(Vector3))
    {
        if (grayObject == null)
        {
            // The prefab is loaded and instantiated only once; later calls reuse the instance.
            GameObject grayPrefab = Resources.Load("Animal_Effects/liansuoEffect/PlayGrayPerfab") as GameObject;
            grayObject = GameObject.Instantiate(grayPrefab) as GameObject;
        }
        grayObject.SetActive(true);

        Vector3 groundPos = new Vector3(bubblePos.x * 100.0f, bubblePos.y * 100.0f, 0.0f);
        PlayUIScript.Instance.ShowPropIconUI(groundPos, propIndex);
    }

    void HiddeGrayGround()
    {
        // Before any overlay exists this does nothing, so the prop icon UI is only hidden once
        // ShowGrayGround has run.
        if (grayObject != null)
        {
            grayObject.SetActive(false);
            PlayUIScript.Instance.HiddenPropIconUI();
        }
    }
}
