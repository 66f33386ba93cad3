/*
 * Door colors numbered 0 to 7, with COLOR_NONE at -1 and MAX at 8.
 */
using UnityEngine;

public enum DoorColor
{
	COLOR_NONE = -1,
	COLOR_BLUE,
	COLOR_CYAN,
	COLOR_GREEN,
	COLOR_PINK,
	COLOR_PURPLE,
	COLOR_RED,
	COLOR_WHITE,
	COLOR_YELLOW,
	MAX
}
