/*
 * Hiding spot states: NORMAL at zero, the default, and HAS_CHARACTER at one.
 */
using UnityEngine;

public enum HidingSpotState
{
	NORMAL,
	HAS_CHARACTER
};
