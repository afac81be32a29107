/*
 * Sends game analytics through the DCAgent, DCEvent and DCVirtualCurrency SDK classes, and every
 * entry point first checks RechargeInstanse.IsAddDataEye and does nothing when it is false. The
 * MonoBehaviour side initialises the SDK from Start and reports process exit on going to the
 * background and on quit. The static methods can be called from anywhere without an instance.
 * CountGoodsEvent turns a shop item type and a goods state into a Data_Count_Type and hands it to
 * CountDataEyeEvent, which builds an event id plus a description string and sends them.
 * CountPayMoneyEvent reports a payment amount on its own path.
 */
using UnityEngine;

public class DataEyeManager : MonoBehaviour {

	/// <summary>
	/// Channel id given both at SDK initialisation and with every payment report, so the two are
	/// always tagged with the same channel.
	/// </summary>
	private static string DATA_EYE_CHANL_ID = "移动MM";

	/// <summary>
	/// Unity calls Start once, before the first frame this component is enabled; static counting
	/// calls made before that reach the SDK before initWithAppIdAndChannelId has been called here.
	/// </summary>
	void Start () {

		InitDataEye ();
	}

	/// <summary>
	/// Skips initialisation when the flag is off; the same flag guards every other method, so with
	/// it off no SDK call is made from this class.
	/// </summary>
	private void InitDataEye (){

		if (!RechargeInstanse.IsAddDataEye) {
			return;		
		}

		DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", DATA_EYE_CHANL_ID);
	}

