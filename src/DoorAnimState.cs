/*
 * Door animation progress; NONE is zero, so an unset field reads NONE.
 */
using UnityEngine;

public enum DoorAnimState
{
	NONE = 0,
	STARTED,
	FINISHED
}
