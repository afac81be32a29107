/*
 * Tracks the stars gained on a level so the level map can fly the new stars into its gift box.
 * RecordCurrentInfo saves the chosen level index, its star count and the matching box's
 * StarGiftInfo. Later, GetMoveStarObjectArr compares once against the current star count and
 * clones the newly earned star sprites, and GetTargetPosition gives the box's world position.
 * GetRecordStarBoxInfo returns the saved box info once, for the matching gift index. Levels map to
 * boxes in blocks of 15.
 */
using UnityEngine;

public class StarGiftManager {

    private static StarGiftManager m_Instance = null;

    public static StarGiftManager Instance {
        get {
            if (m_Instance == null) {
                m_Instance = new StarGiftManager();
            }

            return m_Instance;
        }
    }

    public void RecordCurrentInfo() {
        barrIndex = UserInstanse.GetInstance().GetChooseBarrIndex();

        LevelInfo info = UserInstanse.GetInstance().GetBarrInfoByIndex(barrIndex);

        befStarNum = info.star;
        // Both flags arm one-shot reads: needCompare for GetMoveStarObjectArr and needShowOldInfo
        // for GetRecordStarBoxInfo.
        needCompare = true;
        needShowOldInfo = true;

        RecordGiftBoxInfo();
    }

    public GameObject[] GetMoveStarObjectArr() {
        if (!needCompare) {
            return null;
        }

        // The flag is cleared before any early return, so a second call returns null even if stars
        // were gained.
        needCompare = false;

        LevelInfo info = UserInstanse.GetInstance().GetBarrInfoByIndex(barrIndex);
        endStarNum = info.star;
        int moveStarNum = endStarNum - befStarNum;

        if (moveStarNum == 0) {
            return null;
        }

        

        GameObject[] moveObj = new GameObject[moveStarNum];

        int index = 0;

        // Example: going from 1 to 3 stars on barrIndex 4 clones xing2 and xing3 under level node
        // "5", filling moveObj[0] and moveObj[1].
        for (int i = befStarNum + 1; i <= endStarNum; i++) {
            string findPath = "UI Root/Scroll View/guanka/" + (barrIndex + 1) + "/hui" + (i) + "/xing" + (i);

            GameObject xingObject = GameObject.Find(findPath);

            GameObject copyObject = GameObject.Instantiate(xingObject) as GameObject;

            Transform copyTransform = copyObject.transform;

            // Each clone is parented to its source star at the same world position, with sprite
            // depth 200 so it draws above the map.
            copyTransform.parent = xingObject.transform;
            copyTransform.localScale = Vector3.one;

            copyTransform.position = xingObject.transform.position;
            UISprite backSprite = copyObject.GetComponent<UISprite>();
            backSprite.depth = 200;

            moveObj[index] = copyObject;

            index++;
        
        }

        return moveObj;
    }

    public Vector3 GetTargetPosition() {
        //查找到对应的盒子
        GameObject boxObj = GetTargetBoxObject();

        //计算目标位置
        Vector3 targetPostion = Vector3.zero;

        // If no box object is found, the target stays at Vector3.zero.
        if (boxObj != null) {
            targetPostion = boxObj.transform.position;
        }

        return targetPostion;
    }

    private GameObject GetTargetBoxObject() {
        string findPath = string.Empty;

        // barrIndex 0-14 maps to baoxiang0, 15-29 to baoxiang1, 30-44 to baoxiang2 and 45-59 to
        // baoxiang3; any other index leaves the path empty.
        if (barrIndex >= 0 && barrIndex < 15) {
            findPath = "UI Root/Scroll View/baoxiang0";
        }
        else if (barrIndex >= 15 && barrIndex < 30) {
            findPath = "UI Root/Scroll View/baoxiang1";
        }
        else if (barrIndex >= 30 && barrIndex < 45) {
            findPath = "UI Root/Scroll View/baoxiang2";
        }
        else if (barrIndex >= 45 && barrIndex < 60) {
            findPath = "UI Root/Scroll View/baoxiang3";
        }

        GameObject boxObj = GameObject.Find(findPath);

        return boxObj;
    }

    //保存相关的信息
    private StarGiftInfo starGiftInfo = null;

    private void RecordGiftBoxInfo() {
        GameObject boxObj = GetTargetBoxObject();
        if (boxObj != null) {
            GiftBox giftBox = boxObj.GetComponent<GiftBox>();

            // The box's info is captured now, before the level result changes it, so the old state
            // can be shown later.
            starGiftInfo = giftBox.GetBoxStarInfo();
        }
    }


    private bool needShowOldInfo = false;

    public StarGiftInfo GetRecordStarBoxInfo(int index) {
        if (needShowOldInfo) {
            // Returns null until the requested index matches the recorded gift; a match clears the
            // flag, so the old info is shown only once.
            if (starGiftInfo == null || index != starGiftInfo.giftIndex) {
                return null;
            }
            else {
            
                needShowOldInfo = false;
                return starGiftInfo;
            }
        }
        return null;
        
    }

    public void ShowCorrectBoxState() {
        GameObject boxObj = GetTargetBoxObject();
        if (boxObj != null) {
            GiftBox giftBox = boxObj.GetComponent<GiftBox>();

            giftBox.ShowCorrectStarInfo();
        }

    }

    /// <summary>
    /// barrIndex is shared by all lookups and changes only in RecordCurrentInfo.
    /// </summary>
    private int barrIndex = 0;
    private int befStarNum;
    private int endStarNum;

    private bool needCompare = false;
    
}
