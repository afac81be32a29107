using UnityEngine;

/// <summary>
/// 性别
/// </summary>
public enum DCGender {
	/// <summary>
	/// Zero is the default, so an unset gender reads as unknown.
	/// </summary>
	DC_UNKNOWN = 0,			//未知
	DC_MALE = 1,			//男
	DC_FEMALE = 2			//女
}
