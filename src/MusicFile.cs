/*
 * Four background music tracks numbered 0 to 3, with MAIN_MENU_BG at zero.
 */
using UnityEngine;

public enum MusicFile
{
	MAIN_MENU_BG,
	MINI_GAMES_BG,
	QUEST_BG,
	SURVIVAL_BG,
}
