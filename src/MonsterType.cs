/*
 * Ten monsters numbered 0 to 9; NONE is -1 and MAX, at 10, counts them.
 */
using UnityEngine;

public enum MonsterType
{
	NONE = -1,
	FRANKENSTEIN,
	GHOST,
	GRIM_REAPER,
	JACK_O_LANTERN,
	MUMMY,
	SCARECROW,
	VAMPIRE,
	WEREWOLF,
	WITCH,
	ZOMBIE,
	MAX
}
