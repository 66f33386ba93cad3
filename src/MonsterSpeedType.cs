/*
 * Ten speed kinds numbered 0 to 9, ordered unlike MonsterType: SCARECROW_SPEED is 1, SCARECROW is
 * 5.
 */
using UnityEngine;

public enum MonsterSpeedType
{
	FRANKENSTEIN_SPEED,
	SCARECROW_SPEED,
	MUMMY_SPEED,
	GRIM_REAPER_SPEED,
	VAMPIRE_SPEED,
	JACK_O_LANTERN_SPEED,
	GHOST_SPEED,
	WEREWOLF_SPEED,
	VAMPIRE_BAT_SPEED,
	WITCH_SPEED
}
