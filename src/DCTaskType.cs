using UnityEngine;

/// <summary>
/// 任务类型
/// </summary>
public enum DCTaskType {
	/// <summary>
	/// Codes start at 1, so a zero value matches no task type.
	/// </summary>
	DC_GuideLine = 1,       //引导线
	DC_MainLine = 2,		//主线
	DC_BranchLine = 3,		//支线
	DC_Daily = 4,			//日常
	DC_Activity = 5,		//活动
	DC_Other = 6            //其它
}
