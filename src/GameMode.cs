/*
 * Game modes; NONE is zero so an unset mode reads NONE, QUEST 1, SURVIVAL 2.
 */
using UnityEngine;

public enum GameMode
{
	NONE,
	QUEST,
	SURVIVAL,
}
