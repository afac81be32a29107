/*
 * Bridges in-app payments to the Android activity. RechargeFunc stores the shop item and the
 * success and fail callbacks, then calls the activity's PayGoods. The Java side answers through
 * PayResultSuccessMethod or PayResultFailMethod, which run the stored callback; a success with a
 * callback also records a finished-purchase event. Start must fetch the current activity into m_jo
 * before any call that uses it.
 */
using UnityEngine;

public class RechargeInstanse : MonoBehaviour {

	public delegate void RechargeSuccessDelegate();
	public delegate void RechargeFailDelegate();

	public RechargeSuccessDelegate rechargeSuccessDelegate;
	public RechargeFailDelegate rechargeFailDelegate;

	private string payResult = "未测试";
    public static RECHARGE_CHANNEL_TYPE Current_Channel_Type = RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE;
    public static RECHARGE_CHANNEL_TYPE Show_Channel_Type = RECHARGE_CHANNEL_TYPE.RECHARGE_AI_TYPE;

    public static bool IsAddDataEye = false;

	private static RechargeInstanse rechargeInstanse;

	public static RechargeInstanse GetInstance() {
		return rechargeInstanse;
	}

	void Awake() {
		rechargeInstanse = this;
	}

    private SHOP_PROP_TYPE markShopType;

    /// <summary>
    /// Each call replaces the previous callbacks, so only the most recent purchase request is
    /// answered.
    /// </summary>
    public void RechargeFunc(SHOP_PROP_TYPE type, RechargeSuccessDelegate successFunc, RechargeFailDelegate failFunc) {
        this.markShopType = type;
        this.rechargeSuccessDelegate = successFunc;
        this.rechargeFailDelegate = failFunc;

        PayGoodsByChannel(type);
    
    
    }
	
	// Use this for initialization
	void Start () {

        AndroidJavaClass jcls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_jo = jcls.GetStatic<AndroidJavaObject>("currentActivity");
	
	}

    AndroidJavaObject m_jo;

    void PayGoodsByChannel(SHOP_PROP_TYPE type) {
		//计费调用
        int tmpInt = (int)type - 10;
		// The item number sent is the enum value minus 10; for example, a type whose value is 12
		// is sent as 2.
		m_jo.Call("PayGoods",tmpInt);
    
    }

    public void PayResultSuccessMethod(string resultType) { 
        payResult = resultType;

        // The purchase event is counted only when a success callback is present.
        if (this.rechargeSuccessDelegate != null) {
            this.rechargeSuccessDelegate();

            DataEyeManager.CountGoodsEvent(markShopType, Data_GOODS_STATE.DATA_GOODS_BUY_FIN);
        }
    }

    public void PayResultFailMethod(string resultType) { 
        payResult = resultType;

        if (this.rechargeFailDelegate != null) {
            this.rechargeFailDelegate();
        }
    }


    /// <summary>
    /// Only the JD_TYPE channel asks the Java activity for the music state; every other channel
    /// returns true without touching m_jo.
    /// </summary>
    public bool isCanPlayMusic() {
        if (RechargeInstanse.Current_Channel_Type == RECHARGE_CHANNEL_TYPE.RECHARGE_JD_TYPE) {
            //京东渠道添加判断
            return m_jo.Call<bool>("GetMusicState", 1);
        
        }

        return true;
    
    }

    public void MoreGame() {
        m_jo.Call("MoreGameAction", 1);
    }

    public void BackGame() {
        m_jo.Call("BackGame", 1);
    
    }


    public void GetChannelHanlde(string channelType) {
        // int.Parse throws on text that is not numeric. Only Show_Channel_Type changes here;
        // Current_Channel_Type keeps its value.
        RechargeInstanse.Show_Channel_Type = (RECHARGE_CHANNEL_TYPE)(int.Parse(channelType));

        Debug.Log("LLLLLLLLLLLLLLLLLLLLLLLLLLLLL:" + channelType + "   KKKKKKKKK :" + (int)RechargeInstanse.Show_Channel_Type);
    }
	
}
