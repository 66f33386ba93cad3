using UnityEngine;

/// <summary>
/// Speeds in units per second and times in seconds, per character. Monsters move slower than
/// either hero, and slower still on tutorial levels.
/// </summary>
public class CharacterConstants
{
	// Indexed by MonsterType, FRANKENSTEIN to ZOMBIE.
	private static float[] MONSTER_SPEEDS = { 70.0f, 80.0f, 80.0f, 80.0f, 60.0f, 70.0f, 80.0f, 90.0f, 90.0f, 60.0f };
	private const float TUTORIAL_SPEED_FACTOR = 0.75f;
	private const float TIME_TO_STAY_IN_FLOOR = 8.0f;
	
	public static float GetSpeedToMove(CharacterType characterType, HeroType heroType, MonsterType monsterType, bool isTutorialLevel)
	{
		if(CharacterType.HERO == characterType)
		{
			return (HeroType.LARRY == heroType) ? Character.LARRY_NORMAL_SPEED : Character.HARRY_NORMAL_SPEED;
		}
		float speed = MONSTER_SPEEDS[(int)monsterType];
		if(isTutorialLevel)
		{
			speed *= TUTORIAL_SPEED_FACTOR;
		}
		return speed;
	}
	
	/// <summary>
	/// Seconds a monster walks on a floor before it heads for a door.
	/// </summary>
	public static float GetTimeToStayInFloor(MonsterType monsterType)
	{
		return TIME_TO_STAY_IN_FLOOR;
	}
	
	/// <summary>
	/// Seconds of walking before the monster's special behaviour; 0 for monsters without one.
	/// </summary>
	public static float GetTimeForChangingBehaviour(MonsterType monsterType)
	{
		switch(monsterType)
		{
			case MonsterType.GRIM_REAPER:
				return 6.0f;
			case MonsterType.SCARECROW:
			case MonsterType.VAMPIRE:
				return 5.0f;
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Seconds a temporary behaviour lasts: the scarecrow's freeze and the vampire's bat form.
	/// </summary>
	public static float GetTimeForBehaviourToEnd(MonsterType monsterType)
	{
		switch(monsterType)
		{
			case MonsterType.SCARECROW:
				return 2.0f;
			case MonsterType.VAMPIRE:
				return 3.0f;
		}
		return 0.0f;
	}
}
