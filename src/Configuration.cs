/*
 * Loads the tables under Resources/document through ResourceManager and serves their records by
 * 1-based row, by type or by a key field. The single instance is created on the first use of
 * Instance, and its field initializers parse every table at that moment. A missing table gives an
 * empty list, so lookups on it return null. Star gifts are kept as raw lines and parsed on each
 * call, so every caller gets its own StarGiftInfo. The last three static helpers return sprite
 * names, read scene objects or return null rather than table data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The configuration tables of Resources/document, one record a line. Lazy singleton.
/// </summary>
public class Configuration
{
    //从未赋值, 保持0
    public static int lastBarrIndex;

    private static Configuration m_Instance;
    public static Configuration Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new Configuration();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Field initializers run inside the private constructor, so the first Instance call reads
    /// every table. Each non-empty line becomes one record, and the record type parses its own
    /// fields.
    /// </summary>
    private List<ShopItemInfo> shopPropList = Load("shopprop", line => new ShopItemInfo(line));
    private List<ShopItemInfo> shopMoneyList = Load("shopmoney", line => new ShopItemInfo(line));
    private List<ShopItemInfo> bottomPropList = Load("bottomprop", line => new ShopItemInfo(line));
    private List<ShopItemInfo> beforePropList = Load("beforeprop", line => new ShopItemInfo(line));
    private List<ExplainItemInfo> explainList = Load("explain", line => new ExplainItemInfo(line));
    private List<LoginItemInfo> loginList = Load("login", line => new LoginItemInfo(line));
    private List<PushBubbleRuleInfo> pushRuleList = Load("pushrule", line => new PushBubbleRuleInfo(line));
    private List<ExtraInfo> extraList = Load("extra", line => new ExtraInfo(line));
    private List<GiftInfo> giftList = Load("gift", line => new GiftInfo(line));
    private List<StarCellInfo> starCellList = Load("starcell", line => new StarCellInfo(line));
    //星级宝箱每次新建, 因为GiftBox会修改其ownStarNum
    private string[] starGiftLines = ResourceManager.LoadTxtFile("document/stargift");

    private Configuration()
    {
    }

    //document/下的一个表, 每行一条
    private static List<T> Load<T>(string table, System.Converter<string, T> parse)
    {
        // A missing asset yields no lines, so the result is an empty list rather than null.
        return new List<string>(ResourceManager.LoadTxtFile("document/" + table)).ConvertAll(parse);
    }

    //1-based, 超出返回null
    private static T GetByIndex<T>(List<T> list, int index) where T : class
    {
        // For example, index 1 returns list[0], while 0 or Count+1 returns null.
        if (index < 1 || index > list.Count)
        {
            return null;
        }
        return list[index - 1];
    }

    private static ShopItemInfo GetByType(List<ShopItemInfo> list, SHOP_PROP_TYPE type)
    {
        // Returns the first record of that type, or null if there is none.
        return list.Find(item => item.shopPropType == type);
    }

    public ShopItemInfo GetShopPropInfoByIndex(int index)
    {
        return GetByIndex(shopPropList, index);
    }

    public ShopItemInfo GetShopMoneyInfoByIndex(int index)
    {
        return GetByIndex(shopMoneyList, index);
    }

    public ShopItemInfo GetBottomPropInfo(SHOP_PROP_TYPE type)
    {
        return GetByType(bottomPropList, type);
    }

    public ShopItemInfo GetBeforePropInfo(SHOP_PROP_TYPE type)
    {
        return GetByType(beforePropList, type);
    }

    public ShopItemInfo GetBarrFrontInfoByIndex(int index)
    {
        // Uses the same list as GetBeforePropInfo, but looks up by 1-based row instead of by type.
        return GetByIndex(beforePropList, index);
    }

    public ExplainItemInfo GetExplainInfoByIndex(int index)
    {
        return GetByIndex(explainList, index);
    }

    public LoginItemInfo GetLoginAwardInfoByIndex(int index)
    {
        // Matches on itemIndex, not on row position.
        return loginList.Find(item => item.itemIndex == index);
    }

    //一行一个关卡, 行数不够时用最后一行
    public PushBubbleRuleInfo GetCorrectPushRuleInfo()
    {
        // Each row is one level, and later levels reuse the last row. With 5 rules, level 2 gets
        // row 2 and level 7 gets row 4. With no rules the index becomes -1 and the list indexer
        // throws.
        int index = System.Math.Min(UserInstanse.GetInstance().GetChooseBarrIndex(), pushRuleList.Count - 1);
        return pushRuleList[index];
    }

    public static ExtraInfo GetExtraInfoByBarrIndex(int barrIndex)
    {
        return Instance.extraList.Find(item => item.barrIndex == barrIndex);
    }

    public static StarGiftInfo GetCorrectGiftInfo(int giftIndex)
    {
        // Parses line by line and stops at the first giftIndex match. Returns null if no line
        // matches.
        foreach (string line in Instance.starGiftLines)
        {
            StarGiftInfo info = new StarGiftInfo(line);
            if (info.giftIndex == giftIndex)
            {
                return info;
            }
        }
        return null;
    }

    public static GiftInfo GetCorrectGiftInfo(SHOP_PROP_TYPE type)
    {
        return Instance.giftList.Find(item => item.propType == type);
    }

    public static StarCellInfo GetCellGiftInfo(int cellIndex)
    {
        return Instance.starCellList.Find(item => item.cellIndex == cellIndex);
    }

    public static string GetKindPropSpriteName(SHOP_PROP_TYPE type)
    {
        switch (type)
        {
            case SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE: return "shop_huoqiu";
            case SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE: return "shop_shizi";
            case SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE: return "shop_chuizi";
            case SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE: return "shop_jingzhun";
            case SHOP_PROP_TYPE.SHOP_PROP_BRUSH_TYPE: return "shop_shuazi";
            case SHOP_PROP_TYPE.SHOP_PROP_COLOR_BUBBLE_TYPE: return "shop_caiqiu";
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE: return "shop_bushu";
            case SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE: return "shop_shijian";
            case SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE: return "shop_suoxian";
            case SHOP_PROP_TYPE.SHOP_CRUSH_TYPE: return "shop_chongji";
            case SHOP_PROP_TYPE.SHOP_POWER_TYPE: return "shop_tili";
            // Any type not listed gets this default sprite name.
            default: return "shop_jinbi";
        }
    }

    //地图滚动到该关卡(0-based)的节点高度
    public static Vector2 GetFocusVect2(int level)
    {
        // Map nodes are named by 1-based level, so level 0 looks up node "1".
        GameObject node = GameObject.Find("UI Root/Scroll View/guanka/" + (level + 1));
        if (node == null)
        {
            return Vector2.zero;
        }
        // Only the height is returned, clamped at 0. A missing node gives zero.
        return new Vector2(0, Mathf.Max(0, node.transform.localPosition.y));
    }

    //猫头移动的中间点, null为直线移动
    public static Vector3[] GetMiddleMovePos(int index)
    {
        return null;
    }
}
