/*
 * Keeps a single persistent manager that queues notifications and shows them one at a time.
 * _AddNotification instantiates the prefab, fills it, parks it at (480, 1200) and appends it to
 * the list. Update acts only on the head of the list: in state NONE it positions and starts it, it
 * pauses or resumes it according to the pause flag, and in state ENDED it records an achievement
 * as shown, releases the notification and removes it. Other code sets the screen orientation
 * through CurrentScreenOrientation, which both this class and Notification read.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationManager : MonoBehaviour {
	public GameObject m_notificationPrefab;
	private List<Notification> m_notificationList;
	private LevelOrientation m_currentScreenOrientation;
	private bool m_pauseNotifications;
	
	public readonly float NOTIFICATION_BG_HEIGHT = 64;
	
	private static NotificationManager _instance	= null;
	
	/// <summary>
	/// The first instance to reach Start is kept across scene loads, and any later duplicate
	/// destroys itself. Instance stays null until that first Start has run.
	/// </summary>
	void Start () {
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else {
			Destroy(gameObject);
			return;	
		}
	}
	
	//Update is called once per frame
	void Update () {
		// At most one state change is made for the head item per frame. For example, Resume sets
		// NONE, and the next frame's Update restarts the animation.
		if(null != _instance &&  null != _instance.m_notificationList) {
			int count = _instance.m_notificationList.Count;
			if(count > 0) {
				Notification notification = m_notificationList[0];
				if(NotificationState.NONE == notification.State) {
					notification.SetDefaultPositionByOrientation(m_currentScreenOrientation);
					notification.StartAnimation();
				} else if(m_pauseNotifications && NotificationState.STARTED == notification.State) {
					notification.Pause();
				} else if(!m_pauseNotifications && NotificationState.PAUSED == notification.State) {
					notification.Resume();
				} else if(NotificationState.ENDED == notification.State) {
					Achievement achievement = notification.Achievement;
					// The achievement is marked as shown before the notification is released.
					if(Achievement.NONE != achievement) {
						AchievementsManager.CurrentAchievementsInfo.SetNotificationShownFor(achievement);
					}
					
					notification.Release();
					// Removing the head lets the next queued notification start on the following
					// frame.
					m_notificationList.RemoveAt(0);
				}
			}
		}
	}
		
	//Add Notification just with the notification type
	public void AddNotification(NotificationType type, string heading, string info) {
		_AddNotification(type, Achievement.NONE, heading, info);
	}
	
	//Add Notification with the achievement
	public void AddNotification(Achievement achievement) {
		_AddNotification(NotificationType.NONE, achievement, string.Empty, string.Empty);
	}
	
	private void _AddNotification(NotificationType type,Achievement achievement, string heading, string info) {
		// The list is created lazily on the first add.
		if(null == _instance.m_notificationList) {
			_instance.m_notificationList = new List<Notification>();
		}
		var obj = (GameObject)Instantiate(_instance.m_notificationPrefab);
		if(null != obj) {
			obj.transform.parent = this.gameObject.transform;
			Notification notification = (Notification)obj.GetComponent("Notification");
			// When the achievement is NONE, the type-based overload is used. When the type is
			// NONE, the achievement-based overload is used.
			if(Achievement.NONE == achievement) {
				notification.SetNotification(type, heading, info);
			}
			else if(NotificationType.NONE == type) {
				notification.SetNotification(achievement);
			}
			// The notification is parked at this position until Update moves it to the default
			// position on its turn.
			notification.SetPosition(480, 1200);
			m_notificationList.Add(notification);
		}
	}
	
	public void PauseNotificationDisplay(bool pause) {
		// A request arriving while the queue is empty is ignored. The PauseNotification property
		// sets the same flag without this check.
		if(null != m_notificationList && m_notificationList.Count > 0) {
			m_pauseNotifications = pause;	
		}		
	}
	
	#region properties

	public List<Notification> NotificationList {
		get {
			return m_notificationList;
		}
	}
	
	public LevelOrientation CurrentScreenOrientation {
		get {
			return m_currentScreenOrientation;	
		}
		set {
			m_currentScreenOrientation = value;
		}
	}

	public static NotificationManager Instance {
		get {
			return _instance;
		}
	}
	
	public bool PauseNotification {
		get {
			return m_pauseNotifications;	
		}
		set {
			m_pauseNotifications = value;
		}
	}

	#endregion
}
