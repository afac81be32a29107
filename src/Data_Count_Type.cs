using UnityEngine;


/*游戏中的统计事件*/
public enum Data_Count_Type{
	/// <summary>
	/// This entry holds 0, so an unset field reads as no event.
	/// </summary>
	DATA_EVENT_NULL,
	
	/// <summary>
	/// Each item gets a TOUCH entry followed by a BUY_FIN entry. Numbering is implicit, so
	/// inserting an entry in the middle shifts every later code.
	/// </summary>
	BARR_BUTTON_TOUCH,	//点击过关按钮
	
	BARR_ENTER_TYPE,    //进入过关游戏
	
	BARR_PLAY_WIN,		//过关胜利
	
	BARR_PLAY_FAIL,		//过关失败
	
	BARR_PAUSE_BACK,	//过关中退出
	
	CHANGWAN_GIFT_TOUCH,	//点击厂丸礼包
	
	CHANGWAN_GIFT_BUY_FIN,	//完成购买厂丸礼包
	
	CHUANG_GIFT_TOUCH,		//点击创始人礼包
	
	CHUANG_GIFT_BUY_FIN,	//完成创始人礼包

	CHAOZHI_GIFT_TOUCH,		//点击超值礼包
	
	CHAOZHI_GIFT_BUYFIN,	//完成超值礼包
	
	GET_POWER_TOUCH,		//点击购买爱心
	
	GET_POWER_BUY_FIN,		//购买爱心成功
	
	XIAODUI_MONEY_TOUCH,	//点击购买小堆金币
	
	XIAODUI_MONEY_BUY_FIN,	//购买小堆金币成功
	
	DADUI_MONEY_TOUCH,		//点击购买大堆金币
	
	DADUI_MONEY_BUY_FIN,	//购买大堆金币成功
	
	XIAODAI_MONEY_TOUCH,	//点击购买小袋金币
	
	XIAODAI_MONEY_BUY_FIN,	//购买小袋金币成功
	
	DADAI_MONEY_TOUCH,		//点击购买大袋金币
	
	DADAI_MONEY_BUY_FIN,	//购买大袋金币成功
	
	FIRE_GOODS_TOUCH,		//点击购买火焰
	
	FIRE_GOODS_BUY_FIN,		//完成购买火焰
	
	CROSS_GOODS_TOUCH,		//点击购买十字令
	
	CROSS_GOODS_BUY_FIN,	//完成购买十字令
	
	RAINBOW_GOODS_TOUCH,	//点击购买彩虹果
	
	RAINBOW_GOODS_BUY_FIN,	//完成购买彩虹果
	
	SHOOTLINE_GOODS_TOUCH,	//点击购买超射线
	
	SHOOTLINE_GOODS_BUY_FIN,	//完成购买超射线
	
	KILLTU_GOODS_TOUCH,		//点击购买消除蜜豆
	
	KILLTU_GOODS_BUY_FIN,	//完成购买消除蜜豆
	
	ADDSTEP_GOODS_TOUCH,	//点击购买步数教鞭
	
	ADDSTEP_GOODS_BUY_FIN,	//完成购买步数教鞭
	
	ADDTIME_GOODS_TOUCH,	//点击购买时间教鞭
	
	ADDTIME_GOODS_BUY_FIN,	//完成购买时间教鞭
	
	CRUSH_GOODS_TOUCH,      //点击购买锤子
	
	CRUSH_GOODS_BUY_FIN,    //完成购买锤子
	
	/// <summary>
	/// The USE entries come after all purchase entries and take the next positional values.
	/// </summary>
	FIRE_GOODS_USE,         //使用火焰道具
	
	CROSS_GOODS_USE,        //使用灵光令道具
	
	RAINBOW_GOODS_USE,      //使用彩虹道具
	
	SHOOTLINE_GOODS_USE,    //使用超射线道具
	
	KILLTU_GOODS_USE,       //使用删除蜜豆道具
	
	ADDSTEP_GOODS_USE,      //使用加步数道具
	
	ADDTIME_GOODS_USE,      //使用加时间道具
	
	CRUSH_GOODS_USE,      	//使用锤子道具
	
}
/*道具的状态*/

public enum Data_GOODS_STATE{
	/// <summary>
	/// Matches the TOUCH, BUY_FIN and USE suffixes of the event names above, numbered 0 to 2.
	/// </summary>
	DATA_GOODS_TOUCH,
	
	DATA_GOODS_BUY_FIN,
	
	DATA_GOODS_USE
	
}
