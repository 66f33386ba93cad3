/*
 * Four door states; DOOR_OPENING is zero, so it is the default value.
 */
using UnityEngine;

public enum DoorState
{
	DOOR_OPENING,
	DOOR_OPENED,
	DOOR_CLOSING,
	DOOR_CLOSED,
}
