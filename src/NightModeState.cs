using UnityEngine;

public enum NightModeState
{
	NONE,
	INITIALISE,
	SHOW,
	HIDE,
	WAIT,
	CHANGE_NIGHT_STATE,
	FADE_IN,
	FADE_OUT,
	FLICKER_STATE
}
