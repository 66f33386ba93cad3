/*
 * Six powerups numbered 1 to 6; NONE is zero and MAX, at 7, ends them.
 */
using UnityEngine;

public enum PowerupType
{
	NONE,
	SUGAR_RUSH,
	MONSTER_COSTUME,
	FREEZE,
	TELEPORTATION_HAT,
	TIME_STOPPER,
	CANDY_BASKET,
	MAX
}
