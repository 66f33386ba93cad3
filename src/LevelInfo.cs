using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level's layout as LevelParser reads it from Levels/Puzzle_N, or as survival mode builds it.
/// floorInfoList is 0-based: floor 1 (the top floor) is entry 0.
/// </summary>
public class LevelInfo
{
	public int candiesToCollect;
	public int currentLevel;
	public int floorsInLevel;
	public bool nightMode;
	// "3-star max;2-star max" seconds, kept as raw text
	public string levelRating;
	// NONE is -1, so it must be set here; a default field would read HORIZONTAL, and survival mode
	// picks a random orientation only while this is NONE.
	public LevelOrientation levelOrientation;
	public List<FloorInfo> floorInfoList;

	public LevelInfo()
	{
		RemoveAllInfo();
	}

	// clears the level, so the next survival round starts with no floors and no orientation
	public void RemoveAllInfo()
	{
		candiesToCollect = 0;
		currentLevel = 0;
		floorsInLevel = 0;
		nightMode = false;
		levelRating = string.Empty;
		levelOrientation = LevelOrientation.NONE;
		floorInfoList = new List<FloorInfo>();
	}
}
