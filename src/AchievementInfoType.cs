using UnityEngine;

public enum AchievementInfoType
{
	TITLE,
	PRE_EARNED_DESCRIPTION,
	EARNED_DESCRIPTION
}
