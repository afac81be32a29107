/*
 * Play modes with explicit values 1 through 9, so no member is 0 and a default-initialized field
 * matches none.
 */
using UnityEngine;

public enum PlayModelStyle{
	/*玩游戏的模式*/
	PLAY_NORMAL_STYLE = 1,
	
	PLAY_CHANLLENGE_STYLE = 2,
	
	PLAY_LIMIT_STYLE = 3,
	
	PLAY_NEW_STEP_NORMAL_STYLE = 4,	//新用户普通过关步数模式
	
	PLAY_NEW_TIME_NORMAL_STYPE = 5, //新用户普通过关时间模式
	
	PLAY_NEW_STEP_HELP_STYLE = 6,	//新用户辅助过关步数模式
	
	PLAY_NEW_TIME_HELP_STYLE = 7,	//新用户辅助过关时间模式
	
	PLAY_NEW_STEP_BOSS_STYLE = 8,	//boss模式的步数模式
	
	PLAY_NEW_TIME_BOSS_STYLE = 9,  //boss模式的时间模式
	
}
