/*
 * Looping sound effects numbered 0 to 2, with SPIDER_MOVEMENT explicitly set to zero.
 */
using UnityEngine;

public enum SfxLoopingFile
{
	SPIDER_MOVEMENT = 0,	
	TIME_END,
	TIME_END_POWERUP
}
