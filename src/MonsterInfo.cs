using UnityEngine;
using System.Collections.Generic;

// Monsters of one floor; monsterList stays null until monsters are added.
public class MonsterInfo
{
	public int monsterCount;
	public bool monsterPresent;
	public List<MonsterType> monsterList;

	public MonsterInfo()
	{
		monsterCount = 0;
		monsterPresent = false;
		monsterList = null;
	}
}
