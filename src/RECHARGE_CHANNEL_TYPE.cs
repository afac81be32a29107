/*
 * Billing channel kinds, valued 0 to 3 in declaration order.
 */
using UnityEngine;

/*计费通道类型*/
public enum RECHARGE_CHANNEL_TYPE{
	RECHARGE_MM_TYPE,
	
	RECHARGE_JD_TYPE,
	
	RECHARGE_WO_TYPE,
	
	RECHARGE_AI_TYPE
}
