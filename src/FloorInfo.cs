using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One floor of a level. monsterInfo and characterInfo always exist (empty, nothing present), as
/// LoadLevel reads both on every floor and survival mode fills them in on a few floors only.
/// </summary>
public class FloorInfo
{
	// 1..16, picks the floor image "floor_N" and its hiding spots
	public int floorBgIndex;
	public int doorsInFloor;
	// one character per door slot, '1' marks a door: 3 slots horizontal, 2 vertical
	public string doorPositionsInFloor;
	public List<DoorColor> doorColorList;
	public int hidingSpotsInFloor;
	public MonsterInfo monsterInfo;
	public CharacterInfo characterInfo;

	public FloorInfo()
	{
		floorBgIndex = 0;
		doorsInFloor = 0;
		doorPositionsInFloor = string.Empty;
		doorColorList = null;
		hidingSpotsInFloor = 0;
		monsterInfo = new MonsterInfo();
		characterInfo = new CharacterInfo();
	}
}
