/*
 * Runs the level-selection scene. It shows money and power, counts down to the next power restore,
 * places the scroll view on the relevant level, flies collected stars and moves the head marker
 * along a path, then opens dialogs queued by other scenes. Start refreshes the labels and launches
 * PrepareSomeDlg, which runs in a fixed order: focus the view and place the head, wait a frame,
 * fly the stars and wait out their flight, move the head, then pop login, gift and tutorial
 * dialogs. surpTime is shared by ShowCorrectPower, CheckShowHeart and ShowHeartState. The
 * remaining public methods are button handlers that play the touch sound and open shop or gift
 * dialogs.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelUI : MonoBehaviour {

    public UILabel moneyLabel;
    public UILabel restoreHeartLabel;
    public UILabel heartNumberLabel;

    /// <summary>
    /// Seconds left until the next power restore, read from the user data and counted down by
    /// CheckShowHeart.
    /// </summary>
    private int surpTime;

    public GameObject headObject;
    
    public GameObject oneGiftObject;

    /// <summary>
    /// Star flight speed in world units per second. For example, a star 2 units away takes 4 s.
    /// </summary>
    private float starMoveSp = 0.5f;
    /// <summary>
    /// The wait after the star flights start. Each MoveOneStarObject overwrites it with its own
    /// flight time as it starts, so the last star started sets the value.
    /// </summary>
    private float countSpendTime = 0.2f;

    /// <summary>
    /// The pause after the head move before the next-level start dialog may open.
    /// </summary>
    private float delayTime = 0.5f;

	// Use this for initialization
	void Start () {
        // Frees unused assets and forces a garbage collection on entering the scene.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        //如果是场景加载过来的，则播放背景音乐.
        SoundManager.Instance.SwitchGroundMusic(true);

        ShowCorrectMoney();

        ShowCorrectPower();

        // Runs as a coroutine so the sequence can wait for the star and head animations.
        StartCoroutine(PrepareSomeDlg());

        // This also removes the one-gift button if that gift was bought earlier.
        CheckThreeGift();
	}

    public void ShowCorrectMoney()
    {
        moneyLabel.text = UserInstanse.GetInstance().GetPlayerMoney().ToString();
    }

    /// <summary>
    /// Both shop buttons also pop the big gift dialog on any recharge channel other than
    /// RECHARGE_AI_TYPE.
    /// </summary>
    public void ShopButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopBuyPropShopDialog();
        if (RechargeInstanse.Current_Channel_Type != RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE) {
            DialogManager.PopBigGiftDialog();
        }

    }

    public void MoneyButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopBuyMoneyShopDialog();
        //是否为爱贝渠道
        if (RechargeInstanse.Current_Channel_Type != RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE) {
            DialogManager.PopBigGiftDialog();
        }
    }

    public void PowerButtonAction()
    {
        // The buy-power dialog opens only while power is below powerConstant. Otherwise a fixed
        // tip text is shown.
        if (UserInstanse.GetInstance().GetPlayerPower() < UserInstanse.GetInstance().powerConstant)
        {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
            DialogManager.PopBuyPowerDlg();
        }
        else {
            SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
            DialogManager.PopTipWordDlg("体力已满");
        }
    }

    public void BackButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        //切换到主界面上
        Application.LoadLevel("StartScene");
    }


    /// <summary>
    /// Each gift button also logs its own touch event for counting.
    /// </summary>
    public void BigGiftButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopBigGiftDialog();
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.CHANGWAN_GIFT_TOUCH);
    }

    public void SmallGiftButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopSmallGiftDialog();
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.CHUANG_GIFT_TOUCH);
    }

    public void OneGiftButtonAction()
    {
        SoundManager.Instance.PlayKindAudio(AUDIO_TYPE.TOUCH_TYPE);
        DialogManager.PopOneGiftDialog();
        DataEyeManager.CountDataEyeEvent(Data_Count_Type.CHAOZHI_GIFT_TOUCH);
    }

    /// <summary>
    /// Stopping by name first leaves only one CheckShowHeart running. StopCoroutine with a string
    /// stops only coroutines started with the same string, so the string form is needed for both
    /// calls. With no time left, the label shows the full-power text instead.
    /// </summary>
    public void ShowCorrectPower() {
       heartNumberLabel.text =  UserInstanse.GetInstance().GetPlayerPower().ToString();
       surpTime =  UserInstanse.GetInstance().GetSurpTime();
       
       StopCoroutine("CheckShowHeart");
       if (surpTime > 0)
       {
           StartCoroutine("CheckShowHeart");
       }
       else {
           restoreHeartLabel.text = "体力已满";
       }
    }

    /// <summary>
    /// Redraws, then ticks surpTime down once per second; the zero drawn after a tick re-reads the
    /// power, and a countdown started there draws and waits before it ticks again.
    /// </summary>
    IEnumerator CheckShowHeart() {
        while (true) {
            ShowHeartState();
            yield return new WaitForSeconds(1);
            if (surpTime > 0) {
                surpTime --;
            }
            else {
                break;
            }
        }
    }

    /// <summary>
    /// Formats surpTime as hours:minutes:seconds. For example, 3725 gives 1, 2 and 5, shown as
    /// "1:02:05". Minutes and seconds are padded to two digits; zero hours shows "00", but any
    /// other hour count is written as is.
    /// </summary>
    private void ShowHeartState() { 

        int hour = surpTime/3600;
        int minute = (surpTime % 3600) / 60;
        int second = surpTime % 60;

        string restoreOneTime = string.Empty;

        if (hour > 0) {
            restoreOneTime += hour;
        }
        else {
            restoreOneTime += "00";
        }
        restoreOneTime += ":";
        if (minute > 0) {
            if (minute >= 10) {
                restoreOneTime += minute;
            }
            else {
                restoreOneTime += "0" + minute;
            }    
        }
        else {
            restoreOneTime += "00";
        }

        restoreOneTime += ":";

        if (second > 0) {
            if (second >= 10) {
                restoreOneTime += second;
            }
            else {
                restoreOneTime += "0" + second;
            }    
        }
        else {
            restoreOneTime += "00";
        }

        restoreHeartLabel.text = restoreOneTime;

        // Reaching zero re-reads the power and the next restore time, which may start a fresh
        // countdown.
        if (surpTime == 0) {
            ShowCorrectPower();
        }

    }

    IEnumerator PrepareSomeDlg() {
        FocusLastPosition();
        MarkCatHead();

        // One frame passes after the view and head are placed, before any animation starts.
        yield return null;

        // At this point countSpendTime holds the last star's flight time, set when that star's
        // coroutine ran up to its first yield.
        if(MoveGotStarsObject())
        {
            yield return new WaitForSeconds(countSpendTime);
        }
        // The head moves in parallel with the rest of this sequence. Its own start dialog comes
        // only after delayTime.
        StartCoroutine(MoveHeadObject());

        yield return new WaitForSeconds(0.2f);

        // The login award pops only once the chosen level index is above zero.
        if (LoginInstance.Instance().CheckCanGetAward() && UserInstanse.GetInstance().GetChooseBarrIndex() > 0)
        {
            DialogManager.PopLoginAwardDialog();
        }

        //是否爱贝渠道
        if (RechargeInstanse.Current_Channel_Type != RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE && UserInstanse.isPopBigGiftDlg) {
            // The flag is cleared before the tuition check, so it is used up even when no dialog
            // opens.
            UserInstanse.isPopBigGiftDlg = false;
            //是否会第一次通关最后一关
            if (TuitionManager.GetTuitionIndex() > 0) {
                DialogManager.PopBigGiftDialog();
            }
        }
        if (UserInstanse.isPopBarrGiftDlg)
        {
            // The flag is cleared here so the small gift dialog pops only once per request.
            UserInstanse.isPopBarrGiftDlg = false;
            DialogManager.PopSmallGiftDialog();
        }

        //级别场景的引导
        TuitionManager.Instance.CheckLevelSceneTuition();

    }
   
    //进入关卡界面， 定位到上次存储的关卡位置.
    private void FocusLastPosition() {
        //current choose level.
        int currentChooseLevel = UserInstanse.GetInstance().GetChooseBarrIndex();
        //max level.
        int maxBarrLevel = UserInstanse.GetInstance().GetMaxIndex();

        // Starts from the chosen level, or the max level when none is chosen (0). A stored
        // lastBarrIndex above 0 overrides both; otherwise one is subtracted. For example, chosen
        // 0, max 12 and lastBarrIndex 0 give 11.
        int correctLevel = currentChooseLevel;
        if (currentChooseLevel == 0)
        {
            correctLevel = maxBarrLevel;
        }

        if (Configuration.lastBarrIndex > 0)
        {
            correctLevel = Configuration.lastBarrIndex;
        }
        else
        {
            correctLevel = correctLevel - 1;
        }

        // A result of 0 or below leaves the scroll view where it is.
        if (correctLevel > 0)
        {
            GameObject scrollView = GameObject.Find("Scroll View");
            UIPanel scrollPanel = scrollView.GetComponent<UIPanel>();

            Vector2 focusOffset = Configuration.GetFocusVect2(correctLevel);

            // Moving the view by minus the offset while setting clipOffset to the offset shifts
            // content and clip together, so the target level stays inside the visible area.
            scrollView.transform.localPosition = new Vector3(-focusOffset.x, -focusOffset.y, 0);
            scrollPanel.clipOffset = focusOffset;
        }
    }

    //FocusScrollView.
    IEnumerator FocusScrollView() {
        //current choose level.
        int currentChooseLevel = UserInstanse.GetInstance().GetChooseBarrIndex();
        //max level.
        int maxBarrLevel = UserInstanse.GetInstance().GetMaxIndex();

        // Picks the level the same way as FocusLastPosition, but without lastBarrIndex or the
        // minus one.
        int correctLevel = currentChooseLevel;
        if (currentChooseLevel == 0)
        {
            correctLevel = maxBarrLevel;
        }
        //get target offect worldposition.
        Vector2 focusOffset = Configuration.GetFocusVect2(correctLevel);
        // A zero offset means there is nothing to scroll to.
        if (focusOffset != Vector2.zero)
        {
            GameObject scrollView = GameObject.Find("Scroll View");
            
            UIPanel scrollPanel = scrollView.GetComponent<UIPanel>();
            //move need time.
            float spendTime = 3;

            // The scroll takes 0.5 s when a level is known and 3 s otherwise.
            if (correctLevel > 0)
            {
                spendTime = 0.5f;
            }

            bool isMove = true;
            // The per-step distance is fixed once from this frame's deltaTime, so every later step
            // moves the same amount whatever the frame time.
            float speedX = ((focusOffset.x - Mathf.Abs(scrollPanel.clipOffset.x)) / spendTime) * Time.deltaTime;
            float speedY = ((focusOffset.y - Mathf.Abs(scrollPanel.clipOffset.y)) / spendTime) * Time.deltaTime;

            float originx = scrollPanel.clipOffset.x;
            float originy = scrollPanel.clipOffset.y;

            while (isMove)
            {
                originx += speedX;
                originy += speedY;
                // An axis within two steps plus 5 units of its target snaps to it.
                if (Mathf.Abs(originx - focusOffset.x) <= Mathf.Abs(speedX * 2) + 5)
                {
                    originx = focusOffset.x;
                }
                if (Mathf.Abs(originy - focusOffset.y) <= Mathf.Abs(speedY * 2) +5)
                {
                    originy = focusOffset.y;
                }

                // Absolute values are used, so offsets are always applied as positive clip offsets
                // and negative view positions.
                scrollView.transform.localPosition = new Vector3(-Mathf.Abs(originx), -Mathf.Abs(originy), 0);
                scrollPanel.clipOffset = new Vector2(Mathf.Abs(originx), Mathf.Abs(originy));

                // Both axes must be inside the snap range, which after snapping means both sit on
                // the target.
                if (Mathf.Abs(originx - focusOffset.x) <= Mathf.Abs(speedX * 2) + 5 && Mathf.Abs(originy - focusOffset.y) <= Mathf.Abs(speedY * 2) + 5)
                {
                    isMove = false;
                }
                yield return null;
            }
        }
    }


    //获得idle分数的星星、精灵药水 移动接口
    private bool MoveGotStarsObject() {
        // Returns false when the manager has no star array. Otherwise it starts one flight per
        // star and returns true, so the caller knows to wait.
        GameObject[] moveStarObjs = StarGiftManager.Instance.GetMoveStarObjectArr();
        if (moveStarObjs != null)
        {
            Vector3 targetVec = StarGiftManager.Instance.GetTargetPosition();
            for (int i = 0; i < moveStarObjs.Length; i++)
            {
                bool isShow = false;
                // Only the last star refreshes the box display when it arrives.
                if (i == (moveStarObjs.Length - 1))
                {
                    isShow = true;
                }


                StartCoroutine(MoveOneStarObject(moveStarObjs[i], targetVec, isShow));
            }

            return true;
        }
        else {
            return false;
        }
    }

   
    //move one star to target.
    IEnumerator MoveOneStarObject(GameObject moveObject, Vector3 targetVec, bool isShow=false) {

        // A straight move: the duration is distance divided by starMoveSp, and the position is
        // origin plus velocity times elapsed time. For example, 1 unit at 0.5 takes 2 s.
        Transform moveTran = moveObject.transform;

        Vector3 originVec = moveTran.position;
        // A star already at the target gets zero duration, so the loop is skipped and the star is
        // destroyed at once.
        float spendtime = Vector3.Distance(originVec, targetVec) / starMoveSp;

        countSpendTime = spendtime;

        Vector3 spendVec = ((targetVec - originVec) / spendtime);
        float countTime = 0;
        while (countTime < spendtime)
        {

            moveTran.position = originVec + spendVec*countTime;

            countTime += Time.deltaTime;

            yield return null;
        }

        Destroy(moveObject);

        if (isShow)
        {
            //调整ShowBox上获得的精灵药水的显示.
            StarGiftManager.Instance.ShowCorrectBoxState();
        }

    }

    private void MarkCatHead() {
        //取出当前记录的最高关卡数.
        int maxBarrIndex = UserInstanse.GetInstance().GetMaxIndex();
        // Level markers are found by an object name equal to the level number. The head sits on
        // the level after the max, or on the max level itself while a head move is pending, so
        // MoveHeadObject can animate from there.
        GameObject targetObject = GameObject.Find((maxBarrIndex+1).ToString());

        GameObject originObject = GameObject.Find(maxBarrIndex.ToString());

        Transform headTran = headObject.transform;

        if (!UserInstanse.GetInstance().GetMoveHeadState()) {
            if (targetObject != null)
            {
                headTran.localPosition = targetObject.transform.localPosition;
            }
        }
        else {
            if (originObject != null)
            {
                headTran.localPosition = originObject.transform.localPosition;
            }
        }
    }

    //移动猫头动画.
    IEnumerator MoveHeadObject() {
        // Uses the same markers as MarkCatHead. A pending move request is consumed right away,
        // even if the markers are missing.
        int index = UserInstanse.GetInstance().GetMaxIndex();
        GameObject targetObject = GameObject.Find((index+1).ToString());
        GameObject originObject = GameObject.Find(index.ToString());

        Transform headTran = headObject.transform;
        //如果当前为移动状态。
        if (UserInstanse.GetInstance().GetMoveHeadState())
        {
            UserInstanse.GetInstance().CloseMoveHeadRequest();
            if (originObject != null)
            {
                headTran.localPosition = originObject.transform.localPosition;
                if (targetObject != null)
                {
                    Vector3 originVec = originObject.transform.localPosition;
                    Vector3 targetVec = targetObject.transform.localPosition;

                    // Middle points are looked up with index - 1. The path runs origin, middle
                    // points, target.
                    Vector3[] midVecs = Configuration.GetMiddleMovePos(index - 1);
                    if (midVecs != null)
                    {
                        //记录总的移动路程信息
                        Vector3[] moveVecs = new Vector3[midVecs.Length + 2];
                        moveVecs[0] = originVec;
                        for (int i = 0; i < midVecs.Length; i++)
                        {
                            moveVecs[i + 1] = midVecs[i];
                        }
                        moveVecs[moveVecs.Length - 1] = targetVec;

                        float[] allLengths = new float[moveVecs.Length - 1];
                        float totalLength = 0;
                        for (int i = 0; i < moveVecs.Length - 1; i++)
                        {
                            float perLength = Vector3.Distance(moveVecs[i], moveVecs[i + 1]);
                            allLengths[i] = perLength;
                            totalLength += perLength;
                        }

                        //根据距离比重求出每段所需时间.
                        float totalTime = 1;
                        float[] allPerTimes = new float[allLengths.Length];
                        for (int i = 0; i < allLengths.Length; i++)
                        {
                            allPerTimes[i] = totalTime * allLengths[i] / totalLength;
                        }
                        //每段移动速度存储.
                        Vector3[] perMoveSpeeds = new Vector3[allLengths.Length];
                        for (int i = 0; i < perMoveSpeeds.Length; i++)
                        {
                            perMoveSpeeds[i] = (moveVecs[i + 1] - moveVecs[i]) / allPerTimes[i];
                        }
                        //每段移动，根据每段的速度与时间进行累加.
                        int countPerIndex = 0;
                        float countPerTine = 0;

                        // Each frame either advances within the current segment or, once that
                        // segment's time is used up, moves on to the next one with its time reset;
                        // the head does not move on the switching frame.
                        while (countPerIndex < allPerTimes.Length)
                        {
                            if (countPerTine < allPerTimes[countPerIndex])
                            {
                                headTran.localPosition = moveVecs[countPerIndex] + perMoveSpeeds[countPerIndex] * countPerTine;
                                countPerTine += Time.deltaTime;
                            }
                            else
                            {
                                countPerTine = 0;
                                countPerIndex++;
                            }
                            yield return null;
                        }
                    }
                    else {
                        // Without middle points, the head jumps straight to the target.
                        headTran.localPosition = targetVec;
                    }
                }
            }
        }
        else
        {
            if (targetObject != null)
            {
                headTran.localPosition = targetObject.transform.localPosition;
            }
        }

        yield return new WaitForSeconds(this.delayTime);

        // A pending next-level mark is cleared and opens the start panel.
        if (UserInstanse.GetInstance().GetOpenNextMark())
        {
            UserInstanse.GetInstance().ClosePopNextMark();
            DialogManager.PopStartPanelDialog();
        }
        yield return null;
    }

    /// <summary>
    /// Walks the head through levels 1 to 20 in turn with the same segment timing. It expects every
    /// marker from 1 to 20 and every middle-point array to exist.
    /// </summary>
    IEnumerator TestMove() {
        int index = 1; 
        while (index < 20)
        {
            GameObject targetObject = GameObject.Find((index + 1).ToString());
            GameObject originObject = GameObject.Find(index.ToString());

            Vector3 originVec = originObject.transform.localPosition;
            Vector3 targetVec = targetObject.transform.localPosition;

            Transform headTran = headObject.transform;
            headTran.localPosition = originObject.transform.localPosition;

            Vector3[] midVecs = Configuration.GetMiddleMovePos(index - 1);
            //记录总的移动路程信息
            Vector3[] moveVecs = new Vector3[midVecs.Length + 2];
            moveVecs[0] = originVec;
            for (int i = 0; i < midVecs.Length; i++)
            {
                moveVecs[i + 1] = midVecs[i];
            }
            moveVecs[moveVecs.Length - 1] = targetVec;

            float[] allLengths = new float[moveVecs.Length - 1];
            float totalLength = 0;
            for (int i = 0; i < moveVecs.Length - 1; i++)
            {
                float perLength = Vector3.Distance(moveVecs[i], moveVecs[i + 1]);
                allLengths[i] = perLength;
                totalLength += perLength;
            }

            //根据距离比重求出每段所需时间.
            float totalTime = 1;
            float[] allPerTimes = new float[allLengths.Length];
            for (int i = 0; i < allLengths.Length; i++)
            {
                allPerTimes[i] = totalTime * allLengths[i] / totalLength;
            }
            //每段移动速度存储.
            Vector3[] perMoveSpeeds = new Vector3[allLengths.Length];
            for (int i = 0; i < perMoveSpeeds.Length; i++)
            {
                perMoveSpeeds[i] = (moveVecs[i + 1] - moveVecs[i]) / allPerTimes[i];
            }
            //每段移动，根据每段的速度与时间进行累加.
            int countPerIndex = 0;
            float countPerTine = 0;

            while (countPerIndex < allPerTimes.Length)
            {
                if (countPerTine < allPerTimes[countPerIndex])
                {
                    headTran.localPosition = moveVecs[countPerIndex] + perMoveSpeeds[countPerIndex] * countPerTine;
                    countPerTine += Time.deltaTime;
                }
                else
                {
                    countPerTine = 0;
                    countPerIndex++;
                }
                yield return null;
            }

            index++;
        }
        yield return null;

    }

    #region three gift

    /// <summary>
    /// Also the target of the CheckThreeGift message sent after the one-time gift is bought.
    /// </summary>
    public void CheckThreeGift() {
        //检查一元礼包
        CheckOneGift();
    }

    //检查一元礼包.
    private void CheckOneGift() { 
        //是否开启一元礼包.
        if (PlayerPrefs.GetInt("OneGift", 0) == 1) {
            // A saved OneGift value of 1 removes the one-gift button from this scene.
            Destroy(oneGiftObject);
        }
    }
    #endregion
}
