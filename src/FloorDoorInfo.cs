using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The doors of one floor while survival mode pairs and colours them: doorIndexList holds the
/// global door indexes firstDoorIndex .. endDoorIndex - 1, e.g. counts [2,3] give floor 0 the
/// doors 0, 1 and floor 1 the doors 2, 3, 4.
/// </summary>
public class FloorDoorInfo
{
	public int floor;
	// doors of this floor not paired yet
	public int doorsInFloor;
	public List<int> doorIndexList;

	public FloorDoorInfo(int floorIndex, int doors, int firstDoorIndex, int endDoorIndex)
	{
		floor = floorIndex;
		doorsInFloor = doors;
		doorIndexList = new List<int>();

		for (int i = firstDoorIndex; i < endDoorIndex; i++)
		{
			doorIndexList.Add(i);
		}
	}
}
