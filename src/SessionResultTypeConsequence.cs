/*
 * Consequence values NEXT, RESTART, LEVEL_SELECTION and QUIT, numbered 1 to 4 after NONE at zero.
 */
using UnityEngine;

public enum SessionResultTypeConsequence
{
	NONE,
	NEXT,
	RESTART,
	LEVEL_SELECTION,
	QUIT
}
