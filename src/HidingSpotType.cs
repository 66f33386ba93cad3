/*
 * Eighteen hiding spot kinds numbered 0 to 17; NONE comes last at 18, so zero means BEAR_HEAD.
 */
using UnityEngine;

public enum HidingSpotType
{
	BEAR_HEAD,
	BED,
	CABINET_BEDROOM,
	CABINET_LAB,
	CABINET_LIBRARY,
	CHAIR,
	CHEMISTRY_TABLE,
	CURTAINS,
	DINING_TABLE,
	FIRE_PLACE_1,
	FIRE_PLACE_2,
	FRAME,
	KNIGHT,
	METER,
	MOOSE_HEAD,
	SOFA_1,
	SOFA_2,
	STOVE,
	NONE,
};
