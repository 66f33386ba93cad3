/*
 * Font slots numbered from BUTTON_FONT at 0 up to HUD_FONT_70 at 5.
 */
using UnityEngine;

public enum FontName
{
	BUTTON_FONT		= 0,
	DIALOG_FONT,
	HELP_FONT,
	HUD_FONT,
	HUD_SMALL_FONT,	
	HUD_FONT_70
}