	/// <summary>
	/// Maps one event type to an id string and a description and sends them as one event. Level
	/// events embed the one-based level number from GetChooseBarrIndex() behind a letter prefix per
	/// kind, so each level gets its own id: with a chosen index of 0, BARR_PLAY_WIN becomes
	/// "C1BARR_PLAY_WIN" and BARR_PLAY_FAIL "D1BARR_PLAY_FAIL". Every shop, gift and use id other
	/// than FIRE_GOODS_USE is a fixed string equal to the enum name.
	/// </summary>
	public static void CountDataEyeEvent( Data_Count_Type eventType ){
		
		if (!RechargeInstanse.IsAddDataEye) {
			return;		
		}

		// Stays 0 in the cases that don't need a level; only the five level cases and
		// FIRE_GOODS_USE overwrite it.
		int index = 0;

		string eventIdStr = string.Empty;

		string eventContent = string.Empty;

		// Enum values with no case here leave both strings empty, and nothing is sent below.
		switch (eventType) {
		case Data_Count_Type.BARR_BUTTON_TOUCH:
			
			// GetChooseBarrIndex is treated as zero-based; adding 1 makes the id read level 1 for
			// index 0.
			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			eventIdStr   = "A"+index.ToString()+"BARR_BUTTON_TOUCH";
			eventContent = "关卡开始按钮的点击";

			break;
		case Data_Count_Type.BARR_ENTER_TYPE:

			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			eventIdStr   = "B"+index.ToString()+"BARR_ENTER_TYPE";
			eventContent =  "关卡进入";
			
			break;
		case Data_Count_Type.BARR_PLAY_WIN:
			
			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			eventIdStr   = "C"+index.ToString()+"BARR_PLAY_WIN";
			eventContent =  "关卡胜利";
			
			break;
		case Data_Count_Type.BARR_PLAY_FAIL:
			
			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			eventIdStr   = "D"+index.ToString()+"BARR_PLAY_FAIL";
			eventContent =  "关卡失败";
			
			break;
		case Data_Count_Type.BARR_PAUSE_BACK:

			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			eventIdStr   = "E"+index.ToString()+"BARR_PAUSE_BACK";
			eventContent =  "关卡退出";

			break;
		case Data_Count_Type.CHANGWAN_GIFT_TOUCH:
			
			eventIdStr   = "CHANGWAN_GIFT_TOUCH";
			eventContent = "畅玩礼包的点击";
			
			break;	
		case Data_Count_Type.CHANGWAN_GIFT_BUY_FIN:
			
			eventIdStr   = "CHANGWAN_GIFT_BUY_FIN";
			eventContent = "畅玩礼包购买成功";
			
			break;	
		case Data_Count_Type.CHUANG_GIFT_TOUCH:
			
			eventIdStr   = "CHUANG_GIFT_TOUCH";
			eventContent = "闯关礼包的点击";
			
			break;
		case Data_Count_Type.CHUANG_GIFT_BUY_FIN:
			
			eventIdStr   = "CHUANG_GIFT_BUY_FIN";
			eventContent = "闯关购买成功";
			
			break;
		case Data_Count_Type.CHAOZHI_GIFT_TOUCH:
			
			eventIdStr   = "CHAOZHI_GIFT_TOUCH";
			eventContent = "超值礼包的点击";
			
			break;
		case Data_Count_Type.CHAOZHI_GIFT_BUYFIN:
			
			eventIdStr   = "CHAOZHI_GIFT_BUYFIN";
			eventContent = "超值购买成功";
			
			break;
		case Data_Count_Type.GET_POWER_TOUCH:
			
			eventIdStr   = "GET_POWER_TOUCH";
			eventContent = "补充体力点击";
			
			break;	
		case Data_Count_Type.GET_POWER_BUY_FIN:
			
			eventIdStr   = "GET_POWER_BUY_FIN";
			eventContent = "补充体力购买成功";
			
			break;
		case Data_Count_Type.XIAODUI_MONEY_TOUCH:
			
			eventIdStr   = "XIAODUI_MONEY_TOUCH";
			eventContent = "小堆金币点击";
			
			break;	
		case Data_Count_Type.XIAODUI_MONEY_BUY_FIN:
			
			eventIdStr   = "XIAODUI_MONEY_BUY_FIN";
			eventContent = "小堆金币购买成功";
			
			break;
		case Data_Count_Type.DADUI_MONEY_TOUCH:
			
			eventIdStr   = "DADUI_MONEY_TOUCH";
			eventContent = "大堆金币点击";
			
			break;	
		case Data_Count_Type.DADUI_MONEY_BUY_FIN:
			
			eventIdStr   = "DADUI_MONEY_BUY_FIN";
			eventContent = "大堆金币购买成功";
			
			break;
		case Data_Count_Type.XIAODAI_MONEY_TOUCH:
			
			eventIdStr   = "XIAODAI_MONEY_TOUCH";
			eventContent = "小袋金币点击";
			
			break;	
		case Data_Count_Type.XIAODAI_MONEY_BUY_FIN:
			
			eventIdStr   = "XIAODAI_MONEY_BUY_FIN";
			eventContent = "小袋金币购买成功";
			
			break;
		case Data_Count_Type.DADAI_MONEY_TOUCH:
			
			eventIdStr   = "DADAI_MONEY_TOUCH";
			eventContent = "大袋金币点击";
			
			break;	
		case Data_Count_Type.DADAI_MONEY_BUY_FIN:
			
			eventIdStr   = "DADAI_MONEY_BUY_FIN";
			eventContent = "大袋金币购买成功";
			
			break;
		case Data_Count_Type.FIRE_GOODS_TOUCH:
			
			eventIdStr   = "FIRE_GOODS_TOUCH";
			eventContent = "炸弹商品点击";
			
			break;	
		case Data_Count_Type.FIRE_GOODS_BUY_FIN:
			
			eventIdStr   = "FIRE_GOODS_BUY_FIN";
			eventContent = "炸弹商品购买成功";
			
			break;						
		case Data_Count_Type.CROSS_GOODS_TOUCH:
			
			eventIdStr   = "CROSS_GOODS_TOUCH";
			eventContent = "穿刺商品点击";
			
			break;	
		case Data_Count_Type.CROSS_GOODS_BUY_FIN:
			
			eventIdStr   = "CROSS_GOODS_BUY_FIN";
			eventContent = "穿刺商品购买成功";
			
			break;						
		case Data_Count_Type.RAINBOW_GOODS_TOUCH:
			
			eventIdStr   = "RAINBOW_GOODS_TOUCH";
			eventContent = "五彩石商品点击";
			
			break;	
		case Data_Count_Type.RAINBOW_GOODS_BUY_FIN:
			
			eventIdStr   = "RAINBOW_GOODS_BUY_FIN";
			eventContent = "五彩石商品购买成功";
			
			break;						
		case Data_Count_Type.SHOOTLINE_GOODS_TOUCH:
			
			eventIdStr   = "SHOOTLINE_GOODS_TOUCH";
			eventContent = "瞄准线商品点击";
			
			break;	
		case Data_Count_Type.SHOOTLINE_GOODS_BUY_FIN:
			
			eventIdStr   = "SHOOTLINE_GOODS_BUY_FIN";
			eventContent = "瞄准线商品购买成功";
			
			break;						
		case Data_Count_Type.KILLTU_GOODS_TOUCH:
			
			eventIdStr   = "KILLTU_GOODS_TOUCH";
			eventContent = "杀死小乌龟商品点击";
			
			break;	
		case Data_Count_Type.KILLTU_GOODS_BUY_FIN:
			
			eventIdStr   = "KILLTU_GOODS_BUY_FIN";
			eventContent = "杀死小乌龟商品购买成功";
			
			break;						
		case Data_Count_Type.ADDSTEP_GOODS_TOUCH:
			
			eventIdStr   = "ADDSTEP_GOODS_TOUCH";
			eventContent = "增加步数商品点击";
			
			break;	
		case Data_Count_Type.ADDSTEP_GOODS_BUY_FIN:
			
			eventIdStr   = "ADDSTEP_GOODS_BUY_FIN";
			eventContent = "增加步数商品购买成功";
			
			break;						
		case Data_Count_Type.ADDTIME_GOODS_TOUCH:
			
			eventIdStr   = "ADDTIME_GOODS_TOUCH";
			eventContent = "增加时间商品点击";
			
			break;	
		case Data_Count_Type.ADDTIME_GOODS_BUY_FIN:
			
			eventIdStr   = "ADDTIME_GOODS_BUY_FIN";
			eventContent = "增加时间商品购买成功";
			
			break;						
		case Data_Count_Type.CRUSH_GOODS_TOUCH:
			
			eventIdStr   = "CRUSH_GOODS_TOUCH";
			eventContent = "冲击波商品点击";
			
			break;	
		case Data_Count_Type.CRUSH_GOODS_BUY_FIN:
			
			eventIdStr   = "CRUSH_GOODS_BUY_FIN";
			eventContent = "冲击波商品购买成功";
			
			break;					
		case Data_Count_Type.FIRE_GOODS_USE:
			
			index = UserInstanse.GetInstance().GetChooseBarrIndex() + 1;
			// Unlike the other use events, this id is per level and has no letter prefix: a chosen
			// index of 2 gives "3FIRE_GOODS_USE". The other *_GOODS_USE ids carry no level number.
			eventIdStr   = index.ToString()+"FIRE_GOODS_USE";
			eventContent = "炸弹泡泡使用";
			
			break;	
		case Data_Count_Type.CROSS_GOODS_USE:
			
			eventIdStr   = "CROSS_GOODS_USE";
			eventContent = "穿刺泡泡使用";
			
			break;						
		case Data_Count_Type.RAINBOW_GOODS_USE:
			
			eventIdStr   = "RAINBOW_GOODS_USE";
			eventContent = "五彩石泡泡使用";
			
			break;						
		case Data_Count_Type.SHOOTLINE_GOODS_USE:
			
			eventIdStr   = "SHOOTLINE_GOODS_USE";
			eventContent = "瞄准线使用";
			
			break;						
		case Data_Count_Type.KILLTU_GOODS_USE:
			
			eventIdStr   = "KILLTU_GOODS_USE";
			eventContent = "杀死小乌龟使用";
			
			break;						
		case Data_Count_Type.ADDSTEP_GOODS_USE:
			
			eventIdStr   = "ADDSTEP_GOODS_USE";
			eventContent = "增加步数使用";
			
			break;						
		case Data_Count_Type.ADDTIME_GOODS_USE:
			
			eventIdStr   = "ADDTIME_GOODS_USE";
			eventContent = "增加时间使用";
			
			break;						
		case Data_Count_Type.CRUSH_GOODS_USE:
			
			eventIdStr   = "CRUSH_GOODS_USE";
			eventContent = "冲击波使用";
			
			break;						
		default:
			break;
		}

		// An eventType with no case here leaves the id empty and sends nothing.
		if (eventIdStr != string.Empty) {
			DCEvent.onEvent( eventIdStr, eventContent );
		}
	}

