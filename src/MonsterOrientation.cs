/*
 * Monster facing; NONE is zero so unset reads NONE, LEFT 1, RIGHT 2.
 */
using UnityEngine;

public enum MonsterOrientation
{
	NONE = 0,
	LEFT,
	RIGHT
}
