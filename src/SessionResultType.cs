/*
 * Session outcomes: NONE zero and the default, WON 1, LOST 2, TIME_UP 3.
 */
using UnityEngine;

public enum SessionResultType
{
	NONE,
	WON,
	LOST,
	TIME_UP
}
