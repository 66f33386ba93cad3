/*
 * Relative placements LEFT_OF, RIGHT_OF, ON and OTHER, numbered 1 to 4 after NONE at zero.
 */
using UnityEngine;

public enum RelativePosition
{
	NONE,
	LEFT_OF,
	RIGHT_OF,
	ON,
	OTHER
}
