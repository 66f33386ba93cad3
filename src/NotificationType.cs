using UnityEngine;

public enum NotificationType
{
	/// <summary>
	/// NONE, at zero, is the only member, so any other value needs a cast.
	/// </summary>
	NONE,
}
