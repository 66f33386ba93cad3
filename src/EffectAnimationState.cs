/*
 * Effect animation progress; NONE is zero, then PLAYING is 1 and STOPPED is 2.
 */
using UnityEngine;

public enum EffectAnimationState
{
	NONE = 0,
	PLAYING,
	STOPPED
}
