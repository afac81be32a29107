/*
 * Lists game states in declaration order, valued 0 through 5.
 */
using UnityEngine;

public enum GameStateType {
	
	GAME_STATE_PREPARE,
	
	GAME_STATE_PLAYING,
	
	GAME_STATE_OTHER_PAUSE,
	
	GAME_STATE_PAUSE,
	
	GAME_STATE_WIN,
	
	GAME_STATE_GAMEOVER,
}
