using UnityEngine;

/// <summary>
/// 游戏账户类型
/// </summary>
public enum DCAccountType {
	/// <summary>
	/// These explicit codes are the values sent to the analytics service, so keep each number
	/// fixed.
	/// </summary>
	DC_Anonymous = 0,		//匿名
	DC_Registered = 1,		//游戏
	DC_SianWeibo = 2,		//微博号
	DC_QQ = 3,				//QQ
	DC_TencentWeibo = 4,	//微博
	DC_ND91=5, 				//91帐号
	/// <summary>
	/// Codes 6 to 15 are reserved slots with generic names.
	/// </summary>
	DC_Type1 = 6,			//预留帐号类型1
	DC_Type2 = 7,			//预留帐号类型2
	DC_Type3 = 8,			//预留帐号类型3
	DC_Type4 = 9,			//预留帐号类型4
	DC_Type5 = 10,			//预留帐号类型5
	DC_Type6 = 11,			//预留帐号类型6
	DC_Type7 = 12,			//预留帐号类型7
	DC_Type8 = 13,			//预留帐号类型8
	DC_Type9 = 14,			//预留帐号类型9
	DC_Type10 = 15			//预留帐号类型10
}
