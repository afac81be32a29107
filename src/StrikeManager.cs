/*
 * Manages the two bubbles waiting to be fired: the loaded one sits on the StrikeObject emitter and
 * the next one sits at SecondPosition. Each promotion moves the next bubble onto the emitter and
 * spawns a fresh one. Colours for new bubbles come from configurable push rules, which mix the
 * board's bottom valid type with random remaining colours by a probability, and switch
 * probabilities as counted shots reach per-phase limits. Shots are aimed from the emitter toward a
 * touch point, and props or a tutorial can replace the loaded bubble. At level end, a coroutine
 * fires the leftover bubbles upward with random colours.
 */
using UnityEngine;
using System.Collections;
using System;

public class StrikeManager : MonoBehaviour {
    /// <summary>
    /// Emitter that holds the loaded bubble; its StrikeObject script reports isShooting, which
    /// blocks new shots and prop swaps while set.
    /// </summary>
    private GameObject strikeEmitter;
    private StrikeObject strikeScript;
    private GameObject firstPosObject;
    /// <summary>
    /// Local position of FirstPosition, reapplied to the emitter on every promotion so that the
    /// emitter returns to its rest spot.
    /// </summary>
    private Vector3 firstLocalPosition;
    private GameObject secondPosObject;
    private Vector3 secondPosition;

    /// <summary>
    /// World position that shot directions start from; Vector3.zero means it has not been read yet,
    /// and it is fetched on the first shot.
    /// </summary>
    private Vector3 firstWorldPosition = Vector3.zero;

    //////////control////////////
    private GameObject firstShootPubble;
    private GameObject secondShootPubble;

    /// <summary>
    /// The last colour drawn by the push rules and the number of repeats that followed it; together
    /// they cap runs of one colour in GetCorrectType.
    /// </summary>
    private PubbleColorType lastRandomColorType;
    private int  randomSameCount;

    private int currentBarrIndex;

    /// <summary>
    /// Leftover bubbles to fire at level end; it is -1 outside that sequence, and any value of 0 or
    /// more suppresses the emitter's shoot animation.
    /// </summary>
    private int surpBubbleNum = -1;

    /// <summary>
    /// Selects the push rule: a fixed first percentage, a two-phase cycle or a four-phase cycle.
    /// </summary>
    private enum RULE_KIND_TYPE
    { 
        FIRST_RULE_KIND_TYPE,
        SECOND_RULE_KIND_TYPE,
        THIRD_RULE_KIND_TYPE
    };

    /// <summary>
    /// Phases of the rule cycles; each selects the percentage used while it lasts, and
    /// NEXT_BASE_FIVE_TYPE reuses the first percentage with its own limit.
    /// </summary>
    private enum RULE_ORDER_TYPE 
    { 
        BASE_FIVE_TYPE,
        SEC_TWO_TYPE,
        NEXT_BASE_FIVE_TYPE,
        THR_THR_TYPE
    };

    /// <summary>
    /// Shots counted toward the current phase's limit; reset to 0 at each phase change.
    /// </summary>
    private int countShootNum;
    /// <summary>
    /// Set for the level-end shots; it makes colours uniformly random and skips the colour check on
    /// the loaded bubble.
    /// </summary>
    private bool isWinShoot = false;
    private PushBubbleRuleInfo pushRuleInfo;

    /// <summary>
    /// Defaults are kept when the configuration supplies fewer values; a percent is the chance of
    /// taking the board's bottom valid type instead of a random remaining colour.
    /// </summary>
    private float firstJundgePercent = 1f;
    private float secondJundgePercent = 0.5f;
    private float thirdJundgePercent = 0.3f;

    /// <summary>
    /// Per-phase shot counts: first for BASE_FIVE_TYPE, second for SEC_TWO_TYPE, third for
    /// THR_THR_TYPE and reFirst for NEXT_BASE_FIVE_TYPE.
    /// </summary>
    private int firstJundgeLimit = 5;
    private int secondJundgeLimit = 2;
    private int thirdJundgeLimit = 3;
    private int reFirstJundgeLimit = 5;
    private RULE_ORDER_TYPE ruleType;
    /// <summary>
    /// Returned by GetPrepareBubbleNum; it is 80 until the push rule is loaded, then the configured
    /// chooseBubbleNum.
    /// </summary>
    private int prepareBubbleNum = 80;

