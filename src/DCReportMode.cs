using UnityEngine;

/// <summary>
/// 上报模式
/// </summary>
public enum DCReportMode {
	/// <summary>
	/// Numbering starts at 1, so a zero value names no report mode.
	/// </summary>
	DC_DEFAULT = 1,           //默认
	DC_AFTER_LOGIN = 2        //登录后
}