	/// <summary>
	/// Reports a completed payment of money, always with currency code CNY and tagged with
	/// DATA_EYE_CHANL_ID; the first argument is passed as an empty string. It builds no event id,
	/// so it does not depend on the level index.
	/// </summary>
	public static void CountPayMoneyEvent( float money ){
		
		if (!RechargeInstanse.IsAddDataEye) {
			return;		
		}

		DCVirtualCurrency.paymentSuccess (string.Empty, money, "CNY", DATA_EYE_CHANL_ID);
	}

	/// <summary>
	/// Translates a shop item and what happened to it into one Data_Count_Type, then delegates to
	/// CountDataEyeEvent, which checks the flag again and does the sending. countType starts at
	/// DATA_EVENT_NULL, which has no case in CountDataEyeEvent, so any combination not matched
	/// below ends as no event.
	/// </summary>
	public static void CountGoodsEvent( SHOP_PROP_TYPE markShopType, Data_GOODS_STATE state ){
		
		if (!RechargeInstanse.IsAddDataEye) {
			return;		
		}

		Data_Count_Type countType = Data_Count_Type.DATA_EVENT_NULL;

		// The four currency packs, power and the three gifts have only touch and bought branches,
		// so any other state keeps DATA_EVENT_NULL and sends nothing. The prop items end in a
		// plain else, so every state other than touch and bought counts as a use.
		switch (markShopType) {
		case SHOP_PROP_TYPE.SHOP_MONEY_ONE_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.XIAODUI_MONEY_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.XIAODUI_MONEY_BUY_FIN;
			}
			

			break;
		case SHOP_PROP_TYPE.SHOP_MONEY_TWO_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.DADUI_MONEY_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.DADUI_MONEY_BUY_FIN;
			}


