/// <summary>
/// Session kinds; NONE is zero, the two minigames 1 and 2, QUEST_GAME 3, SURVIVAL_GAME 4.
/// </summary>
public enum SessionType
{
	NONE,
	MINIGAME_MATCH,
	MINIGAME_MEMORY,
	QUEST_GAME,
	SURVIVAL_GAME,
}
