/*
 * Holds the player's progress, props, money, power and volumes in PlayerPrefs, mostly saving at
 * once, plus the level table and the chosen level's layout in memory. The single instance is
 * created on the first GetInstance call. It parses document/level into LevelData, opens levels up
 * to MaxIndex, reads saved stars and reward flags, and loads the chosen level's layout;
 * SetChooseIndex reloads that layout. Chosen props and the two map flags live only in memory.
 * Power regains one point per 1800 s up to powerConstant, worked out from a saved tick time on
 * every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state (PlayerPrefs) and the level table. Lazy singleton.
/// </summary>
public class UserInstanse
{
    //体力恢复一点所需秒数
    private const int powerRestoreSeconds = 1800;
    /// <summary>
    /// These defaults apply while the money and power keys are unsaved.
    /// </summary>
    private const int startMoney = 300;
    private const int startPowerConstant = 5;

    public static bool isPopBigGiftDlg = false;
    public static bool isPopBarrGiftDlg = false;

    private static UserInstanse m_Instance;

    public LevelInfo[] LevelData;
    //当前选择关卡的布局, 下标0为最底行
    public Dictionary<int, PubbleRowInfo> PubbleAllRowInfo;

    //关卡前和触摸道具的选择状态, 只在内存中
    private Dictionary<SHOP_PROP_TYPE, bool> chosenProps = new Dictionary<SHOP_PROP_TYPE, bool>();
    private bool moveHeadState = false;
    private bool popNextMark = false;

    public static UserInstanse GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new UserInstanse();
        }
        return m_Instance;
    }

    private UserInstanse()
    {
        string[] lines = ResourceManager.LoadTxtFile("document/level");
        LevelData = new LevelInfo[lines.Length];
        // Levels 0 through MaxIndex are open. Because MaxIndex defaults to 0, level 0 is always
        // open.
        int maxIndex = GetMaxIndex();
        for (int i = 0; i < lines.Length; i++)
        {
            LevelInfo info = new LevelInfo(lines[i]);
            info.open = i <= maxIndex ? 1 : 0;
            info.star = PlayerPrefs.GetInt("BarrStar" + i, 0);
            info.getReward = PlayerPrefs.GetInt("BarrReward" + i, 0);
            LevelData[i] = info;
        }
        // Loads the layout of the saved choice, or level 0 if none is saved.
        PubbleAllRowInfo = LoadBarrRows(GetChooseBarrIndex());
    }

    private static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    #region levels

    public LevelInfo GetBarrInfoByIndex(int index)
    {
        if (index < 0 || index >= LevelData.Length)
        {
            return null;
        }
        return LevelData[index];
    }

    public int GetChooseBarrIndex()
    {
        return PlayerPrefs.GetInt("ChooseIndex", 0);
    }

    public void SetChooseIndex(int index)
    {
        Save("ChooseIndex", index);
        PubbleAllRowInfo = LoadBarrRows(index);
    }

    public int GetMaxIndex()
    {
        return PlayerPrefs.GetInt("MaxIndex", 0);
    }

    public int GetStarNumber(int from, int to)
    {
        int count = 0;
        // Sums a half-open range: from is clamped to 0 and to is capped at the table length. For
        // example, (0, 3) sums levels 0, 1 and 2.
        for (int i = Math.Max(0, from); i < to && i < LevelData.Length; i++)
        {
            count += LevelData[i].star;
        }
        return count;
    }

    /// <summary>
    /// Keeps the best star count, marks the 3-star reward taken, and opens the next level.
    /// </summary>
    public void SuccessSaveCurrentLevel(int starNum, int score)
    {
        // The chosen index must be in range, since LevelData is indexed directly.
        int index = GetChooseBarrIndex();
        LevelInfo info = LevelData[index];
        // Only a better result is stored. A replay with fewer stars changes nothing.
        if (starNum > info.star)
        {
            info.star = starNum;
            Save("BarrStar" + index, starNum);
        }
        // The reward flag is set once and never cleared here.
        if (starNum >= 3 && info.getReward == 0)
        {
            info.getReward = 1;
            Save("BarrReward" + index, 1);
        }
        int next = index + 1;
        // Opens the next level only when it exists and lies past the highest open level. It then
        // sets moveHeadState for the map.
        if (next < LevelData.Length && next > GetMaxIndex())
        {
            LevelData[next].open = 1;
            Save("MaxIndex", next);
            moveHeadState = true;
        }
    }

    /// <summary>
    /// Rows of a level's layout file, bottom row first: 10 space-separated cells, each "type" or
    /// "type,dye".
    /// </summary>
    private static Dictionary<int, PubbleRowInfo> LoadBarrRows(int index)
    {
        Dictionary<int, PubbleRowInfo> rows = new Dictionary<int, PubbleRowInfo>();
        // Layout files are 1-based, so level 0 reads document/barr1. Row keys follow the file's
        // line order.
        string[] lines = ResourceManager.LoadTxtFile("document/barr" + (index + 1));
        for (int i = 0; i < lines.Length; i++)
        {
            rows.Add(i, new PubbleRowInfo(lines[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
        }
        return rows;
    }

    //限制模式新增的两行随机普通颜色, 顶板随之上移两行
    public static Dictionary<int, PubbleRowInfo> GetRandomInfo()
    {
        Dictionary<int, PubbleRowInfo> rows = new Dictionary<int, PubbleRowInfo>();
        for (int row = 0; row < 2; row++)
        {
            string[] cells = new string[BubbleGenerate.rowPubbleNum];
            for (int i = 0; i < cells.Length; i++)
            {
                // The int overload of Random.Range excludes its upper bound, so the +1 lets red be
                // chosen.
                cells[i] = UnityEngine.Random.Range((int)PubbleColorType.PUBBLE_YELLOW_TYPE, (int)PubbleColorType.PUBBLE_RED_TYPE + 1).ToString();
            }
            rows.Add(row, new PubbleRowInfo(cells));
        }
        return rows;
    }

    #endregion

    #region map requests

    public bool GetMoveHeadState()
    {
        return moveHeadState;
    }

    public void CloseMoveHeadRequest()
    {
        moveHeadState = false;
    }

    //胜利后点击下一关: 选择下一关, 并在地图上弹出关卡前对话框
    public void OpenPopNextMark()
    {
        int next = GetChooseBarrIndex() + 1;
        // Does nothing unless the next level exists and is open.
        if (next < LevelData.Length && LevelData[next].open == 1)
        {
            SetChooseIndex(next);
            popNextMark = true;
        }
    }

    public void ReStartGameOpenPanel()
    {
        popNextMark = true;
    }

    public bool GetOpenNextMark()
    {
        return popNextMark;
    }

    public void ClosePopNextMark()
    {
        popNextMark = false;
    }

    #endregion

    #region props

    public int GetKindPropNum(SHOP_PROP_TYPE type)
    {
        return PlayerPrefs.GetInt("PropNum" + (int)type, 0);
    }

    /// <summary>
    /// Coins and power given as awards go to the money and the power.
    /// </summary>
    public void AddKindPropNum(SHOP_PROP_TYPE type, int num)
    {
        // Award coins and power are kept under their own keys, not under PropNum.
        if (type == SHOP_PROP_TYPE.AWARD_MONEY_TYPE)
        {
            AddPlayerMoney(num);
        }
        else if (type == SHOP_PROP_TYPE.SHOP_POWER_TYPE)
        {
            AddPlayerPower(num);
        }
        else
        {
            Save("PropNum" + (int)type, GetKindPropNum(type) + num);
        }
    }

    public void CutKindPropNum(SHOP_PROP_TYPE type, int num)
    {
        Save("PropNum" + (int)type, Math.Max(0, GetKindPropNum(type) - num));
    }

    /// <summary>
    /// true takes one and marks the prop chosen; false gives the one back and clears the mark.
    /// </summary>
    public void UseOrCancleBeforePropNum(SHOP_PROP_TYPE type, bool isUse)
    {
        if (isUse)
        {
            CutKindPropNum(type, 1);
            chosenProps[type] = true;
        }
        else if (IsUsedKindProp(type))
        {
            AddKindPropNum(type, 1);
            chosenProps[type] = false;
        }
    }

    public bool IsUsedKindProp(SHOP_PROP_TYPE type)
    {
        bool chosen;
        return chosenProps.TryGetValue(type, out chosen) && chosen;
    }

    public bool IsUseTouchProp()
    {
        // True while any one of the three touch props is chosen.
        return IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE) || IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE)
            || IsUsedKindProp(SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE);
    }

    public void UseFinishTouchProp(SHOP_PROP_TYPE type)
    {
        chosenProps[type] = false;
    }

    public void ResetBeforePropState()
    {
        chosenProps.Clear();
    }

    #endregion

    #region money

    public int GetPlayerMoney()
    {
        return PlayerPrefs.GetInt("PlayerMoney", startMoney);
    }

    public void AddPlayerMoney(int num)
    {
        Save("PlayerMoney", GetPlayerMoney() + num);
        DialogManager.ShowCorrectPlayerMoney();
    }

    public void UsePlayerMoney(int num)
    {
        Save("PlayerMoney", Math.Max(0, GetPlayerMoney() - num));
        DialogManager.ShowCorrectPlayerMoney();
    }

    #endregion

    #region power

    //体力上限, 大礼包提升为10
    public int powerConstant
    {
        get { return PlayerPrefs.GetInt("PowerConstant", startPowerConstant); }
        set { Save("PowerConstant", value); }
    }

    /// <summary>
    /// Adds the points regained since the saved time, one per powerRestoreSeconds, up to the cap.
    /// The saved time is set when power drops below the cap and moves on with each point regained.
    /// </summary>
    private int RestorePower()
    {
        int power = PlayerPrefs.GetInt("PlayerPower", startPowerConstant);
        // Regain runs only below the cap. Power above the cap is left as it is.
        if (power < powerConstant)
        {
            DateTime now = DateTime.Now;
            string saved = PlayerPrefs.GetString("PowerTime", string.Empty);
            // If no time is saved, counting starts now, and that time is saved even though nothing
            // is gained yet.
            DateTime from = saved == string.Empty ? now : new DateTime(long.Parse(saved));
            int gained = (int)((now - from).TotalSeconds / powerRestoreSeconds);
            if (gained > 0 || saved == string.Empty)
            {
                power = Math.Min(powerConstant, power + gained);
                // The saved time advances by whole periods only, so leftover seconds carry over.
                // For example, 4000 s after the saved time gives 2 points and moves the time on
                // 3600 s, leaving 400 s toward the next point.
                PlayerPrefs.SetString("PowerTime", from.AddSeconds((double)gained * powerRestoreSeconds).Ticks.ToString());
                Save("PlayerPower", power);
            }
        }
        return power;
    }

    public int GetPlayerPower()
    {
        return RestorePower();
    }

    //负数表示消耗体力(开始关卡时 -1)
    public void AddPlayerPower(int num)
    {
        int power = RestorePower();
        // At the cap the clock restarts now, so a point spent at full power takes the full 1800 s
        // to return.
        if (power >= powerConstant)
        {
            PlayerPrefs.SetString("PowerTime", DateTime.Now.Ticks.ToString());
        }
        // Clamped at 0. Additions may raise power above the cap.
        Save("PlayerPower", Math.Max(0, power + num));
    }

    public int GetSurpTime()
    {
        if (RestorePower() >= powerConstant)
        {
            return 0;
        }
        // Below the cap, RestorePower has already saved a time, so this key is set. For example,
        // 500 s after that time the method returns 1300.
        DateTime from = new DateTime(long.Parse(PlayerPrefs.GetString("PowerTime")));
        return Math.Max(0, (int)Math.Ceiling(powerRestoreSeconds - (DateTime.Now - from).TotalSeconds));
    }

    #endregion

    #region volume

    public float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat("MusicVolume", 1f);
    }

    public void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("MusicVolume", volume);
        PlayerPrefs.Save();
    }

    public float GetAudioVolume()
    {
        return PlayerPrefs.GetFloat("AudioVolume", 1f);
    }

    public void SetAudioVolume(float volume)
    {
        PlayerPrefs.SetFloat("AudioVolume", volume);
        PlayerPrefs.Save();
    }

    #endregion
}