			break;
		case SHOP_PROP_TYPE.SHOP_MONEY_THR_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.XIAODAI_MONEY_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.XIAODAI_MONEY_BUY_FIN;
			}

			break;
		case SHOP_PROP_TYPE.SHOP_MONEY_FOU_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.DADAI_MONEY_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.DADAI_MONEY_BUY_FIN; 
			}

			break;
		case SHOP_PROP_TYPE.SHOP_POWER_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.GET_POWER_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.GET_POWER_BUY_FIN;
			}
				
			break;
		case SHOP_PROP_TYPE.SHOP_BIG_GIFT_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.CHANGWAN_GIFT_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.CHANGWAN_GIFT_BUY_FIN;
			}
				
			break;
		case SHOP_PROP_TYPE.SHOP_SMALL_GIFT_TYPE:
				
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.CHUANG_GIFT_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.CHUANG_GIFT_BUY_FIN;
			}


			break;
		case SHOP_PROP_TYPE.SHOP_ONE_GIFT_TYPE:

			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.CHAOZHI_GIFT_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.CHAOZHI_GIFT_BUYFIN;
			}

			break;
		case SHOP_PROP_TYPE.SHOP_PROP_FIRE_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.FIRE_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.FIRE_GOODS_BUY_FIN;
			} else {
				// For example, SHOP_PROP_FIRE_TYPE with any state besides DATA_GOODS_TOUCH and
				// DATA_GOODS_BUY_FIN becomes FIRE_GOODS_USE, whose id then includes the current
				// level number.
				countType = Data_Count_Type.FIRE_GOODS_USE;
			}
			
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_CROSS_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.CROSS_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.CROSS_GOODS_BUY_FIN;
			} else {
				countType = Data_Count_Type.CROSS_GOODS_USE;
			}
			
			break;
		// This shop type is counted under the RAINBOW_* event types.
		case SHOP_PROP_TYPE.SHOP_PROP_HAMMAR_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.RAINBOW_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.RAINBOW_GOODS_BUY_FIN;
			} else {
				countType = Data_Count_Type.RAINBOW_GOODS_USE;
			}
			
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_SHOOTLINE_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.SHOOTLINE_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.SHOOTLINE_GOODS_BUY_FIN;
			} else {
				countType = Data_Count_Type.SHOOTLINE_GOODS_USE;
			}
			
			break;
		// No event is mapped for this item, so countType stays DATA_EVENT_NULL whatever the state;
		// SHOP_PROP_LOCKLINE_TYPE and any unlisted type behave the same.
		case SHOP_PROP_TYPE.SHOP_PROP_COLOR_BUBBLE_TYPE:

			
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_ADD_STEP_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.ADDSTEP_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.ADDSTEP_GOODS_BUY_FIN;
			} else {
				countType = Data_Count_Type.ADDSTEP_GOODS_USE;
			}
			
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_ADD_TIME_TYPE:
			
			if (state == Data_GOODS_STATE.DATA_GOODS_TOUCH) {
				countType = Data_Count_Type.ADDTIME_GOODS_TOUCH;				
			} else if (state == Data_GOODS_STATE.DATA_GOODS_BUY_FIN) {
				countType = Data_Count_Type.ADDTIME_GOODS_BUY_FIN;
			} else {
				countType = Data_Count_Type.ADDTIME_GOODS_USE;
			}
			break;
		case SHOP_PROP_TYPE.SHOP_PROP_LOCKLINE_TYPE:
			break;
		default:
			break;
		}

		// Reached in every case, including DATA_EVENT_NULL. The KILLTU_* and CRUSH_* event types
		// are never produced by this mapping and are counted only when CountDataEyeEvent is called
		// with them directly.
		CountDataEyeEvent (countType);
	}

	/// <summary>
	/// Tells the SDK the process is exiting when the app goes to the background, not when it
	/// comes back.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		
		if (!RechargeInstanse.IsAddDataEye || !pauseStatus) {
			return;		
		}

		DCAgent.onKillProcessOrExit();
	}

	/// <summary>
	/// On quit, the same onKillProcessOrExit call is made as when the app goes to the background,
	/// under the same flag.
	/// </summary>
	void OnApplicationQuit() {

		if (!RechargeInstanse.IsAddDataEye) {
			return;		
		}

		DCAgent.onKillProcessOrExit();
	}
}
