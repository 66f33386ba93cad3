/*
 * Notification states; NONE is zero, then STARTED 1, PAUSED 2 and ENDED 3.
 */
using UnityEngine;

public enum NotificationState
{
	NONE,
	STARTED,
	PAUSED,
    ENDED,
}
