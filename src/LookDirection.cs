/*
 * Look directions; NONE is zero and the default, then LEFT 1 and RIGHT 2.
 */
using UnityEngine;

public enum LookDirection
{
	NONE = 0,
	LEFT,
	RIGHT
}
