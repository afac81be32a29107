/*
 * Controls one bubble in a hexagonal grid. It finds its six neighbours by raycasting, snaps into a
 * grid slot when a shot bubble lands on another bubble or on the top edge, and then runs the
 * effect for its type. Neighbour links sit in a six-slot array indexed by direction, from 0° to
 * 300° in 60° steps, and are kept mutual: slot i here matches slot (i+3)%6 on the neighbour. A
 * landing sends a fading push outward through the neighbours, and a per-bubble flag, cleared on
 * every bubble first, limits each bubble to one move. Other paths handle match flood-fill,
 * connection tracing, bursting, dropping and boss status swaps that save the previous type in
 * lastType and restore it later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleBaseScript : MonoBehaviour
{
    /// <summary>
    /// One neighbour per 60° direction around a hexagonal cell.
    /// </summary>
    private const int adjacentObjectsNumber = 6;
    /// <summary>
    /// Length of each neighbour raycast in world units, so only bubbles whose colliders lie within
    /// 0.6 of this centre are linked.
    /// </summary>
    private const float maxDistance = 0.6f;

    public PubbleColorType baseBubbleType;
    public Transform myTransform;
    private Animator myAnimator;
    /// <summary>
    /// Slot i holds the neighbour found along adjacentObjectsAngles[i]: 0 is right, 1 up-right, 2
    /// up-left, 3 left, 4 down-left and 5 down-right. Empty directions stay null.
    /// </summary>
    public BubbleBaseScript[] adjacentPlayObjects;
    public LayerMask pubbleLayerMask;
    /// <summary>
    /// Directions in degrees, measured counterclockwise from +x in the XY plane. Each index pairs
    /// with the opposite slot three places away.
    /// </summary>
    protected float[] adjacentObjectsAngles = new float[6] { 0, 60, 120, 180, 240, 300 };

    private float bubble_width;
    private float bubble_margin;
    /// <summary>
    /// Vertical distance between grid rows, read from BubbleGenerate.markMoveUnit in Start.
    /// </summary>
    private float bubble_unit;

    /// <summary>
    /// Local x limits used by AdjustMyObjectPosition to keep a snapped bubble inside the play
    /// field.
    /// </summary>
    private float left_margin;
    private float right_margin;

    private MoveRule ruleScript;
    private bool isOrderMove;
    /// <summary>
    /// Guards PlayCollideEffect so each bubble joins a match flood-fill at most once until
    /// ResetBubbleState clears it.
    /// </summary>
    private bool isPlayingScaleAnimation;

    private bool hasBreath = false;
    /// <summary>
    /// Set when a bubble is part of a match. Connection tracing and special-bubble checks skip
    /// marked bubbles.
    /// </summary>
    public bool isMarkBurst = false;
    public bool isConnected;
    /// <summary>
    /// Visited flag for TracePubbleIsConnection, cleared by ResetBubbleState.
    /// </summary>
    private bool isTrancingConnecte;
    public bool isDropping;
    private bool isPopMark;

    private GameObject bossSnowBubble;
    private float animSpeed;
    /// <summary>
    /// Shared by Boss1SnowAction and Boss3Action. Whichever ran last decides the type that the
    /// matching burst method writes back.
    /// </summary>
    private PubbleColorType lastType;
    [HideInInspector]
    public bool isCheckSpecialBubble;
    private GameObject cloudOb;
    public int dyeColorIndex;
    private GameObject subOnject;

    void Awake()
    {
        // The neighbour array is created here, not in Start, so a neighbour's
        // CalculateAdjacentObjects can write its back-link into this array as soon as the object
        // exists.
        myAnimator = GetComponent<Animator>();
        myTransform = transform;
        adjacentPlayObjects = new BubbleBaseScript[adjacentObjectsNumber];
        ruleScript = GetComponentInChildren<MoveRule>();
    }
    // Use this for initialization
    void Start()
    {
        // Sizes come from BubbleGenerate, so it must be set up before any bubble's Start runs.
        bubble_width = BubbleGenerate.bubble_width;
        bubble_unit = BubbleGenerate.Instance.markMoveUnit;
        // ±3.6 bounds the local x of a snapped bubble. Candidate slots past these limits are
        // mirrored or dropped one row.
        left_margin = -3.6f;
        right_margin = 3.6f;
    }

    /// <summary>
    /// Raycasts in all six directions and stores each hit, or null, in the matching slot. It also
    /// writes this bubble into the opposite slot of each neighbour found. Example: a hit at i = 1
    /// (60°) sets that neighbour's slot 4 (240°) to this bubble. A neighbour that is no longer
    /// found is cleared here, but its own back-link is not.
    /// </summary>
    public void CalculateAdjacentObjects()
    {   
        for (int i = 0; i < adjacentObjectsNumber; i++)
        {
            adjacentPlayObjects[i] = null;
            BubbleBaseScript adjacentObject = GetObjectInTheDirection(adjacentObjectsAngles[i]);
            adjacentPlayObjects[i] = adjacentObject;
            if (adjacentObject)
            {
                if (i < 3)
                {
                    adjacentObject.adjacentPlayObjects[i + 3] = this;
                }
                else
                {
                    adjacentObject.adjacentPlayObjects[i - 3] = this;
                }
            }
        }
    }

    /// <summary>
    /// Turns degrees into a unit XY direction, so 120° becomes (-0.5, 0.866, 0), and casts from the
    /// world position against pubbleLayerMask only. A hit returns a script only if the object is
    /// tagged "Play Object". Any other hit is printed and treated as no neighbour.
    /// </summary>
    private BubbleBaseScript GetObjectInTheDirection(float angle)
    {
        RaycastHit hit;
        float angleInRadians = angle * Mathf.PI / 180;

        Vector3 shootDir = new Vector3(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians), 0);

        if (Physics.Raycast(transform.position, shootDir, out hit, maxDistance, pubbleLayerMask))
        {
            if (hit.collider.gameObject.tag == "Play Object")
            {   
                return hit.collider.gameObject.GetComponent<BubbleBaseScript>();
            }
            else
            {
                print(hit.collider.gameObject.name);
            }
        }

        return null;
    }

    /// <summary>
    /// Clears only the back-links that neighbours hold to this bubble, using the same opposite-slot
    /// rule as CalculateAdjacentObjects. This bubble's own array is left as it was.
    /// </summary>
    public void RemoveMeFromNeighbourAdjacentObjects()
    {
        for (int i = 0; i < adjacentObjectsNumber; i++)
        {
            if (adjacentPlayObjects != null)
            {
                if (i < adjacentPlayObjects.Length)
                {
                    if (adjacentPlayObjects[i])
                    {
                        if (i < 3)
                        {
                            adjacentPlayObjects[i].adjacentPlayObjects[i + 3] = null;
                        }
                        else
                        {
                            adjacentPlayObjects[i].adjacentPlayObjects[i - 3] = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when any direct neighbour has exactly this bubble's type. Types above PUBBLE_RED_TYPE
    /// in the enum are not treated as colours, so a prop or boss bubble always gets false.
    /// </summary>
    public bool IsExitSameColor()
    {
        PubbleColorType markColorType = baseBubbleType;
        if (markColorType <= PubbleColorType.PUBBLE_RED_TYPE)
        {
            for (int i = 0; i < BubbleBaseScript.adjacentObjectsNumber; i++)
            {
                if (adjacentPlayObjects[i] != null)
                {
                    if (adjacentPlayObjects[i].baseBubbleType == markColorType)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Order matters here. The bubble registers first, then snaps into a grid slot, and only then
    /// gathers its neighbours, because the raycasts start from the snapped position. The push, hit
    /// counting and type effects that follow all read the new neighbour links.
    /// </summary>
    public void ICollideOtherBubble(GameObject otherBubble,Vector3 moveDir, Vector3 collidePos)
    {
        // Registers this bubble with ManageBottomBubble and with BubbleGenerate's array before
        // anything reads them.
        ManageBottomBubble.Instance.AssignBottomScript(this);
        BubbleGenerate.Instance.AddToArrScript(this);

        AdjustMyObjectPosition(otherBubble);
        CalculateAdjacentObjects();

        FirstCollideOtherObject(otherBubble, moveDir, collidePos);
        CountCollidedBubbleType(otherBubble);
        ExecuteShootBubbleEffect(otherBubble);
        CheckBoss3Bubble();
    }

    /// <summary>
    /// Landing against the top edge follows the same order as a bubble hit: register, snap to a
    /// top-row slot, gather neighbours, run the effect. It sends no push and counts no collided
    /// type.
    /// </summary>
    public void ICollideTopMargin()
    {
        BubbleGenerate.Instance.AddToArrScript(this);
        AdjustPositionCollideTop();
        CalculateAdjacentObjects();
        ExecuteBubbleEffectCollideTop();
        CheckBoss3Bubble();
    }

    /// <summary>
    /// Only for boss type 3. Any neighbour currently holding the cloud type is restored through
    /// BurstBoss3Bubble, so landing next to a clouded bubble clears it.
    /// </summary>
    private void CheckBoss3Bubble()
    {
        if (PlayModelLogic.Instance.GetBossType() == 3)
        {
            for (int i = 0; i < adjacentPlayObjects.Length; i++)
            {
                BubbleBaseScript otherScript = adjacentPlayObjects[i];
                if (otherScript != null)
                {
                    if (otherScript.baseBubbleType == PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE)
                    {
                        otherScript.BurstBoss3Bubble();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks one of six slots around the collided bubble. The side (this x less than the other's x,
    /// or not) and the vertical offset compared with a third of bubble_width decide the slot.
    /// Example: landing left of the other bubble and more than width/3 above it gives half a width
    /// left and one row up. An equal x counts as the right side.
    /// </summary>
    public void AdjustMyObjectPosition(GameObject collidedObt)
    {
        Vector3 collideObjectPos = collidedObt.transform.localPosition;
        float tmpX, tmpY;

        if (transform.localPosition.x < collideObjectPos.x)
        {
            // More than a third of a width above: upper-left slot.
            if ((transform.localPosition.y - collideObjectPos.y) > (bubble_width / 3.0f))
            {
                tmpX = collideObjectPos.x - bubble_width / 2.0f - bubble_margin / 2;
                tmpY = collideObjectPos.y + bubble_unit;
            }
            else if (Mathf.Abs(transform.localPosition.y - collideObjectPos.y) < (bubble_width / 3.0f))
            {
                // Roughly level: the slot one full width to the left in the same row.
                tmpX = collideObjectPos.x - bubble_width - bubble_margin;
                tmpY = collideObjectPos.y;

                // If that slot is past the left limit, or the collided bubble already has a left
                // neighbour (slot 3), drop to the lower-left slot instead.
                if ((tmpX < left_margin) || (collidedObt.GetComponent<BubbleBaseScript>().adjacentPlayObjects[3] != null))
                {
                    tmpX = collideObjectPos.x - bubble_width / 2.0f - bubble_margin / 2;
                    tmpY = collideObjectPos.y - bubble_unit;
                }
            }
            else
            {
                // Clearly below: lower-left slot.
                tmpX = collideObjectPos.x - bubble_width / 2.0f - bubble_margin / 2;
                tmpY = collideObjectPos.y - bubble_unit;

                // If lower-left is past the left limit and the collided bubble's lower-right slot
                // (5) is free, mirror to lower-right.
                if ((tmpX < left_margin) && (collidedObt.GetComponent<BubbleBaseScript>().adjacentPlayObjects[5] == null))
                {
                    tmpX = collideObjectPos.x + bubble_width / 2.0f + bubble_margin / 2;
                }
            }
        }
        else
        {
            if ((transform.localPosition.y - collideObjectPos.y) > (bubble_width / 3.0f))
            {
                // Right-side mirror of the upper branch: upper-right slot.
                tmpX = collideObjectPos.x + bubble_width / 2.0f + bubble_margin / 2;
                tmpY = collideObjectPos.y + bubble_unit;
            }
            else if (Mathf.Abs(transform.localPosition.y - collideObjectPos.y) < (bubble_width / 3.0f))
            {
                // Level on the right: one full width to the right in the same row.
                tmpX = collideObjectPos.x + bubble_width + bubble_margin;
                tmpY = collideObjectPos.y;

                // Past the right limit or slot 0 (right) already taken: fall back to lower-right.
                if ((tmpX > right_margin) || (collidedObt.GetComponent<BubbleBaseScript>().adjacentPlayObjects[0] != null))
                {
                    tmpX = collideObjectPos.x + bubble_width / 2.0f + bubble_margin / 2;
                    tmpY = collideObjectPos.y - bubble_unit;
                }
            }
            else
            {
                // Below on the right: lower-right slot.
                tmpX = collideObjectPos.x + bubble_width / 2.0f + bubble_margin / 2;
                tmpY = collideObjectPos.y - bubble_unit;

                // If lower-right is past the right limit and the collided bubble's lower-left slot
                // (4) is free, mirror to lower-left.
                if ((tmpX > right_margin) && (collidedObt.GetComponent<BubbleBaseScript>().adjacentPlayObjects[4] == null))
                {
                    tmpX = collideObjectPos.x - bubble_width / 2.0f - bubble_margin / 2;
                }
            }
        }

        // z is forced to 0, so every snapped bubble sits on the grid plane.
        Vector3 newPosition = new Vector3(tmpX, tmpY, 0);
        transform.localPosition = newPosition;
    }

    /// <summary>
    /// Snaps to the first top-row slot whose x lies within 0.365 of this bubble's x, checking slots
    /// in index order. If no slot is that close, adjustPosition stays Vector3.zero and the bubble
    /// moves to its parent's origin.
    /// </summary>
    private void AdjustPositionCollideTop()
    {
        float position_x = gameObject.transform.localPosition.x;
        Vector3 adjustPosition = Vector3.zero;
        for (int i = 0; i < BubbleGenerate.rowPubbleNum; i++)
        {
            if (Mathf.Abs(position_x - BubbleGenerate.Instance.markTopPubblePostion[i].x) < 0.365f)
            {
                adjustPosition = BubbleGenerate.Instance.markTopPubblePostion[i];
                break;
            }
        }

        gameObject.transform.localPosition = adjustPosition;
    }

    /// <summary>
    /// A colour bubble always runs its normal match logic. If it hit a thunder, snow or drop-type
    /// bubble, that bubble's drop prop also fires, after the match. Cross, fire and crush bubbles
    /// run their own prop function. Every other type does nothing here.
    /// </summary>
    private void ExecuteShootBubbleEffect(GameObject otherBubble)
    {
        switch (baseBubbleType)
        {
            case PubbleColorType.PUBBLE_YELLOW_TYPE:
            case PubbleColorType.PUBBLE_ORANGE_TYPE:
            case PubbleColorType.PUBBLE_CYAN_TYPE:
            case PubbleColorType.PUBBLE_PURPLE_TYPE:
            case PubbleColorType.PUBBLE_BLUE_TYPE:
            case PubbleColorType.PUBBLE_GREEN_TYPE:
            case PubbleColorType.PUBBLE_RED_TYPE:
                {
                    BubbleBaseScript otherScript = otherBubble.GetComponent<BubbleBaseScript>();
                    switch (otherScript.baseBubbleType)
                    {
                        case PubbleColorType.PUBBLE_THUNDER_TYPE:
                        case PubbleColorType.PUBBLE_SNOW_TYPE:
                        case PubbleColorType.PUBBLE_DROP_BREED_TYPE:
                        case PubbleColorType.PUBBLE_DROP_DYE_TYPE:
                        case PubbleColorType.PUBBLE_DROP_ASSIM_TYPE:
                        case PubbleColorType.PUBBLE_DROP_FIRE_TYPE:
                            {
                                BubbleNomalScript nomalScript = gameObject.GetComponent<BubbleNomalScript>();
                                nomalScript.NormalPubbleCollideOther();
                                BubbleDropScript dropScript = otherBubble.GetComponent<BubbleDropScript>();
                                dropScript.ExefunctionDropProp();
                            }
                            break;
                        default:
                            {
                                BubbleNomalScript nomalScript = gameObject.GetComponent<BubbleNomalScript>();
                                nomalScript.NormalPubbleCollideOther();
                            }
                            break;
                    }

                }
                break;
            case PubbleColorType.PUBBLE_CROSS_TYPE:
            case PubbleColorType.PUBBLE_FIRE_TYPE:
            case PubbleColorType.PUBBLE_CRUSH_PROP_TYPE:
                {
                    BubblePropScript propScript = gameObject.GetComponent<BubblePropScript>();
                    propScript.PropExecuteFunction();
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Top-edge version of the effect dispatch. Colour bubbles run the match, and only cross and
    /// fire run their prop function. Crush and every other type do nothing.
    /// </summary>
    private void ExecuteBubbleEffectCollideTop()
    {
        switch (baseBubbleType)
        {
            case PubbleColorType.PUBBLE_YELLOW_TYPE:
            case PubbleColorType.PUBBLE_ORANGE_TYPE:
            case PubbleColorType.PUBBLE_CYAN_TYPE:
            case PubbleColorType.PUBBLE_PURPLE_TYPE:
            case PubbleColorType.PUBBLE_BLUE_TYPE:
            case PubbleColorType.PUBBLE_GREEN_TYPE:
            case PubbleColorType.PUBBLE_RED_TYPE:
                {
                    BubbleNomalScript nomalScript = gameObject.GetComponent<BubbleNomalScript>();
                    nomalScript.NormalPubbleCollideOther();
                }
                break;

            case PubbleColorType.PUBBLE_CROSS_TYPE:
            case PubbleColorType.PUBBLE_FIRE_TYPE:
                {
                    BubblePropScript propScript = gameObject.GetComponent<BubblePropScript>();
                    propScript.PropExecuteFunction();
                }
                break;

            default:
                break;

        }
    }

    /// <summary>
    /// Passes the hit bubble's type to BubbleGenerate.CheckCollidedBubble.
    /// </summary>
    private void CountCollidedBubbleType(GameObject otherBubble)
    {
        BubbleBaseScript otherBubbleScript = otherBubble.GetComponent<BubbleBaseScript>();
        BubbleGenerate.Instance.CheckCollidedBubble(otherBubbleScript.baseBubbleType);
    }

    /// <summary>
    /// Records where the shot landed, clears every bubble's move flag so the new push can reach all
    /// of them, then starts the push from this bubble at CollideParam.originSpeed along the shot
    /// direction.
    /// </summary>
    private void FirstCollideOtherObject(GameObject otherObject, Vector3 shootDir, Vector3 cantractPos)
    {
        BubbleGenerate.Instance.targetPosition = myTransform.position;

        RestoreAllBubbleMoveState();

        OrderMoveBubble(CollideParam.Instance.originSpeed, shootDir);
    }

    /// <summary>
    /// Moves this bubble once, then passes a weaker push to the up to three neighbours ahead of the
    /// motion. The flag is set before recursing, so every bubble moves at most once per push and
    /// the recursion ends even in a loop of neighbours.
    /// </summary>
    public void OrderMoveBubble(float tmpMySpeed, Vector3 tmpMyDir)
    {
        if (isOrderMove)
        {
            return;
        }

        isOrderMove = true;

        if (ruleScript != null)
        {
            ruleScript.StartMoveThread(tmpMyDir, tmpMySpeed);
        }

        // Each hop loses speedCut, and the push stops spreading once below limitSpeed, although
        // this bubble has already moved. Example: speed 10, cut 3, limit 2 spreads at 7. A
        // neighbour straight ahead then cuts to 4 and spreads. Its next neighbour cuts to 1 and
        // stops.
        tmpMySpeed -= CollideParam.Instance.speedCut;
        if (tmpMySpeed < CollideParam.Instance.limitSpeed)
        {
            return;
        }

        tmpMyDir = new Vector3(tmpMyDir.x, tmpMyDir.y, 0);
        // Vector3.Angle only covers 0 to 180, so for downward directions the angle is measured
        // from -x and shifted by 180 to get a full 0 to 360. Example: (0, -1) gives 90 + 180 =
        // 270.
        float angle = Vector3.Angle(Vector3.right, tmpMyDir);
        if (tmpMyDir.y < 0)
        {
            angle = Vector3.Angle(Vector3.left, tmpMyDir) + 180;
        }

        // Chooses the neighbour slot nearest the motion plus the two slots beside it. Example: an
        // angle of 45 falls in (30, 90], giving slots 0, 1 and 2.
        int[] slectIndexs = new int[3];
        if ((angle <= 30) || (angle > 330))
        {
            slectIndexs[0] = 5;
            slectIndexs[1] = 0;
            slectIndexs[2] = 1;

        }
        else if (angle > 30 && angle <= 90)
        {
            slectIndexs[0] = 0;
            slectIndexs[1] = 1;
            slectIndexs[2] = 2;
        }
        else if (angle > 90 && angle <= 150)
        {
            slectIndexs[0] = 1;
            slectIndexs[1] = 2;
            slectIndexs[2] = 3;
        }
        else if (angle > 150 && angle <= 210)
        {
            slectIndexs[0] = 2;
            slectIndexs[1] = 3;
            slectIndexs[2] = 4;
        }
        else if (angle > 210 && angle <= 270)
        {
            slectIndexs[0] = 3;
            slectIndexs[1] = 4;
            slectIndexs[2] = 5;
        }
        else if (angle > 270 && angle <= 330)
        {
            slectIndexs[0] = 4;
            slectIndexs[1] = 5;
            slectIndexs[2] = 0;
        }

        for (int i = 0; i < slectIndexs.Length; i++)
        {
            int index = slectIndexs[i];
            if (adjacentPlayObjects[index] != null)
            {
                BubbleBaseScript otherScript = adjacentPlayObjects[index];
                // Each neighbour gets the reduced speed scaled by the cosine of the angle between
                // its direction and the motion, using the absolute value. A neighbour 60° off the
                // motion receives half the speed. The push then continues along the line from this
                // bubble to that neighbour.
                Vector3 otherDir = (otherScript.GetPosition() - myTransform.position).normalized;
                float angleCurrent = Vector3.Angle(otherDir, tmpMyDir) / 180 * Mathf.PI;
                float cosAngle = Mathf.Cos(angleCurrent);
                float tmpOtherSpeed = tmpMySpeed * cosAngle;
                otherScript.OrderMoveBubble(Mathf.Abs(tmpOtherSpeed), otherDir);
            }

        }
    }

    /// <summary>
    /// Stops the movement coroutine only when this bubble moved during the current push, then
    /// clears the flag so it can be pushed again.
    /// </summary>
    public void ResetMoveState()
    {
        if (ruleScript != null)
        {
            if (isOrderMove)
            {
                ruleScript.StopMoveCoroutine();
            }
        }
        isOrderMove = false;
    }

    private void RestoreAllBubbleMoveState()
    {
        foreach (BubbleBaseScript script in BubbleGenerate.Instance.allBubbleScriptsArr)
        {
            if (script != null)
            {
                script.ResetMoveState();
            }
        }
    }

    /// <summary>
    /// Flood-fills outward through neighbours whose type equals the shot bubble's type. It marks
    /// each one as bursting and raises BubbleGenerate's burst count once per bubble. The
    /// isPlayingScaleAnimation flag keeps a bubble from being counted or revisited. Non-matching
    /// neighbours only get the scale animation call.
    /// </summary>
    public void PlayCollideEffect()
    {
        if (!isPlayingScaleAnimation)
        {
            isMarkBurst = true;
            PlayScaleAnimation();
            isPlayingScaleAnimation = true;
            BubbleGenerate.Instance.AddBurstCount();

            for (int i = 0; i < adjacentObjectsNumber; i++)
            {
                BubbleBaseScript scaleScript = adjacentPlayObjects[i];
                if (scaleScript != null)
                {
                    if (scaleScript.baseBubbleType == BubbleGenerate.Instance.GetShootBubbleType())
                    {
                        scaleScript.PlayCollideEffect();
                    }
                    else
                    {
                        scaleScript.PlayScaleAnimation();
                    }

                }
            }
        }
    }

    private void PlayScaleAnimation()
    {
    }

    /// <summary>
    /// Turns the Animator off during the 0.8-second punch so it does not drive the transform, then
    /// turns it back on after waiting the same 0.8 seconds.
    /// </summary>
    IEnumerator PlayScale()
    {
        if (myAnimator != null)
        {  
            myAnimator.enabled = false;
        }
        iTween.PunchScale(gameObject, new Vector3(0.6f, -0.6f, 0.2f), 0.8f);
        yield return new WaitForSeconds(0.8f);
        if (myAnimator != null)
        {   
            myAnimator.enabled = true;
        }
    }

    /// <summary>
    /// Turns on the Animator once, and only when the bubble's world y is below 6.4. Bubbles above
    /// that stay still until a later call finds them low enough.
    /// </summary>
    public void ShowBreathe()
    {
        if (!hasBreath)
        {
            if (myAnimator != null)
            {
                if (myTransform.position.y < 6.4f)
                {
                    hasBreath = true;

                    myAnimator.enabled = true;
                }
            }
        }
    }

    public bool GetBurstState()
    {
        return isMarkBurst;
    }

    public void SimpleBurst()	
    {
        PlayBurstEffect();
        Destroy(gameObject);
    }

    /// <summary>
    /// Dispatch by type. Drop-fire and thunder bubbles unregister and fire their prop only if their
    /// drop-fire state is not yet set. A drop-fire bubble is destroyed either way, while a thunder
    /// bubble is not destroyed here. Help bubbles hand the whole burst to BubbleHelpScript. Every
    /// other bubble unregisters, plays the burst effect, then either the money effect or a drag
    /// tail, and is destroyed.
    /// </summary>
    public void BurstBubble()
    {
        if (baseBubbleType == PubbleColorType.PUBBLE_DROP_FIRE_TYPE)
        {
            BubbleDropScript dropScript = GetComponent<BubbleDropScript>();
            if (!dropScript.GetDropFireState())
            {
                BubbleGenerate.Instance.RemoveScript(this);
                PlayBurstEffect();

                dropScript.ExefunctionDropProp();
            }

            DragTailEffect();
            Destroy(this.gameObject);
        }
        else if (baseBubbleType == PubbleColorType.PUBBLE_THUNDER_TYPE)
        {
            BubbleDropScript dropScript = GetComponent<BubbleDropScript>();
            if (!dropScript.GetDropFireState())
            {
                BubbleGenerate.Instance.RemoveScript(this);
                PlayBurstEffect();

                dropScript.ExefunctionDropProp();
            }
            DragTailEffect();
        }
        else if (baseBubbleType == PubbleColorType.PUBBLE_HELP_EAGLE_TYPE ||
            baseBubbleType == PubbleColorType.PUBBLE_HELP_ZEBRA_TYPE ||
            baseBubbleType == PubbleColorType.PUBBLE_HELP_LION_TYPE)
        {
            BubbleHelpScript helpScript = GetComponent<BubbleHelpScript>();
            helpScript.BurstHelpBubble();
        }
        else
        {
            BubbleGenerate.Instance.RemoveScript(this);
            PlayBurstEffect();
            if (baseBubbleType == PubbleColorType.PUBBLE_MONEY_TYPE)
            {
                PlayMoneyEffect();
            }
            else
            {
                DragTailEffect();
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// isPopMark, set only by ExtraDrop, selects the win burst effect from the pool instead of the
    /// normal one. The effect is placed at z -5 in front of the grid.
    /// </summary>
    public void PlayBurstEffect()
    {
        GameObject burstObject = null;
        if (isPopMark)
        {
            burstObject = ManagerPool.Instance.GetWinBurstObject();
        }
        else
        {
            burstObject = ManagerPool.Instance.GetBurstObject();
        }

        if (burstObject != null && myTransform != null)
        {
            
            Vector3 curPos = transform.position;
            burstObject.transform.position = new Vector3(curPos.x, curPos.y, -5);
        }
    }

    public void SwitchCrySprite()
    {
    }

    public void SetConnectedState(bool state)
    {
        this.isConnected = state;
    }

    public bool GetConnectedState()
    {
        return this.isConnected;
    }

    /// <summary>
    /// Depth-first walk that marks every bubble reachable through neighbour links as connected.
    /// Bubbles already visited or marked bursting are skipped, so a bursting bubble neither becomes
    /// connected nor passes the mark on. ResetBubbleState must clear the flags before the next
    /// trace.
    /// </summary>
    public void TracePubbleIsConnection()
    {
        if (!(isTrancingConnecte || isMarkBurst))
        {
            isTrancingConnecte = true;

            isConnected = true;

            for (int i = 0; i < adjacentObjectsNumber; i++)
            {
                if (adjacentPlayObjects[i])
                {
                    adjacentPlayObjects[i].TracePubbleIsConnection();
                }
            }
        }
    }

    /// <summary>
    /// Unregisters the bubble and removes its collider, so raycasts and collisions ignore it. It
    /// then hands the bubble to physics with an upward velocity change of 3 to 5 and locks z and
    /// rotation so the fall stays on the grid plane.
    /// </summary>
    public void DropBubble()
    {
        isDropping = true;

        BubbleGenerate.Instance.RemoveScript(this);

        Destroy(GetComponent<SphereCollider>());

        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;

        rigidbody.AddForce(new Vector3(0, Random.Range(3, 5f), 0), ForceMode.VelocityChange);
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
            RigidbodyConstraints.FreezeRotation;

        if (baseBubbleType == PubbleColorType.PUBBLE_HELP_EAGLE_TYPE ||
            baseBubbleType == PubbleColorType.PUBBLE_HELP_ZEBRA_TYPE ||
            baseBubbleType == PubbleColorType.PUBBLE_HELP_LION_TYPE)
        {
            BubbleHelpScript helpScript = GetComponent<BubbleHelpScript>();
            helpScript.DropHelpBubble();
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.HELP_TYPE);
        }
        else
        {
            // Non-help bubbles are destroyed two seconds later. Money bubbles call Destroy again
            // with no delay, so they vanish at the end of this frame. Other types fade over one
            // second, except the boss 3 cloud type, which falls without fading.
            Destroy(gameObject, 2);
            if (baseBubbleType == PubbleColorType.PUBBLE_MONEY_TYPE)
            {
                PlayMoneyEffect();
                Destroy(gameObject);
            }
            else
            {
                DragTailEffect();
                if (baseBubbleType != PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE)
                {
                    iTween.FadeTo(gameObject, 0, 1);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that launches the bubble with a random sideways speed of -3 to 3 and an upward
    /// speed of 8.5 to 10.5. After 1 to 1.5 seconds it bursts the bubble with the win burst effect.
    /// </summary>
    public IEnumerator ExtraDrop()
    {
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;

        Destroy(GetComponent<SphereCollider>());

        rigidbody.AddForce(new Vector3(Random.Range(-3f, 3f), Random.Range(8.5f, 10.5f), 0), ForceMode.VelocityChange);
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ |
        RigidbodyConstraints.FreezeRotation;

        float delayTime = Random.Range(1f, 1.5f);
        yield return new WaitForSeconds(delayTime);

        isPopMark = true;
        BurstBubble();
    }

    /// <summary>
    /// Removes physics, the collider and the first SpriteRenderer found on the object or its
    /// children, and unregisters the bubble. The GameObject itself stays in the scene.
    /// </summary>
    public void HiddenMe()
    {
        Destroy(this.rigidbody);
        Destroy(GetComponent<SphereCollider>());
        Destroy(this.gameObject.GetComponentInChildren<SpriteRenderer>());
        BubbleGenerate.Instance.RemoveScript(this);
    }

    /// <summary>
    /// Removes physics and the collider and unregisters, leaving the visuals in place.
    /// </summary>
    public void BurstCollideEvent()
    {
        Destroy(this.rigidbody);
        Destroy(GetComponent<SphereCollider>());

        BubbleGenerate.Instance.RemoveScript(this);
    }

    /// <summary>
    /// Replaces this bubble with a new instance of the prefab for markType at the same local x and
    /// y. A bubble already marked bursting is left unchanged once the burst count has reached the
    /// limit.
    /// </summary>
    public void ChangeBubbleToMarkBubble(PubbleColorType markType, bool showEffect = true)
    {
        if (isMarkBurst &&
            BubbleGenerate.Instance.markBurstAccount >= BubbleGenerate.limitBurstCount)
        {
            return;
        }

        if (showEffect)
        {
            ChangeBubbleEffect();
        }

        Destroy(GetComponent<SphereCollider>());

        Destroy(rigidbody);

        // Prefabs are indexed by enum value minus one, so the type with value 1 uses
        // pubbleKindPrefabs[0].
        GameObject pubbleObject = (GameObject)GameObject.Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[(int)markType - 1]);
        pubbleObject.transform.parent = transform.parent;
        pubbleObject.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        BubbleBaseScript pubbleScript = pubbleObject.GetComponent<BubbleBaseScript>();
        BubbleGenerate.Instance.ReplaceBaseScript(this, pubbleScript);

        // Destroy only takes effect at the end of the frame. Moving the old object to the Default
        // layer keeps the new bubble's masked raycasts from hitting it, unless Default is in
        // pubbleLayerMask.
        gameObject.layer = LayerMask.NameToLayer("Default");

        // The new bubble gathers its own neighbours, which also points each neighbour's back-link
        // at it instead of the old bubble.
        pubbleScript.CalculateAdjacentObjects();

        Destroy(gameObject);
    }

    private void ChangeBubbleEffect()
    {
        // The effect is parented to the grid and placed at z -3, in front of the bubbles.
        GameObject effect = Resources.Load("Animal_Effects/qiehuanEffect/qihuanxiaoguo") as GameObject;

        GameObject tmpObject = GameObject.Instantiate(effect) as GameObject;
        if (tmpObject != null)
        {
            tmpObject.transform.parent = transform.parent;

            Vector3 curPos = transform.position;
            tmpObject.transform.position = new Vector3(curPos.x, curPos.y, -3);
        }
    }

    /// <summary>
    /// Clears the match, connection and flood-fill flags so the next match or connection pass
    /// starts fresh.
    /// </summary>
    public void ResetBubbleState()
    {
        isMarkBurst = false;
        isConnected = false;
        isTrancingConnecte = false;
        isPlayingScaleAnimation = false;
    }

    public Vector3 GetPosition()
    {
        return myTransform.position;
    }

    public bool IsValid()
    {
        // True only while BubbleGenerate still holds this script in its array.
        return BubbleGenerate.Instance.CheckIsInTheArr(this);
    }
    
    /// <summary>
    /// 播放金币效果
    /// </summary>
    private void PlayMoneyEffect()
    {
        // Plays the money sound, spawns the money effect at this position at z -3 with no parent,
        // and refreshes the diamond label.
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.MONEY_TYPE);

        GameObject effect = Resources.Load("Animal_Effects/jinbiEffcet/MoneyEffect") as GameObject;
        GameObject tmpObject = GameObject.Instantiate(effect) as GameObject;
        tmpObject.transform.position = new Vector3(transform.position.x, transform.position.y, -3);
        PlayUIScript.Instance.ShowCorrectDiamondLabel();
    }

    private void DragTailEffect()
    {
        BubbleGenerate.Instance.GenerateDragTailEffect(this.transform.position);
    }

    /// <summary>
    /// Attaches the freeze effect as a child, pauses its animation at speed 0 while saving the
    /// original speed, and switches this bubble to the boss 1 snow type. The real type is kept in
    /// lastType.
    /// </summary>
    public void Boss1SnowAction()
    {
        GameObject effect = Resources.Load("Animal_Effects/BingdongEffect/BingdongPerfab") as GameObject;
        bossSnowBubble = GameObject.Instantiate(effect) as GameObject;
        bossSnowBubble.transform.parent = gameObject.transform;
        bossSnowBubble.transform.localPosition = new Vector3(0, 0, -1);
        Animator bossAnimator = bossSnowBubble.GetComponent<Animator>();
        animSpeed = bossAnimator.speed;
        bossAnimator.speed = 0;

        lastType = this.baseBubbleType;
        baseBubbleType = PubbleColorType.PUBBLE_BOSS1_SNOW_TYPE;
    }

    /// <summary>
    /// Resumes the freeze effect's animation at the saved speed and restores the saved type. The
    /// effect object stays attached.
    /// </summary>
    public void BurstBoss1SnowBubble()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.ICE_TYPE);
        Animator bossAnimator = bossSnowBubble.GetComponent<Animator>();
        bossAnimator.speed = animSpeed;

        baseBubbleType = this.lastType;
    }

    /// <summary>
    /// Checked only when this bubble is not drop-fire. Each neighbour that is neither marked
    /// bursting nor dropping is handled by type: snow neighbours thaw, and ice neighbours turn into
    /// this bubble's type, once each because of isCheckSpecialBubble.
    /// </summary>
    public void CheckAdjactSpecialBubbles()
    {
        for (int i = 0; i < adjacentObjectsNumber; i++)
        {
            BubbleBaseScript adjactObject = adjacentPlayObjects[i];
            if (adjactObject != null&&adjactObject.isMarkBurst==false&&adjactObject.isDropping==false&&baseBubbleType != PubbleColorType.PUBBLE_DROP_FIRE_TYPE)
            {
                if (adjactObject.baseBubbleType == PubbleColorType.PUBBLE_BOSS1_SNOW_TYPE)
                {
                    adjactObject.BurstBoss1SnowBubble();
                }
                else if (adjactObject.baseBubbleType == PubbleColorType.PUBBLE_DROP_ICE_TYPE)
                {
                    if (!adjactObject.isCheckSpecialBubble)
                    {
                        adjactObject.isCheckSpecialBubble = true;
                        adjactObject.UnfreezeIceBubble(this.baseBubbleType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attaches the cloud effect at the bubble's centre and switches to the boss 3 cloud type,
    /// saving the real type in lastType.
    /// </summary>
    public void Boss3Action()
    {
        GameObject effect = Resources.Load("Animal_Effects/SlideEffect/BOSS3jineng_lizi") as GameObject;
        cloudOb = GameObject.Instantiate(effect) as GameObject;
        cloudOb.transform.parent = this.transform;
        cloudOb.transform.localPosition = Vector3.zero;

        lastType = this.baseBubbleType;
        this.baseBubbleType = PubbleColorType.PUBBLE_BOSS3_CLOD_TYPE;
    }

    public void BurstBoss3Bubble()
    {
        Destroy(cloudOb);
        this.baseBubbleType = lastType;
    }

    /// <summary>
    /// Picks the colour for the ice bubble to become. It uses burstType if it lies in the
    /// yellow-to-red range, then the current shot type, then a random colour from those still on
    /// the board. The range check relies on the colour types being contiguous in the enum, from
    /// YELLOW to RED. The random fallback needs at least one remaining colour.
    /// </summary>
    public void UnfreezeIceBubble(PubbleColorType burstType)
    {
        if (burstType < PubbleColorType.PUBBLE_YELLOW_TYPE ||
            burstType > PubbleColorType.PUBBLE_RED_TYPE)
        {
            burstType = BubbleGenerate.Instance.markShootType;
        }

        if (burstType < PubbleColorType.PUBBLE_YELLOW_TYPE ||
            burstType > PubbleColorType.PUBBLE_RED_TYPE)
        {
            ArrayList remainBubble = BubbleGenerate.Instance.GetRemainColorTypes();
            int index = Random.Range(0, remainBubble.Count);
            burstType = (PubbleColorType)remainBubble[index];
        }

        GameObject effect = Resources.Load("Animal_Effects/bingposuiEffect/bingdongxiaoguo") as GameObject;
        GameObject ice = GameObject.Instantiate(effect) as GameObject;
        ice.transform.parent = myTransform.parent;
        ice.transform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, -1);

        // The switch effect is skipped because the ice-break effect has already been spawned.
        ChangeBubbleToMarkBubble(burstType, false);
    }

    /// <summary>
    /// Hides the current look by removing one SpriteRenderer and puts a fresh prefab of the given
    /// colour as a child at z -3. baseBubbleType and the neighbour links are not changed.
    /// </summary>
    public void ChangeMySelfColor(PubbleColorType color)
    {
        GameObject pubbleObject = GameObject.Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[(int)color - 1]) as GameObject;

        if (pubbleObject != null)
        {
            Destroy(GetComponentInChildren<SpriteRenderer>());
            Transform newTransform = pubbleObject.transform;
            Transform curTransform = gameObject.transform;
            newTransform.parent = curTransform;
            newTransform.position = new Vector3(curTransform.position.x, curTransform.position.y, -3);
        }
    }

    public void CollideBubble()
    { }
}
