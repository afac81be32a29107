/*
 * Builds a hexagonal grid of bubbles and keeps every live BubbleBaseScript in allBubbleScriptsArr,
 * acting as a singleton reached through Instance. On Start it reads the row data from UserInstanse
 * and places rows from y = 0 upward, alternating a half-bubble shift. It then reverses the list so
 * top-row bubbles come first and bottom bubbles last. After each shot, CheckAllBubbleFallOrBurst
 * may burst the marked bubbles in a sorted, timed order, then drops every bubble no longer traced
 * to the top row that a raycast finds. The same list drives the combo counter, the choice of the
 * next shooter colour from its tail, and boss rows inserted at its front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BubbleGenerate : MonoBehaviour
{
    /// <summary>
    /// Horizontal spacing between bubble centres; the 0.365 used throughout the class is exactly
    /// half of it.
    /// </summary>
    public const float bubble_width = 0.73f;
    [HideInInspector]
    public const int limitBurstCount = 3;
	/// <summary>
	/// Combo thresholds checked by PlayAwardEffect: an effect plays when markBurstTimes is exactly
	/// 2, exactly 4, or 6 and above.
	/// </summary>
	private const int coolLimitNum = 2;
	private const int greatLimitNum = 4;
	private const int prefectLimitNum = 6;
	
    /// <summary>
    /// Assigned in Awake, so Instance is null for any caller that runs before this component wakes.
    /// </summary>
    private static BubbleGenerate m_Instance;
    public static BubbleGenerate Instance
    {
        get
        {
            return m_Instance;
        }
    }
    /// <summary>
    /// Set through CheckCollidedBubble; a thunder value here forces a burst in
    /// CheckAllBubbleFallOrBurst.
    /// </summary>
    public PubbleColorType markCollidedPubbleType;
    /// <summary>
    /// Filled by GetVaildTopArr in raycast hit order rather than by column, and used as the seeds
    /// of the connection trace.
    /// </summary>
    public BubbleBaseScript[] markTopRowPubble;
    [HideInInspector]
    public float markMoveUnit;
    [HideInInspector]
    public static int rowPubbleNum = 10;
    public GameObject[] pubbleKindPrefabs;
    /// <summary>
    /// After generation the top row is first and the bottom row last; shot and neighbour bubbles
    /// are appended, and boss rows are inserted at index 0. Methods that want the lowest or newest
    /// bubbles therefore read from the end.
    /// </summary>
    public ArrayList allBubbleScriptsArr;
    [HideInInspector]
    public Vector3[] markTopPubblePostion;
    /// <summary>
    /// Raised by AddBurstCount and cleared by ResetAllObjects after every shot check.
    /// </summary>
    public int markBurstAccount;
    [HideInInspector]
    public PubbleColorType markShootType;
    public Texture2D[] cryTextures;

    public float  LeftMargionX;
    public float RightMargionX;

    /// <summary>
    /// Rows generated so far; row 0 is the bottom row, and the row whose count reaches
    /// allBubbleRowNum is the top.
    /// </summary>
    private int markGenerateRowNum;
    public int allBubbleRowNum;
    /// <summary>
    /// Placement cursor: X restarts at each row's left edge and steps by bubble_width, while Y only
    /// grows.
    /// </summary>
    private float markCurrentPointX;
    private float markCurrentPointY;
    private float leftStartMargin;

    /// <summary>
    /// True when the most recently built row used the +0.365 shift; CreateBossOneRow flips it so
    /// each added row alternates with the one below.
    /// </summary>
    private bool isLimitLeft;

    [HideInInspector]
    public Vector3 targetPosition = Vector3.zero;
    private Vector3 burstOriginPos = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;

    public GameObject markTopPanel;
    public LayerMask bubbleLayer;

    /// <summary>
    /// Set by GetScreenColorBubbleArr when marking; BurstMarkedPubbleObject then uses the lock-line
    /// sort and effect, and OrderShowLockLineEffect clears it.
    /// </summary>
    private bool isPlayLockLine = false;
    private Vector3 shootPosition = Vector3.zero;
	
	/// <summary>
	/// Zero means the limit has not been fetched yet; GetRemainColorTypes can shrink it to the list
	/// size, and it stays shrunk until it reaches zero again.
	/// </summary>
	private int prepareBubbleNum = 0;
    private LayerMask bubbleLayerMask;

    /// <summary>
    /// Colour returned last by GetBottomValidType; its first two passes skip bubbles of this
    /// colour.
    /// </summary>
    private PubbleColorType lastBubbleType;

    /// <summary>
    /// Combo counter: incremented once per burst through DisCountTimes, and zeroed when a shot
    /// check does not burst.
    /// </summary>
    private int markBurstTimes;
    /// <summary>
    /// GameObject.Find returns null when no object matches, so both named objects must exist in the
    /// scene or the .transform access throws.
    /// </summary>
    private void Awake()
    {
        SoundManager.Instance.SwitchGroundMusic(false);
        m_Instance = this;
        targetPos = GameObject.Find("DragScorePosition").transform.position;
        shootPosition = GameObject.Find("PlayLayer/LogicParent/OtherContainer/PositionParent/FirstPosition").transform.position;

        // Layer mask used by GetBottomValidType's rays; GetVaildTopArr uses the inspector-set
        // bubbleLayer instead.
        bubbleLayerMask = 1 << LayerMask.NameToLayer("PlayObject");

    }
    void Start()
    {
        // PrepareAllInfo must precede generation, because it creates the list and arrays, reads
        // the row count and sets the left margin.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        PrepareAllInfo();
        GenerateAllBubble();
        StartCoroutine(GenerateAllBubble());
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.BARR_ENTER_TYPE);
    }

    private void PrepareAllInfo()
    {
        markCurrentPointY = 0;
        markGenerateRowNum = 0;
        allBubbleScriptsArr = new ArrayList();
        markTopPubblePostion = new Vector3[rowPubbleNum];
        // Example: 1.7320508 * 0.73 / 2 ≈ 0.6322 units between row centres.
        markMoveUnit = Mathf.Sqrt(3) * bubble_width / 2f;

        markTopRowPubble = new BubbleBaseScript[rowPubbleNum];
        // Starts as the number of data rows and grows by one for each boss or limit row added
        // later.
        allBubbleRowNum = UserInstanse.GetInstance().PubbleAllRowInfo.Count;
        if (rowPubbleNum % 2 == 0)
        {
            // Rows alternate a half-bubble offset of 0.365, which is half of bubble_width. With
            // 10 per row, an even count, this gives -(10.5)/2*0.73 + 0.365 = -3.4675 as the first
            // centre, so the widest row spans about ±3.84.
            leftStartMargin = -(rowPubbleNum + 0.5f) / 2f * bubble_width + 0.365f;
        }
        else
        {
            // With an odd count there is no extra shift, e.g. 9 per row gives -(9.5)/2*0.73 =
            // -3.4675.
            leftStartMargin = -(rowPubbleNum + 0.5f) / 2f * bubble_width;
        }
    }

    IEnumerator GenerateAllBubble()
    {
        // Row i is built at y = i * markMoveUnit, so the last data row ends up on top.
        for (int i = 0; i < allBubbleRowNum; i++)
        {
            CreateInPageOnwRow(UserInstanse.GetInstance().PubbleAllRowInfo[i]);
        }

        // After the reversal, top-row bubbles lead the list and bottom-row bubbles close it.
        allBubbleScriptsArr.Reverse();
        // Must follow the row loop, because it reads markCurrentPointY, which now sits one row
        // above the top row.
        SetTopPanelPosition();
        yield return null;

        StartCoroutine(SlidePlayPanel.Instance.SlidePanelShowAllPubble());
    }
    private void CreateInPageOnwRow(PubbleRowInfo rowInfo)
    {
        // Parity is counted from the top, so the top row always starts unshifted at
        // leftStartMargin. With 5 rows: row 0 gives 5, odd, unshifted; row 1 gives 4, shifted; row
        // 4 gives 1, unshifted.
        if ((allBubbleRowNum - markGenerateRowNum) % 2 == 1)
        {
            markCurrentPointX = leftStartMargin;
            isLimitLeft = false;
        }
        else
        {
            markCurrentPointX = leftStartMargin + 0.365f;
            isLimitLeft = true;
        }
        GenerateOneRowBublle(rowInfo);
    }

    /// <summary>
    /// Continues from the current markCurrentPointY, so the new row sits one markMoveUnit above the
    /// existing top. After initial generation isLimitLeft is false, so the first added row is
    /// shifted.
    /// </summary>
    private void CreateBossOneRow(PubbleRowInfo rowInfo)
    {
        if (isLimitLeft)
        {
            markCurrentPointX = leftStartMargin;
            isLimitLeft = false;
        }
        else
        {
            markCurrentPointX = leftStartMargin + 0.365f;
            isLimitLeft = true;
        }
        GenerateOneRowBublle(rowInfo, true);
    }

    /// <summary>
    /// Reads one entry per slot; empty slots and colour values without a prefab create nothing but
    /// still advance X by bubble_width, which keeps columns aligned.
    /// </summary>
    private void GenerateOneRowBublle(PubbleRowInfo rowInfo, bool isInsert = false)
    {
        for (int i = 0; i < rowPubbleNum; i++)
        {
            PubbleInfo pubbleInfo = rowInfo.PubbleRowDic[i];
            if (pubbleInfo.ColorType != PubbleColorType.PUBBLE_NULL_TYPE)
            {

                // Enum values map to prefabs offset by one, so colour value 1 uses prefab 0.
                int index = (int)(pubbleInfo.ColorType) - 1;
                if (index < pubbleKindPrefabs.Length)
                {

                    Vector3 pointPosition = new Vector3(markCurrentPointX, markCurrentPointY, 0);

                    GameObject pubbleObject = GameObject.Instantiate(pubbleKindPrefabs[index]) as GameObject;
                    pubbleObject.transform.parent = this.transform;
                    pubbleObject.transform.localPosition = pointPosition;
                    BubbleBaseScript pubbleScript = pubbleObject.GetComponent<BubbleBaseScript>();
				
                    pubbleScript.CalculateAdjacentObjects();
                    if (isInsert)
                    {
                        // Added rows go to the front of the list, which keeps the top-first
                        // ordering.
                        allBubbleScriptsArr.Insert(0, pubbleScript);
                    }
                    else
                    {
                        allBubbleScriptsArr.Add(pubbleScript);
                    }
                    // Only bubbles of the first generated row, the bottom one at y = 0, are
                    // registered; rows added later never have markGenerateRowNum 0.
                    if (markGenerateRowNum == 0)
                    {
                        ManageBottomBubble.Instance.AssignBottomScript(pubbleScript);
                    }
                    //染色弹珠
                    if (pubbleInfo.ColorType == PubbleColorType.PUBBLE_DROP_DYE_TYPE)
                    {
                        // The dye index is clamped to 1..7 and then used minus one into
                        // DyeColorNames: 0 becomes 1 and uses entry 0, while 9 becomes 7 and uses
                        // entry 6.
                        int _dyeColorIndex = pubbleInfo.dyeColorIndex;
                        if (_dyeColorIndex == 0)
                        {
                            _dyeColorIndex = 1;
                        }
                        if (_dyeColorIndex > 7) {
                            _dyeColorIndex = 7;
                        }
                        pubbleScript.dyeColorIndex = _dyeColorIndex;
                        Texture2D spriteTexture = Resources.Load("DyeColorImage/" + ConstantValue.DyeColorNames[_dyeColorIndex - 1]) as Texture2D;
                        // The sprite covers the whole texture with its pivot at the centre.
                        Sprite tempDyeSprite = Sprite.Create(spriteTexture, new Rect(0, 0, spriteTexture.width, spriteTexture.height), new Vector2(0.5f, 0.5f));
                        pubbleObject.GetComponentInChildren<SpriteRenderer>().sprite = tempDyeSprite;
                    }
                }

            }
            // Added rows satisfy this too, because their callers increment allBubbleRowNum before
            // building, so markTopPubblePostion follows the newest top row.
            if (allBubbleRowNum == (markGenerateRowNum + 1))
            {
                markTopPubblePostion[i] = new Vector3(markCurrentPointX, markCurrentPointY, 0);
            }
            markCurrentPointX = markCurrentPointX + bubble_width;
        }

        // Advancing Y after each row is what stacks the next row above this one.
        markCurrentPointY = markCurrentPointY + markMoveUnit;
        markGenerateRowNum++;
    }

    /// <summary>
    /// Places a bubble beside originalPos in one of six hexagonal directions: 0 right, 1 upper
    /// right, 2 upper left, 3 left, 4 lower left, 5 lower right. Any other index leaves x and y at
    /// 0. The result is applied as localPosition, so originalPos is read as local coordinates, and
    /// the script is appended to the end of the list.
    /// </summary>
    public void CreateOneBubble(PubbleColorType colorType, Vector3 originalPos, int index)
    {
        float posX = 0;
        float posY = 0;
        if (index == 0)
        {
            posX = originalPos.x + bubble_width;
            posY = originalPos.y;
        }
        else if (index == 1)
        {
            posX = originalPos.x + 0.365f;
            posY = originalPos.y + this.markMoveUnit;
        }
        else if (index == 2)
        {
            posX = originalPos.x - 0.365f;
            posY = originalPos.y + this.markMoveUnit;
        }
        else if (index == 3)
        {
            posX = originalPos.x - bubble_width;
            posY = originalPos.y;
        }
        else if (index == 4)
        {
            posX = originalPos.x - 0.365f;
            posY = originalPos.y - this.markMoveUnit;
        }
        else if (index == 5)
        {
            posX = originalPos.x + 0.365f;
            posY = originalPos.y - markMoveUnit;
        }

        Vector3 pointPosition = new Vector3(posX, posY, originalPos.z);

        // Uses the same value-minus-one prefab mapping as row generation, but with no bounds
        // check.
        GameObject pubbleObject = GameObject.Instantiate(pubbleKindPrefabs[(int)colorType - 1]) as GameObject;
        pubbleObject.transform.parent = this.transform;
        pubbleObject.transform.localPosition = pointPosition;

        BubbleBaseScript pubbleScript = pubbleObject.GetComponent<BubbleBaseScript>();

        pubbleScript.CalculateAdjacentObjects();
        allBubbleScriptsArr.Add(pubbleScript);
    }

    public void GenreateLimitBubble(Dictionary<int, PubbleRowInfo> infos)
    {
        // The rows go on top, as boss rows do; the top panel then rises above them and turns its
        // collision back on.
        SetTopPanelCollideDisabble();
        // Rows are read by keys 0 to Count-1, and each one raises allBubbleRowNum before it is
        // built.
        for (int i = 0; i < infos.Count; i++)
        {
            allBubbleRowNum++;
            CreateBossOneRow(infos[i]);
        }
    }

    public void Boss2GenerateOneRowBubble(PubbleRowInfo info)
    {
        // A null row is ignored entirely, so neither the collider nor the panel slide is affected.
        if(info != null)
        {
            allBubbleRowNum++;
            SetTopPanelCollideDisabble();
            CreateBossOneRow(info);

            SlidePlayPanel.Instance.SlideBoss2SlideType();
        }
    }
    //开启最高碰撞检测
    private void SetTopPanelPosition()
    {

        // markCurrentPointY - markMoveUnit is the top row's Y. With 5 rows that gives 5*0.6322 -
        // 0.6322 = 2.529, so the panel sits at 2.894, half a bubble above the top row.
        Transform topPanelTransform = markTopPanel.transform;
        float originPositY = markCurrentPointY - markMoveUnit + 0.365f;

        topPanelTransform.localPosition = new Vector3(topPanelTransform.position.x, originPositY, topPanelTransform.localPosition.z);
        markTopPanel.SetActive(true);
        //设置playlayer坐标

        Transform playLayerTrans = this.transform;
        // The play layer is then moved to the height supplied by CollideParam, moving every bubble
        // with it.
        playLayerTrans.position = new Vector3(playLayerTrans.position.x,
            CollideParam.Instance.originHeight, playLayerTrans.position.z);
    }

    public void SetTopPanelCollideDisabble()
    {
        markTopPanel.GetComponentInChildren<BoxCollider>().enabled = false;
    }
    public void SetTopPanelCollideActive()
    {
        markTopPanel.GetComponentInChildren<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Shifts the panel by upMove in local space and leaves X and Z unchanged.
    /// </summary>
    public void SetTopPanelPositon(float upMove)
    {
        Vector3 orignPos = markTopPanel.transform.localPosition;
        float toY = orignPos.y + upMove;
        markTopPanel.transform.localPosition = new Vector3(orignPos.x, toY, orignPos.z);
    }

    /// <summary>
    /// Order matters: every bubble is reset, the top row is found, the connection is traced from
    /// each found bubble, and only then are bubbles that are neither connected nor bursting
    /// dropped. Each removal is followed by i-- so the element that shifts into slot i is not
    /// skipped.
    /// </summary>
    public void CheckAllNeedDropBubble()
    {

        for (int i = 0; i < allBubbleScriptsArr.Count; i++)
        {
            BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);
            scriptBase.ResetBubbleState();
        }

        GetVaildTopArr();

        for (int i = 0; i < rowPubbleNum; i++)
        {
            if (markTopRowPubble[i])
            {
                markTopRowPubble[i].TracePubbleIsConnection();
            }
        }

        for (int i = 0; i < allBubbleScriptsArr.Count; i++)
        {
            BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);
            if (scriptBase != null
                && !scriptBase.GetConnectedState()
                && !scriptBase.GetBurstState())
            {
                allBubbleScriptsArr.Remove(scriptBase);
                scriptBase.DropBubble();
                i--;
            }
        }
    }

    /// <summary>
    /// The ray starts at x = -3.84 and runs 7.68 units right, spanning the widest row of ±3.84. It
    /// is cast at the panel's Y minus 0.365, which is the top row's centre height. Hits are stored
    /// by hit order j, not by column, and hits beyond the array length are dropped.
    /// </summary>
    private void GetVaildTopArr()
    {
        for (int i = 0; i < markTopRowPubble.Length; i++)
        {
            markTopRowPubble[i] = null;
        }

        Vector3 origin = markTopPanel.transform.position;

        Vector3 raycastOrigin = new Vector3(-3.84f, origin.y - 0.365f, origin.z);

        Vector3 raycastDir = new Vector3(1, 0, 0);
        float distanceCon = 7.68f;
        RaycastHit[] hitobjects = Physics.RaycastAll(raycastOrigin, raycastDir, distanceCon, bubbleLayer);

        for (int j = 0; j < hitobjects.Length; j++)
        {
            GameObject hitObject = hitobjects[j].collider.gameObject;
            if (hitObject.tag == "Play Object")
            {
                BubbleBaseScript pubble = hitObject.GetComponent<BubbleBaseScript>();
                if (markTopRowPubble.Length > j)
                {
                    markTopRowPubble[j] = pubble;
                }
            }
        }
        bool alreadyExitBubble = false;
        foreach (BubbleBaseScript script in markTopRowPubble)
        {
            if (script != null)
            {
                alreadyExitBubble = true;
                break;
            }
        }
        // When the top-row height holds no bubble, the ray is cast once more, 0.365 higher, at the
        // panel's own Y.
        if (!alreadyExitBubble)
        {
            raycastOrigin = new Vector3(raycastOrigin.x, raycastOrigin.y + 0.365f, raycastOrigin.z);
            hitobjects = Physics.RaycastAll(raycastOrigin, raycastDir, distanceCon, bubbleLayer);
            for (int j = 0; j < hitobjects.Length; j++)
            {
                GameObject hitObject = hitobjects[j].collider.gameObject;
                if (hitObject.tag == "Play Object")
                {
                    BubbleBaseScript pubble = hitObject.GetComponent<BubbleBaseScript>();
                    if (markTopRowPubble.Length > j)
                    {
                        markTopRowPubble[j] = pubble;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The i--, i++ pair keeps i at 0, so each pass drops and removes the current first element
    /// until the list is empty.
    /// </summary>
    public void DropAllBubble()
    {
        for (int i = 0; i < allBubbleScriptsArr.Count; i--, i++)
        {
            BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);
            scriptBase.DropBubble();
            allBubbleScriptsArr.Remove(scriptBase);
        }
    }

    /// <summary>
    /// Collects bubbles of colorType whose world Y is below 6.0. When marking, it also flags them
    /// and sets markBurstAccount to 10 with isPlayLockLine on, so the next
    /// CheckAllBubbleFallOrBurst bursts them with the lock-line effect.
    /// </summary>
    public ArrayList GetScreenColorBubbleArr(PubbleColorType colorType, bool isMarkBurst = false)
    {
        ArrayList colorArr = new ArrayList();
        foreach (BubbleBaseScript script in allBubbleScriptsArr)
        {
            if (script.baseBubbleType == colorType)
            {
                Vector3 scriptPos = script.transform.position;

                if (scriptPos.y < 6.0f)
                {
                    if (isMarkBurst)
                    {
                        script.isMarkBurst = true;
                    }
                    colorArr.Add(script);
                }
            }
        }
        if (isMarkBurst)
        {
            markBurstAccount = limitBurstCount + 7;
            isPlayLockLine = true;
        }
        return colorArr;
    }

    /// <summary>
    /// Collects the bubbles in burst state and sorts them: by lock line when isPlayLockLine is set,
    /// otherwise by distance from the last list entry, nearest first. It then removes them from the
    /// list, counts a combo and starts the timed effects. An empty list returns before the combo is
    /// counted.
    /// </summary>
    private void BurstMarkedPubbleObject()
    {
        if (allBubbleScriptsArr.Count == 0)
        {
            return;
        }

        ArrayList burstArrTemp = new ArrayList();
        for (int i = 0; i < allBubbleScriptsArr.Count; i++)
        {
            BubbleBaseScript tempScript = allBubbleScriptsArr[i] as BubbleBaseScript;
            if (tempScript.GetBurstState())
            {
                burstArrTemp.Add(tempScript);
            }
        }

        // AddToArrScript appends the shot bubble, so the last entry at this point is where a
        // normal burst spreads out from.
        BubbleBaseScript chooseScript = allBubbleScriptsArr[allBubbleScriptsArr.Count - 1] as BubbleBaseScript;
        Vector3 originPos = chooseScript.transform.position;
		
        if (isPlayLockLine)
        {
            SortLockLineCompare sorter = new SortLockLineCompare();
            burstArrTemp.Sort(sorter);

        }
        else         //由小到大
        {
            SortDisCompare sorter = new SortDisCompare(originPos);
            burstArrTemp.Sort(sorter);
        }

       
        //开始爆炸
        for (int i = 0; i < allBubbleScriptsArr.Count; i++)
        {
            BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);

            if (scriptBase != null && scriptBase.GetBurstState())
            {
                scriptBase.SwitchCrySprite();
                scriptBase.BurstCollideEvent();
                allBubbleScriptsArr.Remove(scriptBase);
                i--;
            }
        }

        BossController.Instance.ShowBossHeartEffect();

        DisCountTimes();

        if(isPlayLockLine)
        {
            StartCoroutine(OrderShowLockLineEffect(burstArrTemp));
        }

        // Both coroutines receive the same sorted list: segments appear every 0.1 s while bursts
        // follow every 0.05 s.
        StartCoroutine(OrderBurstPubbles(burstArrTemp));
    }

    /// <summary>
    /// Positions are copied before any wait, and each segment's parent is taken from the first
    /// bubble. Each pair of neighbours in the sorted order gets one segment.
    /// </summary>
    private IEnumerator OrderShowLockLineEffect(ArrayList arr)
    {
		float lockLineDis = 2.56f;
        
		isPlayLockLine = false;

        GameObject lockLineObject = Resources.Load("Animal_Effects/liansuoEffect/liansuoguangxiao") as GameObject;
 
        Vector3[] movePos = new Vector3[arr.Count];
        Transform parentTransform = null;
		for(int i = 0; i < arr.Count; i ++)
		{
			BubbleBaseScript baseScript = arr[i] as BubbleBaseScript;
			movePos[i] = baseScript.transform.position;
            if (parentTransform == null)
            {
                parentTransform = baseScript.transform.parent;
            }
		}
		
		for(int i = 0; i < movePos.Length; i++)
		{
			if(i < movePos.Length - 1)
			{
				Vector3 onePos = movePos[i];
				Vector3 twoPos = movePos[i + 1];

                //计算两点距离
                float distance = Vector3.Distance(onePos,twoPos);

                GameObject cloneObject = GameObject.Instantiate(lockLineObject) as GameObject;

				//计算弧度
				float angle = Mathf.Asin((twoPos.y - onePos.y) / distance);

                float scaleX = distance / lockLineDis;
                cloneObject.transform.localScale = new Vector3(scaleX, 1, 1);

                cloneObject.transform.parent = parentTransform;

                if (onePos.x > twoPos.x)
                {
                    angle = -angle;
                }

                cloneObject.transform.eulerAngles = new Vector3(0,0, angle * Mathf.Rad2Deg);
                // The segment is centred at the midpoint of the two bubbles, at z = -3.
                cloneObject.transform.position = new Vector3(onePos.x / 2 + twoPos.x / 2,
                    onePos.y / 2 + twoPos.y / 2, -3);

                // Segment i is created at about 0.1*i s and destroyed 0.1*(n - i) s later, so with
                // n bubbles every segment disappears together at about 0.1*n s.
                GameObject.Destroy(cloneObject, 0.1f * (movePos.Length - i));				
			}
            // One segment appears every 0.1 s, including after the last bubble, so the line grows
            // in step with the sorted burst order; each segment stays until the line is complete.
            yield return new WaitForSeconds(0.1f);
        }
		
	}

    /// <summary>
    /// One 0.05 s wait, then another before each bubble, so 4 bubbles finish in about 0.25 s.
    /// Special neighbours are checked before each bubble bursts.
    /// </summary>
    private IEnumerator OrderBurstPubbles(ArrayList arr)
    {
        yield return new WaitForSeconds(0.05f);
		
        for(int i = 0; i < arr.Count; i ++)
        {
            yield return new WaitForSeconds(0.05f);
            BubbleBaseScript scriptBase = arr[i] as BubbleBaseScript;
            if (scriptBase != null)
            {
                scriptBase.CheckAdjactSpecialBubbles();

                scriptBase.BurstBubble();
			}
		}
        CheckDisEffect();
        yield return null;

    }

    public void BurstAllSurpBubble()
    {
        StartCoroutine(WinOrderBurstBubble());
    }

    /// <summary>
    /// Bursts from the end of the list backward and stops after at most 80 bubbles, one every 0.02
    /// s; with 100 bubbles, indices 99 down to 20. The count is re-checked each step because the
    /// list can shrink during a wait.
    /// </summary>
    private IEnumerator WinOrderBurstBubble()
    {

        int limitCount = 0;
        if (allBubbleScriptsArr.Count > 80)
        {
            limitCount = allBubbleScriptsArr.Count - 80;
        }
        for (int i = allBubbleScriptsArr.Count - 1; i >= limitCount; i--)
        {
            if (allBubbleScriptsArr.Count > i)
            {
                BubbleBaseScript scriptBase = allBubbleScriptsArr[i] as BubbleBaseScript;
                scriptBase.BurstBubble();
            }
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Only the upper bound is checked; callers in this class pass only non-negative indices.
    /// </summary>
    private BubbleBaseScript GetBaseScriptByIndex(int index)
    {
        if (index < allBubbleScriptsArr.Count)
        {
            return allBubbleScriptsArr[index] as BubbleBaseScript;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A burst happens for a fire shot, a thunder collision, or at least 3 counted bubbles; any
    /// other shot zeroes the combo. The burst runs before the reset and drop check, so burst
    /// bubbles are already out of the list when support is traced.
    /// </summary>
    public void CheckAllBubbleFallOrBurst()
    {
        if(markShootType == PubbleColorType.PUBBLE_FIRE_TYPE
            || markCollidedPubbleType == PubbleColorType.PUBBLE_THUNDER_TYPE
            || markBurstAccount >= limitBurstCount)
        {
            BurstMarkedPubbleObject();
        }
        else
        {
            markBurstTimes = 0;
        }
        ResetAllObjects();
        CheckAllNeedDropBubble();
    }

    private void ResetAllObjects()
    {
        markBurstAccount = 0;
        for (int i = 0; i < allBubbleScriptsArr.Count; i++)
        {
            BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);
            scriptBase.ResetBubbleState();
        }
    }

    /// <summary>
    /// Returns true when the list is empty, or when no bubble is both a colour at or below RED in
    /// the enum and unmarked, and no help-type bubble remains. A single such bubble makes it false.
    /// </summary>
    public bool IsNullOfScriptArr()
    {
        if (allBubbleScriptsArr.Count == 0)
        {
            return true;
        }
        foreach (BubbleBaseScript script in allBubbleScriptsArr)
        {
            if (script != null && script.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE && !script.isMarkBurst)
            {
                return false;
            }
            if (script != null)
            {
                if(script.baseBubbleType == PubbleColorType.PUBBLE_HELP_1_TYPE
                    || script.baseBubbleType == PubbleColorType.PUBBLE_HELP_2_TYPE
                    || script.baseBubbleType == PubbleColorType.PUBBLE_HELP_3_TYPE
                    )
                {
                    return false;
                }
            }
            

        }
        return true;
    }
    public PubbleColorType GetShootBubbleType()
    {
        return markShootType;
    }

    public void AddBurstCount()
    {
        markBurstAccount++;
    }

    public void GenerateDragTailEffect(Vector3 pos)
    {
        PlayUIScript.Instance.ShowCorrectLabel(pos);
        PlayUIScript.Instance.AddScore();
    }
    /// <summary>
    /// Takes a pooled particle at pos with Z forced to 0, waits 0.5 s, then calls DestroyMe with
    /// 0.75 s and sets AddScore as its finishDelegate. The 1 s iTween move toward DragScorePosition
    /// starts at the same moment.
    /// </summary>
    IEnumerator MoveSlideDragEffect(Vector3 pos)
    {
        Vector3 originPos = new Vector3(pos.x, pos.y, 0);
        GameObject dragEffect = ManagerPool.Instance.GetDragParticalObject(originPos);

        float delay = 1.0f;
        yield return new WaitForSeconds(0.5f);
        EffectScript script = dragEffect.GetComponent<EffectScript>();

        script.DestroyMe(delay * 0.75f);
        script.finishDelegate = PlayUIScript.Instance.AddScore;
      
        iTween.MoveTo(dragEffect, targetPos, delay);
        yield return null;
    }

    /// <summary>
    /// Besides appending, this records the bubble's type as the shot type that
    /// CheckAllBubbleFallOrBurst tests for fire.
    /// </summary>
    public void AddToArrScript(BubbleBaseScript script)
    {
        allBubbleScriptsArr.Add(script);
        markShootType = script.baseBubbleType;
    }

    public void RemoveScript(BubbleBaseScript script)
    {
        allBubbleScriptsArr.Remove(script);
    }

    public ArrayList GetAllBubbleScriptArr()
    {
        return allBubbleScriptsArr;
    }

    /// <summary>
    /// Keeps the new script in the old one's slot so list order is preserved; an old script that is
    /// not in the list makes IndexOf return -1, and the new one is appended.
    /// </summary>
    public void ReplaceBaseScript(BubbleBaseScript oldscript, BubbleBaseScript newscript)
    {
        int index = allBubbleScriptsArr.IndexOf(oldscript);
        if (index < allBubbleScriptsArr.Count && index >= 0)
            allBubbleScriptsArr[index] = newscript;
          else
            allBubbleScriptsArr.Add(newscript);
    }

    public int GetScriptIndex(BubbleBaseScript script)
    {
        return allBubbleScriptsArr.IndexOf(script);
    }

    public BubbleBaseScript GetScriptByIndex(int index)
    {
        if (index < 0 || index >= allBubbleScriptsArr.Count)
        {
            return null;
        }
        else
        {
            return allBubbleScriptsArr[index] as BubbleBaseScript;
        }
    }

    /// <summary>
    /// Meant to be run with StartCoroutine; waits 0.2 s, then recomputes neighbours for the first
    /// length indices, so length must not exceed indexArr.Length.
    /// </summary>
    public IEnumerator CalculateBubbleAdjactObject(int[] indexArr, int length)
    {
        yield return new WaitForSeconds(0.2f);
		
        for(int i = 0; i < length; i++)
        {
            // The indices were taken before a 0.2 s wait. The list may change meanwhile, and a
            // now-invalid index returns null, which is skipped.
            BubbleBaseScript bubbleScript = Instance.GetScriptByIndex(indexArr[i]);
            if (bubbleScript != null)
            {
                bubbleScript.CalculateAdjacentObjects();
            }
        }
    }

    public void CheckCollidedBubble(PubbleColorType collideType)
    {
        markCollidedPubbleType = collideType;
    }

    /// <summary>
    /// Fetches the limit only while it is still zero, so a shrunk non-zero value is kept.
    /// </summary>
    private void GetPrepareLimitNum()
    {
        if (prepareBubbleNum == 0)
        {
            prepareBubbleNum = StrikeManager.Instance.GetPrepareBubbleNum();
        }
    }
    /// <summary>
    /// Returns the distinct plain colours, those above EMPTY and up to RED in the enum, among the
    /// last prepareBubbleNum entries, in order of discovery from the end. If the limit is 5 and the
    /// list holds 3, the limit becomes 3 for later calls; an empty list sets it to 0, which
    /// triggers a new fetch next time.
    /// </summary>
    public ArrayList GetRemainColorTypes()
    {
        ArrayList remainTypes = new ArrayList();

        if (prepareBubbleNum == 0)
        {
            GetPrepareLimitNum();
        }

        int count = allBubbleScriptsArr.Count;
        
        if (count < prepareBubbleNum)
        {
            prepareBubbleNum = count;
        }

        for (int i = 0; i < prepareBubbleNum; i++)
        {
            BubbleBaseScript tempScript = allBubbleScriptsArr[count - 1 - i] as BubbleBaseScript;
            if (tempScript != null)
            {
                PubbleColorType tempType = tempScript.baseBubbleType;
                if (tempType <= PubbleColorType.PUBBLE_RED_TYPE && tempType > PubbleColorType.PUBBLE_EMPTY_TYPE)
                {
                    bool isExit = false;
                    foreach (PubbleColorType remainType in remainTypes)
                    {
                        if (tempType == remainType)
                        {
                            isExit = true;
                            break;
                        }
                    }
                    if (!isExit)
                    {
                        remainTypes.Add(tempType);
                    }
                }
            }
        }
		return remainTypes;
    }

    /// <summary>
    /// Picks the next colour from the last 30 entries at most, which are the lowest and newest
    /// bubbles. Pass one needs a colour other than the last choice, IsExitSameColor true, and two
    /// clear rays to the shooter. Pass two drops the ray test. Pass three accepts any colour up to
    /// RED, even the previous one. Yellow is the fallback, including for an empty list.
    /// </summary>
    public PubbleColorType GetBottomValidType()
    {

        int i = 0;
        int length = allBubbleScriptsArr.Count;
        int limitCount = 30;
		
        if (length < limitCount)
        {
            limitCount = length;
        }
        PubbleColorType shootType = StrikeManager.Instance.GetCurrentBubbleType();
        // The current shooter colour counts as the last choice, so the pick tends to differ from
        // what is already loaded.
        if (shootType <= PubbleColorType.PUBBLE_RED_TYPE)
        {
            lastBubbleType = shootType;
        }
        for (; i < limitCount; i++)
        {
            int index = length - 1 - i;
            BubbleBaseScript tempScript = allBubbleScriptsArr[index] as BubbleBaseScript;
            if (tempScript != null && tempScript.baseBubbleType != lastBubbleType && tempScript.IsExitSameColor())
            {
                Vector3 tempPos = tempScript.transform.position;

                // The two rays start 0.1825 units (0.365/2) left and right of the bubble centre
                // and aim at the first shooter position. Any PlayObject hit within 10 units
                // rejects this bubble in the first pass.
                Vector3 rayPos = new Vector3(tempPos.x - 0.365f/2, tempPos.y, tempPos.z);

                Vector3 rayDir = shootPosition - rayPos;

                float distance = 10.0f;
                bool hasOther = false;
                RaycastHit[] hits = Physics.RaycastAll(rayPos, rayDir.normalized, distance, bubbleLayerMask);
                foreach (RaycastHit hit in hits)
                {
                    if (hit.collider != null)
                    {
                        hasOther = true;
                        break;
                    }
                }
                if (!hasOther)
                {
                    Vector3 rightRayPos = new Vector3(tempPos.x + 0.365f/2, tempPos.y, tempPos.z);
                    Vector3 rightRayDir = shootPosition - rightRayPos;

                    RaycastHit[] rightRayHits = Physics.RaycastAll(rightRayPos, rightRayDir.normalized, distance, bubbleLayerMask);
                    foreach (RaycastHit hit in rightRayHits)
                    {
                        if (hit.collider != null)
                        {
                            hasOther = true;
                            break;
                        }
                    }

                }
                if (!hasOther)
                {
                    lastBubbleType = tempScript.baseBubbleType;
                    return lastBubbleType;
                }

            }
        }

        i = 0;
        for (; i < limitCount; i++)
        {
            int index = length - 1 - i;
            BubbleBaseScript tempScript = allBubbleScriptsArr[index] as BubbleBaseScript;
            if (tempScript != null && tempScript.IsExitSameColor() && tempScript.baseBubbleType != lastBubbleType)
            {
                lastBubbleType = tempScript.baseBubbleType;
                return lastBubbleType;
            }
        }
        i = 0;
        for (; i < limitCount; i++)
        {
            int index = length - 1 - i;
            BubbleBaseScript tempScript = allBubbleScriptsArr[index] as BubbleBaseScript;
            if (tempScript != null && tempScript.baseBubbleType <= PubbleColorType.PUBBLE_RED_TYPE)
            {
                lastBubbleType = tempScript.baseBubbleType;
                return lastBubbleType;
            }
        }

        lastBubbleType = PubbleColorType.PUBBLE_YELLOW_TYPE;
        return lastBubbleType;
    }

    public bool CheckIsInTheArr(BubbleBaseScript script)
    {
        if (allBubbleScriptsArr.IndexOf(script) >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each burst raises the combo and then checks for an award, so combos 1, 3 and 5 show nothing
    /// while 2, 4 and every value from 6 show an effect.
    /// </summary>
    private void DisCountTimes()
    {
        markBurstTimes++;
        PlayAwardEffect();
    }

    
    private void CheckDisEffect()
    {

    }

    private void PlayAwardEffect()
    {
        GameObject loadObject = null;
        if (markBurstTimes == coolLimitNum)
        {
            loadObject = Resources.Load("Animal_Effects/lianjiEffect/CoolEffectPerfab") as GameObject;
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TWOLINE_TYPE);

        }
        else if (markBurstTimes == greatLimitNum)
        {
            loadObject = Resources.Load("Animal_Effects/lianjiEffect/GoodEffectPerfab") as GameObject;
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.FOURLINE_TYPE);
        }
        else if (markBurstTimes >= prefectLimitNum)
        {
            loadObject = Resources.Load("Animal_Effects/lianjiEffect/PerfectEffectPerfab") as GameObject;
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.SIXLINE_TYPE);
        }

        if (loadObject != null)
        {
            GameObject tempImageObject = GameObject.Instantiate(loadObject) as GameObject;
            tempImageObject.transform.parent = this.transform.parent;
            // The award effect is placed under this object's parent at local (0, 6.4, -5), not
            // near the bubbles.
            tempImageObject.transform.localPosition = new Vector3(0, 6.4f, -5);
        }
        
        
    }

    public int GetBurstTimes()
    {
        return markBurstTimes;
    }

    /// <summary>
    /// Lets other code count a burst toward the combo without going through
    /// BurstMarkedPubbleObject.
    /// </summary>
    public void CrossCheckBurstTimes()
    {
        DisCountTimes();
        CheckDisEffect();
    }

    public void ResetBurstCount()
    {
        markBurstTimes = 0;
    }

    /// <summary>
    /// Loops forever, calling ShowBreathe on every bubble and then waiting 2 s; it ends only when
    /// stopped or when its host is disabled or destroyed.
    /// </summary>
    public IEnumerator CheckBreathe()
    {
        while (true)
        {

            for (int i = 0; i < allBubbleScriptsArr.Count; i++)
            {
                BubbleBaseScript scriptBase = GetBaseScriptByIndex(i);
                if (scriptBase != null)
                {
                    scriptBase.ShowBreathe();
                }
            }
            yield return new WaitForSeconds(2);
        }
    }


    /// <summary>
    /// Sorts higher Y first; bubbles with equal Y compare as equal.
    /// </summary>
    public class SortYCompare : IComparer<BubbleBaseScript>
    {
        public SortYCompare()
        {

        }

        public int Compare(BubbleBaseScript one, BubbleBaseScript two)
        {
            Vector3 onePos = one.transform.position;
            Vector3 twoPos = two.transform.position;

            if (onePos.y < twoPos.y)
            {
                return 1;
            }
            else if (onePos.y == twoPos.y)
            {
                return 0;
            }
            else
            {
                return -1;
            }

        }


    }

    /// <summary>
    /// Ascending distance from the given origin: with origin (0,0), a bubble at 0.73 comes before
    /// one at 1.46.
    /// </summary>
    private class SortDisCompare : IComparer
    {
        private Vector3 originPos = Vector3.zero;
        public SortDisCompare(Vector3 origin)
        {
            originPos = origin;
        }

        public int Compare(object one, object two)
        {
            BubbleBaseScript oneScript = one as BubbleBaseScript;
            BubbleBaseScript twoScript = two as BubbleBaseScript;

            Vector3 oneScriptPos = oneScript.transform.position;
            Vector3 twoScriptPos = twoScript.transform.position;

            float oneDis = Vector3.Distance(oneScriptPos, originPos);
            float twoDis = Vector3.Distance(twoScriptPos, originPos);

            if (oneDis < twoDis)
            {
                return -1;
            }
            else if (oneDis == twoDis)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
	
    /// <summary>
    /// Lowest Y first and, within a row, left to right, so the lock line sweeps each row from left
    /// to right before moving up a row.
    /// </summary>
    private class SortLockLineCompare : IComparer
    {
        public SortLockLineCompare()
        {

        }

        public int Compare(object one, object two)
        {
            BubbleBaseScript oneScript = one as BubbleBaseScript;
            BubbleBaseScript twoScript = two as BubbleBaseScript;

            Vector3 oneScriptPos = oneScript.transform.position;
            Vector3 twoScriptPos = twoScript.transform.position;

            if (oneScriptPos.y < twoScriptPos.y)
            {
                return -1;
            }
            else if (oneScriptPos.y == twoScriptPos.y)
            {
                if(oneScriptPos.x < twoScriptPos.x)
                {
                    return -1;
                }
                else if(oneScriptPos.x == twoScriptPos.x)
                {
                    return 0;
                }

                return 1;
            }
            else
            {
                return 1;
            }
        }
    }
}
