/*
 * Game flow states numbered from NONE at 0 to ROTATE_DEVICE_ALERT at 16; inserting a member
 * renumbers every later one.
 */
using UnityEngine;

public enum GameState
{
	NONE,
	INITIALISING,
	SHOWING_CHARACTER_FLOOR_HIGHLIGHT,
	HANDLE_TAP_TO_CONTINUE,
	STARTED,
	PAUSED,
	LOST_LEVEL,
	LOST_MINI_GAME_1,
	WON_LEVEL,
	FINISHED_SURVIVAL_ROUND,
	FINISHED_SURVIVAL_GAME,
	FINISHED_SUB_MODE_IN_GAME,
	WON_GAME,
	TUTORIAL,
	HELP,
	LIVES_STORE,
	ROTATE_DEVICE_ALERT
};