    private RULE_KIND_TYPE pushType;

    //////////control////////////

    private static StrikeManager m_Instance = null;
    public static StrikeManager Instance
    {
        get { return m_Instance; }
        private set { m_Instance = value; }
    }

    /// <summary>
    /// Registers the singleton and caches the emitter and both position objects by name, so the
    /// other methods rely on Awake having run.
    /// </summary>
    void Awake()
    {
        m_Instance = this;
        strikeEmitter = GameObject.Find("StrikeObject");
        strikeScript = strikeEmitter.GetComponent<StrikeObject>();

        firstPosObject = GameObject.Find("FirstPosition");
         secondPosObject = GameObject.Find("SecondPosition");
   
        firstLocalPosition = firstPosObject.transform.localPosition;
        secondPosition = secondPosObject.transform.position;
    }
 
    void Start()
    {
      currentBarrIndex = UserInstanse.GetInstance().GetChooseBarrIndex();
    }

    //+++第一次出现两种颜色的泡泡+++//
    public void CreateShootBubbleAfterGenerate()
    {
        // The second bubble is created first because InitFirstBubble promotes the current second
        // bubble to the emitter and then spawns another, which leaves both slots filled.
        InitSecondBubble();
        InitFirstBubble();
    }

    public void OpenCollide()
    {
        // Enables the emitter's own collider; the bubbles placed on the emitter have theirs
        // disabled in AssignObjectToFirstShootObject.
        strikeEmitter.GetComponent<SphereCollider>().enabled = true;
    }

