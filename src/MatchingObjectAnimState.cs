/*
 * Matching object animation progress: NONE zero and the default, STARTED one, FINISHED two.
 */
using UnityEngine;

public enum MatchingObjectAnimState
{
	NONE = 0,
	STARTED,
	FINISHED
}
