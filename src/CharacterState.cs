using UnityEngine;

/// <summary>
/// Declared in the order the door state machine runs (Character.UpdateCharacterState); the range
/// tests on SOURCE_DOOR_OPENING..SOURCE_DOOR_CLOSING and on the target-door states rely on it.
/// </summary>
public enum CharacterState
{
	IDLE,
	MOVING,
	MOVING_TO_DOOR_IN_FLOOR,
	WAITING_FOR_SOURCE_DOOR_TO_OPEN,
	SOURCE_DOOR_OPENING,
	SOURCE_DOOR_CLOSING,
	WAITING_FOR_TARGET_DOOR_TO_OPEN,
	TARGET_DOOR_OPENING,
	TARGET_DOOR_CLOSING,
	CAUGHT_HERO
}