    /// <summary>
    /// Promotes the waiting bubble to the emitter, refills the second slot, and then checks that
    /// the promoted colour still exists on the board.
    /// </summary>
    public void InitFirstBubble()
    {
        AssignObjectToFirstShootObject(secondShootPubble);
        InitSecondBubble();
        CheckShootType();    
    }
    //////////////////////////////////
    //创建第二个泡泡:创建并添加至SecondPosition//
    //////////////////////////////////
    private void InitSecondBubble()
    {
        // A tutorial-chosen type takes priority; PUBBLE_EMPTY_TYPE means there is none, so the
        // push rules pick instead. Prefabs are indexed by type value minus one, so type 3 loads
        // pubbleKindPrefabs[2].
        PubbleColorType tmpTuitionType = GetTuitionPrepareType();
        int index = 0;
        if (tmpTuitionType == PubbleColorType.PUBBLE_EMPTY_TYPE)
        {                             
            index =  ((int)GetCorrectType()- 1);
        }
        else {
            index = (int)tmpTuitionType - 1;
        }
        GameObject tmpObject = Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[index]) as GameObject;
        AssignObjectToSecondShootObject(tmpObject);
    }

    /// <summary>
    /// Resets the emitter to its rest position, parents the bubble to it at its centre, and records
    /// it in markShootPubleObject, which HiddenFirstBubble and ShowFirstBubble act on.
    /// </summary>
    private void AssignObjectToFirstShootObject(GameObject tmpObject)
    {
        strikeEmitter.transform.localPosition = firstLocalPosition;
        firstShootPubble = tmpObject;
        firstShootPubble.transform.parent = strikeEmitter.transform;
        firstShootPubble.transform.localPosition = Vector3.zero;
        firstShootPubble.tag = "Others";       
        // The bubble's collider stays off while it is loaded; the punch gives a brief 0.2 scale
        // pulse over 0.3 s.
        firstShootPubble.GetComponent<SphereCollider>().enabled = false;

        iTween.PunchScale(firstShootPubble, new Vector3(0.2f,0.2f,0.2f), 0.3f);
        strikeScript.markShootPubleObject = firstShootPubble;
    }

    private void CheckShootType()
    {
        // Skipped during level-end shots and when no colours remain, so those cases never trigger
        // a replacement.
        if (!isWinShoot)
        {
            PubbleColorType bubbleType = GetCurrentBubbleType();
            ArrayList remainIndexs = BubbleGenerate.Instance.GetRemainColorTypes();
            if (remainIndexs.Count <= 0)
            {
                return;
            }

            // isMissing stays true when the loaded colour is absent from the board. The bubble is
            // then replaced, and this repeats until a colour matches.
            bool isMissing = true;
            foreach (PubbleColorType perType in remainIndexs)
            {
                if (perType == bubbleType)
                {
                    isMissing = false;
                    break;
                }
            }

            if (isMissing)
            {
                Destroy(firstShootPubble);
                InitFirstBubble();
            }
        }
    }

    private void AssignObjectToSecondShootObject(GameObject tmpObject)
    {
        secondShootPubble = tmpObject;
        secondShootPubble.transform.parent = secondPosObject.transform;
        secondShootPubble.transform.localPosition = Vector3.zero;
        secondShootPubble.tag = "Others";
        secondShootPubble.GetComponent<SphereCollider>().enabled = false;

        // In step mode with one step or fewer left, the next bubble is hidden; ExChangeTwoPubbles
        // uses the same condition to block swapping, and ShowFirstBubble reveals the bubble again.
        if (PlayModelLogic.Instance.IsStepType() && PlayModelLogic.Instance.GetSurpStep() <= 1)
        {
            secondShootPubble.SetActive(false);
        }
    }

    public  void HiddenFirstBubble()
    {        
        // Acts on markShootPubleObject, the bubble most recently assigned to the emitter.
        strikeScript.markShootPubleObject.SetActive(false);
    }

    public void ShowFirstBubble()
    {
        strikeScript.markShootPubleObject.SetActive(true);
        secondShootPubble.SetActive(true);
    }

    //第四步:发射泡泡///////
    internal void ShootPubble(Vector3 touchPos)
    {
        // Only one shot at a time: a call made while a bubble is in flight is ignored.
        if (strikeScript.isShooting)
        {
            return;
        }
        //默认
        if (firstWorldPosition == Vector3.zero)
        {
            firstWorldPosition = GameObject.Find("StrikeObject").transform.position;
        }
        // Direction from the emitter to the touch point; z is zeroed after normalising, so a touch
        // at a different depth gives a vector shorter than 1.
        Vector3 tmpNormal = (touchPos - firstWorldPosition).normalized;
        tmpNormal = new Vector3(tmpNormal.x, tmpNormal.y, 0);
          strikeScript.ShootBubble(tmpNormal);
          // The shoot animation is skipped during the level-end sequence, where surpBubbleNum is 0
          // or more.
          if (surpBubbleNum < 0)
          {
              EmitterController.Instance.PlayShootAnimation();
          }

        // Counts this shot toward the current rule phase.
        CheckShootBubble();
    }

    public void ExChangeTwoPubbles()
    {
        // Swapping is refused in step mode when one step or fewer remains, which matches the
        // hidden second bubble.
        if (!PlayModelLogic.Instance.IsStepType() || PlayModelLogic.Instance.GetSurpStep() > 1)
        {
            TransformPreparePubble();
        }
    }

    private void TransformPreparePubble()
    {
        firstShootPubble.transform.position = secondPosition;
        secondShootPubble.transform.localPosition = firstLocalPosition;
        // tmpPubble keeps the old first bubble, because AssignObjectToFirstShootObject overwrites
        // firstShootPubble before that bubble can be moved to the second slot.
        GameObject tmpPubble = firstShootPubble;
        AssignObjectToFirstShootObject(secondShootPubble);
        AssignObjectToSecondShootObject(tmpPubble);
    }

    public void ExecuteEmissionPropPubble(PubbleColorType colorType)
    {
        if (strikeScript.isShooting)
        {
            return;
        }
        GameObject tmpObject = null;
        // Fire and cross props have their own prefabs, indexed by type value minus one; every
        // other prop uses the prefab at index 22.
        if (colorType == PubbleColorType.PUBBLE_FIRE_TYPE || colorType == PubbleColorType.PUBBLE_CROSS_TYPE)
        {
            tmpObject = Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[(int)colorType - 1]) as GameObject;
        }
        else
        {
            tmpObject = Instantiate(BubbleGenerate.Instance.pubbleKindPrefabs[22]) as GameObject;
        }
        if (tmpObject != null)
        {
            // The loaded bubble is discarded, not returned to the second slot.
            Destroy(firstShootPubble);
            AssignObjectToFirstShootObject(tmpObject);

            // The crush prop gets an effect child, hides its own sprite, and is fired at once
            // straight up, one unit above FirstPosition.
            if (colorType == PubbleColorType.PUBBLE_CRUSH_PROP_TYPE)
            {
                GameObject tmpPrefab = Resources.Load("Animal_Effects/ChongjiboEffect/CJ_guangqiuPerfab") as GameObject;
                GameObject lightObject = Instantiate(tmpPrefab) as GameObject;
                lightObject.transform.parent = firstShootPubble.transform;
                lightObject.transform.localPosition = Vector3.zero;
                firstShootPubble.GetComponentInChildren<SpriteRenderer>().enabled = false;

                Vector3 touchPos = new Vector3(firstPosObject.transform.position.x, firstPosObject.transform.position.y + 1, firstPosObject.transform.position.z);
                ShootPubble(touchPos);
            }
        }
    }

    /// <summary>
    /// Discards both waiting bubbles and builds a fresh pair, so the tutorial's prepared types
    /// apply through InitSecondBubble.
    /// </summary>
    public void PrepareTuitionInfo()
    {
        Destroy(firstShootPubble);
        Destroy(secondShootPubble);
        CreateShootBubbleAfterGenerate();
    }

    private PubbleColorType GetTuitionPrepareType()
    {
       return TuitionManager.Instance.GetTuitionPrepareBubble();
    }

    /// <summary>
    /// Starts the level-end sequence that fires number leftover bubbles; with 0, nothing is fired,
    /// but the shoot animation stays suppressed.
    /// </summary>
    public void ShowCountWinScore(int number)
    {        
        surpBubbleNum = number;       
        StartCoroutine(OrderShootSurpBubble());
    }

    private IEnumerator OrderShootSurpBubble()
    {
        // Only y and z are taken from this point: each shot uses a random world x between -2 and
        // 2, at two units above FirstPosition.
        Vector3 touchPos = new Vector3(firstPosObject.transform.position.x, firstPosObject.transform.position.y + 2, firstPosObject.transform.position.z);

        while (surpBubbleNum > 0)
        {
            // Waits one frame at a time until the previous bubble has finished, then fires the
            // next bubble and decrements the count.
            if (!strikeScript.isShooting)
            {
                float randomX = UnityEngine.Random.Range(-2f, 2f);
                Vector3 newPos = new Vector3(randomX, touchPos.y, touchPos.z);
                surpBubbleNum--;
                PlayModelLogic.Instance.ShowExtraTimeOrStep();
                strikeScript.isBurstSelf = true;

                isWinShoot = true;
                ShootPubble(newPos);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Type of the loaded bubble, or PUBBLE_BOSS1_SNOW_TYPE when no bubble is loaded.
    /// </summary>
    public PubbleColorType GetCurrentBubbleType()
    {
        if (firstShootPubble != null)
        {
            return firstShootPubble.GetComponent<BubbleBaseScript>().baseBubbleType;
        }

        return PubbleColorType.PUBBLE_BOSS1_SNOW_TYPE;
    }

    private void GetPushRuleInfo()
    {
        // Loads the configuration once; later calls keep the stored values.
        if (pushRuleInfo == null)
        {            
            pushRuleInfo = Configuration.Instance.GetCorrectPushRuleInfo();
            prepareBubbleNum = pushRuleInfo.chooseBubbleNum;
            // Only supplied entries override the defaults; for example, two percents replace the
            // first and second values and keep thirdJundgePercent at 0.3.
            int tmpLength = pushRuleInfo.eachPercents.Length;
            if (tmpLength > 0)
            {               
                firstJundgePercent = pushRuleInfo.eachPercents[0];
            }
            if (tmpLength > 1)
            {                
                secondJundgePercent = pushRuleInfo.eachPercents[1];
            }
            if (tmpLength > 2)
            {                
                thirdJundgePercent = pushRuleInfo.eachPercents[2];
            }

            // The configured integer maps by position: 0 is the first rule kind, 1 the second and
            // 2 the third.
            pushType = (RULE_KIND_TYPE)pushRuleInfo.ruleType;

            // The fourth count sets reFirstJundgeLimit, which the NEXT_BASE_FIVE_TYPE phase uses.
            int nLength = pushRuleInfo.eachBubbleNums.Length;
            if (nLength > 0)
            {               
                firstJundgeLimit = pushRuleInfo.eachBubbleNums[0];
            }
            if (nLength > 1)
            {                
                secondJundgeLimit = pushRuleInfo.eachBubbleNums[1];
            }
            if (nLength > 2)
            {
                thirdJundgeLimit = pushRuleInfo.eachBubbleNums[2];
            }
            if (nLength > 3)
            {
                reFirstJundgeLimit = pushRuleInfo.eachBubbleNums[3];
            }
        }
    }

    private PubbleColorType BaseGetBubbleType()
    {
        return BubbleGenerate.Instance.GetBottomValidType();
    }

    private PubbleColorType FirstGetBubbleType()
    {
        return GetPercentBubble(firstJundgePercent);
    }

    private PubbleColorType SecondGetBubbleType()
    {
        return GetPercentBubble(secondJundgePercent);
    }

    private PubbleColorType ThirdGetBubbleType()
    {
        return GetPercentBubble(thirdJundgePercent);
    }

    /// <summary>
    /// Draws a float from 0 to 1 and takes the board's bottom valid type when the draw falls below
    /// percent; with percent 1 that is nearly every draw, and with 0.3 about three in ten.
    /// </summary>
    private PubbleColorType GetPercentBubble(float percent)
    {
        float probility = UnityEngine.Random.Range(0f, 1f);
        if (probility < percent)
        {
            return BaseGetBubbleType();
        }
        return GetRandomBubbleType();
    }
    
    /// <summary>
    /// Picks uniformly from the colours remaining on the board, redrawing while the pick equals
    /// exitColor; a single remaining colour is returned even if it is excluded, and an empty list
    /// gives a value from 1 to 7.
    /// </summary>
    private PubbleColorType GetRandomBubbleType(PubbleColorType exitColor = PubbleColorType.PUBBLE_EMPTY_TYPE)
    {
        ArrayList tmpList = BubbleGenerate.Instance.GetRemainColorTypes();
        if (tmpList.Count == 1)
        {
            return (PubbleColorType)tmpList[0];
        }
        else if(tmpList.Count > 0)
        {
            while (true)
            {
                int index = UnityEngine.Random.Range(0, tmpList.Count);
                PubbleColorType newColorType = (PubbleColorType)tmpList[index];
                if (newColorType != exitColor)
                {
                    return newColorType;
                }
            }  
        }
        else
        {
            int randomType = UnityEngine.Random.Range(1, 8);
            return (PubbleColorType)randomType;
        }   
        
    }

    private PubbleColorType GetCorrectType()
    {
        // Level-end bubbles ignore the rules: Range(0, 7) yields 0 to 6, so the type value is 1 to
        // 7.
        if (isWinShoot)
        {            
            int randomType = UnityEngine.Random.Range(0, 7);
            return (PubbleColorType)(randomType + 1);
        }
        else
        {
            if (pushRuleInfo == null)
            {
                GetPushRuleInfo();
            }
            switch (pushType)
            {
                // The first rule kind returns at once, bypassing both the phase cycle and the
                // repeat limit below.
                case RULE_KIND_TYPE.FIRST_RULE_KIND_TYPE:
                   return  FirstGetBubbleType();
                case RULE_KIND_TYPE.SECOND_RULE_KIND_TYPE:                    
                    ControlSecondKindType();                   
                    break;
                case RULE_KIND_TYPE.THIRD_RULE_KIND_TYPE:                   
                     ControlThrKindType();                 
                    break;
                default:
                    break;
            }
            
            // The second and third kinds draw by the current phase, after the switch above has
            // advanced it.
            PubbleColorType tmpColor = GetKindBubbleType();            
            if (tmpColor == PubbleColorType.PUBBLE_EMPTY_TYPE)
            {
                tmpColor = GetRandomBubbleType(PubbleColorType.PUBBLE_EMPTY_TYPE);
            }
            // Caps runs of one colour: the first draw of a colour sets the count to 0, the next
            // two raise it to 2, and a fourth draw is redrawn with that colour excluded. A redraw
            // leaves the record unchanged, so the colour stays excluded until another colour is
            // drawn directly.
            if (lastRandomColorType == tmpColor)
            {
                if (randomSameCount < 2)
                {
                    randomSameCount++;                  
                }
                else
                {                
                    tmpColor = GetRandomBubbleType(tmpColor);                  
                }
            }
            else
            {
                lastRandomColorType = tmpColor;               
                randomSameCount = 0;
            }
            return tmpColor;
        }
    }

    /// <summary>
    /// Alternates between BASE_FIVE_TYPE and SEC_TWO_TYPE, changing phase when the counted shots
    /// equal the current limit; with the defaults, that is 5 shots at the first percent, then 2 at
    /// the second.
    /// </summary>
    private void ControlSecondKindType()
    {
        if (ruleType == RULE_ORDER_TYPE.BASE_FIVE_TYPE && countShootNum == firstJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.SEC_TWO_TYPE;
            countShootNum = 0;
        }
        else if (ruleType == RULE_ORDER_TYPE.SEC_TWO_TYPE && countShootNum == secondJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.BASE_FIVE_TYPE;
            countShootNum = 0;
        }
    }

    /// <summary>
    /// Cycles through four phases in order: BASE_FIVE_TYPE for firstJundgeLimit shots, SEC_TWO_TYPE
    /// for secondJundgeLimit, NEXT_BASE_FIVE_TYPE for reFirstJundgeLimit and THR_THR_TYPE for
    /// thirdJundgeLimit, then starts again; the defaults give 5, 2, 5 and 3.
    /// </summary>
    private void ControlThrKindType()
    {
        if (ruleType == RULE_ORDER_TYPE.BASE_FIVE_TYPE && countShootNum == firstJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.SEC_TWO_TYPE;
            countShootNum = 0;
        }
        
        else if (ruleType == RULE_ORDER_TYPE.SEC_TWO_TYPE && countShootNum == secondJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.NEXT_BASE_FIVE_TYPE;
            countShootNum = 0;
        }
        else if(ruleType == RULE_ORDER_TYPE.NEXT_BASE_FIVE_TYPE && countShootNum == reFirstJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.THR_THR_TYPE;
            countShootNum = 0;
        }
        else if(ruleType == RULE_ORDER_TYPE.THR_THR_TYPE && countShootNum == thirdJundgeLimit)
        {
            ruleType = RULE_ORDER_TYPE.BASE_FIVE_TYPE;
            countShootNum = 0;
        }       
    }

    /// <summary>
    /// Maps the current phase to its percentage; PUBBLE_EMPTY_TYPE is returned only for an unlisted
    /// phase.
    /// </summary>
    private PubbleColorType GetKindBubbleType()
    {
        PubbleColorType tmpType = PubbleColorType.PUBBLE_EMPTY_TYPE;
        switch (ruleType)
        { 
            case RULE_ORDER_TYPE.BASE_FIVE_TYPE:
                tmpType = FirstGetBubbleType();
                break;
            case RULE_ORDER_TYPE.SEC_TWO_TYPE:
                tmpType = SecondGetBubbleType();
                break;
            case RULE_ORDER_TYPE.NEXT_BASE_FIVE_TYPE:
                tmpType = FirstGetBubbleType();
                break;
            case RULE_ORDER_TYPE.THR_THR_TYPE:
                tmpType = ThirdGetBubbleType();
                break;
            default:
                break;
        }
        return tmpType;
    }

    private void CheckShootBubble()
    {
        PubbleColorType tmpType = GetCurrentBubbleType();
        // Only types at or below PUBBLE_RED_TYPE in enum order are counted; types with higher
        // values do not advance the phase.
        if (tmpType <= PubbleColorType.PUBBLE_RED_TYPE)
        {
            countShootNum++;
        }
    }

    /// <summary>
    /// Returns 80 until GetPushRuleInfo has loaded the configuration.
    /// </summary>
    public int GetPrepareBubbleNum()
    {
        return prepareBubbleNum;
    }
}
