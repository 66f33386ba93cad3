/*
 * A mini-game's state: none, in progress, won or lost, with values 0 to 3.
 */
using UnityEngine;

public enum MiniGameState
{
	NONE,
	IN_PROGRESS,
	WON,
	LOST
}
