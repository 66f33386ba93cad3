using UnityEngine;

public enum NotificationType
{
	/// <summary>
	/// NONE stays at zero, the value of an unset notification.
	/// </summary>
	NONE,
	FIRST_ACHIEVEMENT,
	ACHIEVEMENT,
	TOURNAMENT,
}
