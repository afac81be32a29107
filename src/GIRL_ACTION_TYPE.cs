/*
 * Lists the girl's action states, valued 0 to 6 in declaration order.
 */
using UnityEngine;


public enum GIRL_ACTION_TYPE{
	
	GIRL_IDL1_ACTION_TYPE,
	
	GIRL_IDL2_ACTION_TYPE,
	
	GIRL_SHOOT_ACTION_TYPE,
	
	GIRL_WIN_ACTION_TYPE,
	
	GIRL_LOSE_ACTION_TYPE,
	
	GIRL_SHOOT_TWO_ACTION_TYPE,
	
	GIRL_NO_ACTION_TYPE
}
