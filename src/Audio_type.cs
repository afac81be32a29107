/*
 * Names the sounds the game can ask for, numbered from zero in declaration order.
 */
using UnityEngine;

public enum AUDIO_TYPE{
	TOUCH_TYPE,
	
	COLLIDE_DIS_TYPE,
	
	WIN_TYPE,
	
	LOSE_TYPE,
	
	RAIN_TYPE,
	
	KILL_TYPE,
	
	FIRE_TYPE,
	
	ICE_TYPE,
	
	THUNDER_TYPE,
	
	START_TYPE,
	
	MONEY_TYPE,
	
	HELP_TYPE,
	
	GET_GOODS_TYPE,
	
	TWOLINE_TYPE,
	
	FOURLINE_TYPE,
	
	SIXLINE_TYPE,
	
	CROSS_TYPE,
	
	BOSS1_ATTACK_TYPE,
	
	BOSS2_ATTACK_TYPE,
	
	BOSS3_ATTACK_TYPE,
	
	BOSS_APPEAR_TYPE,
	
	BOSS_DEAD_TYPE,
	
	GREATE_TYPE,
	
	/// <summary>
	/// Last member, so its implicit value is 23.
	/// </summary>
	PERFECT_TYPE
}
