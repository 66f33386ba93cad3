/*
 * Selects NONE at zero, ACHIEVEMENTS at 1 or LEADERBOARD at 2; unset values read NONE.
 */
using UnityEngine;

public enum GCType
{
	NONE,
	ACHIEVEMENTS,
	LEADERBOARD
}
