/*
 * Two heroes, HARRY at 0 and LARRY at 1; NONE sits last at 2, not zero.
 */
using UnityEngine;

public enum HeroType
{
	HARRY,
	LARRY,
	NONE,
}
