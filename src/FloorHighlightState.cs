/*
 * Stages of floor highlighting, from NONE to ALL_DONE, with underlying values 0 to 3.
 */
using UnityEngine;

public enum FloorHighlightState
{
	NONE,
	SHOWING_CHARACTER_FLOOR,
	SHOWING_OTHER_FLOORS,
	ALL_DONE
}
