/*
 * Builds one on-screen banner from a background sprite, an icon sprite and up to two text objects,
 * all parented under this component's own GameObject so that moving that object moves the whole
 * banner. A caller fills it with SetNotification, places it with SetPosition or
 * SetDefaultPositionByOrientation, then calls StartAnimation. The animation is an iTween chain:
 * slide down by the background height, wait, slide back up, then mark the state ENDED. The State
 * property is how an owner follows that progress. Pause stops the tweens and hides the parts, and
 * Resume repositions and shows them and resets the state to NONE so the owner can restart the
 * chain.
 */
using UnityEngine;

public class Notification : MonoBehaviour {
	/// <summary>
	/// The entry time is used as the duration of both the slide in and the slide out, in seconds.
	/// The display time is the delay between them, so one full cycle lasts 0.4 + 3.0 + 0.4 = 3.8
	/// seconds.
	/// </summary>
	private const float NOTIFICATION_ENTRY_TIME		= 0.4f;
	private const float NOTIFICATION_DISPLAY_TIME	= 3.0f;
	
	private gtSprite m_sprBackground;
	private gtSprite m_sprIcon;
	private GameObject m_notificationGO;
	private string m_textHeading;
	private string m_textInfo;
	private Text m_notificationHeading;
	private Text m_notificationInfo;
	private Vector2 m_position;
	private NotificationState m_state;
	private NotificationType  m_type;
	private Achievement m_achievement;
	/// <summary>
	/// This is the background sprite's height, captured in _SetNotification. It is both the tween
	/// distance and the half-offset used for the default position, so it stays 0 until a
	/// notification has been set.
	/// </summary>
	private float m_notification_BG_Height;

	public Notification() {
		Zero();
	}
	
	private void Zero() {
		m_position 	= Vector2.zero;
	}
	
	void Awake () {
		// This object is cached as the root that every sprite and text is parented to, and Release
		// destroys it last.
		m_notificationGO 			= this.gameObject;
		m_notificationGO.transform.position	= Vector3.zero;
	}
	
	//Releases the Notifications
	public void Release() {
		// The child sprites and texts are destroyed before the root. The null checks let a
		// notification whose parts were never created still be released.
		if(null != m_sprBackground) {
			Destroy(m_sprBackground.gameObject);
		}
		if(null != m_sprIcon) {
			Destroy(m_sprIcon.gameObject);
		}
		ReleaseText();
		Destroy(m_notificationGO);
	}
	
	//Releases the displayed Text
	public void ReleaseText() {
		if(null != m_notificationHeading) {
			Destroy(m_notificationHeading.TextGameObject);
		}
		if(null != m_notificationInfo) {
			Destroy(m_notificationInfo.TextGameObject);
		}
	}


	#region properties
	public NotificationState State {
		get {
			return m_state;
		}
	}
	#endregion
	
	//Set the Notification's Text and Icon
	public void SetNotification(Achievement achievement) {
		// The title and earned description come from AchievementUtils. The type is passed as NONE
		// so that the icon is chosen by the achievement.
		string heading 	= AchievementUtils.GetAchievementInfo (achievement, AchievementInfoType.TITLE);
		string info 	= AchievementUtils.GetAchievementInfo(achievement, AchievementInfoType.EARNED_DESCRIPTION);
		_SetNotification(NotificationType.NONE, achievement, heading, info);
	}
	
	public void SetNotification(NotificationType type, string textHeading, string textInfo) {
		_SetNotification(type, Achievement.NONE, textHeading,textInfo);
	}
	
	private void _SetNotification(NotificationType type, Achievement achievement, string textHeading, string textInfo) {
		m_type 	= type;
		m_achievement = achievement;
		m_sprBackground= gtSpriteManager.AddSprite(5, "notification_bg", 120);
		m_notification_BG_Height = m_sprBackground.height;
		
		string spriteFile = string.Empty;
		// The icon is chosen by achievement only when the type is NONE and an achievement is
		// given, and by type otherwise. Both lookups return "thumbs_up" for every input, so
		// spriteFile is not empty here.
		if(NotificationType.NONE == m_type && Achievement.NONE != achievement) {
			spriteFile = GetSpriteFile(achievement);
		}
		else {
			spriteFile = GetSpriteFile(type);
		}
		
		if(string.Empty != spriteFile) {
			m_sprIcon= gtSpriteManager.AddSprite(5, spriteFile, 121);
		}
		
		m_textHeading 	= textHeading;
		m_textInfo		= textInfo;
		float division	= GameConstants.COLOR_MULTIPLIER;
		// The heading colour channels are scaled by GameConstants.COLOR_MULTIPLIER, and the info
		// text is white.
		Color colorText = new Color(246 * division, 220 * division, 0 * division);
		// SetText reads the m_textHeading and m_textInfo fields rather than its string parameters,
		// so both fields must be assigned first, as on the two lines above.
		SetText(m_textHeading, m_textInfo, colorText, Color.white);
		
		// Parenting the sprites to the root is what lets the tweens on m_notificationGO carry them
		// along.
		m_sprBackground.gameObject.transform.parent 	= m_notificationGO.transform;
		m_sprIcon.gameObject.transform.parent 			= m_notificationGO.transform;
	}
	
	//Sets the desired position
	public void SetPosition(float x, float y) {
		// Worked example for SetPosition(480, 1200) on a non-iPad device: the background goes to
		// (480, 1200) and the icon to (40, 1217). The heading goes to (40 + icon width, 1220) and
		// the info to (40 + icon width, 1190). On iPad devices the icon x becomes 90 in horizontal
		// orientation and 0 otherwise.
		m_position.x = x;
		m_position.y = y;
		// Resetting the root's local position discards any displacement left by an earlier tween
		// before the parts are placed again.
		m_notificationGO.transform.localPosition = Vector3.zero;
		
		float margin	= 10;
		Vector2 iconPos = Vector2.zero;
		float offset = 0;
		float notificationGOOffset = 7;
		iconPos.x 	= 40;
		iconPos.y = y+margin + notificationGOOffset;
		if(Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice  || Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice ) {
			if(LevelOrientation.HORIZONTAL == NotificationManager.Instance.CurrentScreenOrientation)
				offset = 50;
			else
				offset = -40;
		}
		
		iconPos.x += offset;
		
		m_sprBackground.SetPos(m_position);
		m_sprIcon.SetPos(iconPos);
		
		Vector2 txtPos 	= Vector2.zero;
		txtPos.x		= iconPos.x + m_sprIcon.width;
		txtPos.y		= y+margin;
		
		if(null != m_notificationHeading) {
			m_notificationHeading.SetPosition(txtPos.x, txtPos.y+10);
		}
		if(null != m_notificationInfo) {
			// The scale is set to an absolute value rather than multiplied, so repeated
			// SetPosition calls do not shrink the info text further.
			m_notificationInfo.TextGameObject.transform.localScale = new Vector3(0.75f, 0.75f, 1);
			m_notificationInfo.SetPosition(txtPos.x, txtPos.y-20);
		}
	}
	
	public void SetPosition(Vector2 position) {
		SetPosition(position.x, position.y);
	}
	
	//Gets the default position based on the orientation
	public void SetDefaultPositionByOrientation(LevelOrientation orientation) {
		// Horizontal orientation gives (480, 640 + h/2) and vertical gives (320, 960 + h/2), plus
		// 88 on IPHONE_5. For example, with h = 64 in vertical orientation y is 992, or 1080 on
		// IPHONE_5. Any other orientation leaves (0, 0).
		Vector2 defaultPos 	= Vector2.zero;
		if(LevelOrientation.HORIZONTAL == orientation) {
			defaultPos.x	= 480;
			defaultPos.y	= 640 + m_notification_BG_Height * 0.5f;

		}
		else if(orientation == LevelOrientation.VERTICAL) {
			defaultPos.x	= 320;
			defaultPos.y	= 960 + m_notification_BG_Height * 0.5f;
			
			if(Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice)
				defaultPos.y	+= 88;

		}
		SetPosition(defaultPos);
	}
	
	//Sets the Notification's text
	private void SetText (string textHeading, string textInfo, Color textHeadingColor, Color textInfoColor) {
		// Any existing text objects are destroyed first so that repeated calls do not stack text.
		// An empty string skips creating that line.
		ReleaseText();
		if(string.Empty != m_textHeading) {
			m_notificationHeading = new Text(m_textHeading, FontName.HUD_FONT, 0, 1000, 121, textHeadingColor, gtTextAlignment.Left);
			m_notificationHeading.TextGameObject.transform.parent = m_notificationGO.transform;
		}
		if(string.Empty != m_textInfo) {
			m_notificationInfo = new Text(m_textInfo, FontName.HUD_SMALL_FONT, 0, 1000, 121, textInfoColor, gtTextAlignment.Left);
			m_notificationInfo.TextGameObject.transform.parent = m_notificationGO.transform;
		}
	}
	
	//Gets the Sprite name from Notification type
	private string GetSpriteFile(NotificationType type) {
		string strSprite = string.Empty;
		// Every listed case falls through to default, so every type yields "thumbs_up".
		switch(type) {
		case NotificationType.FIRST_ACHIEVEMENT:
		case NotificationType.ACHIEVEMENT:
		case NotificationType.TOURNAMENT:
		default:
			strSprite = "thumbs_up";
			break;
		}
		return strSprite;
	}
	
	//Gets the desired sprite name from Achievement
	private string GetSpriteFile(Achievement achievement) {
		string strSprite = string.Empty;
		switch(achievement) {
		
		default:
			strSprite = "thumbs_up";
			break;
		}
		return strSprite;
	}
	
	//Starts the Notification's Animation
	public void StartAnimation() {
		NotificationEntry();
	}
	
	private void NotificationEntry() {
		// STARTED is set before the tween starts. The root moves down by the background height,
		// and "ignoretimescale" keeps the motion running while Time.timeScale is 0. iTween calls
		// the "oncomplete" method by name on the target GameObject, which is how the private
		// NotificationDisplay gets reached.
		m_state = NotificationState.STARTED;
		
		iTween.MoveBy(m_notificationGO, 
					  iTween.Hash("name", "Notification_Move_In", "y", -m_notification_BG_Height, "time", 
					 			NOTIFICATION_ENTRY_TIME, "easetype", "linear", 
					 			"oncomplete", "NotificationDisplay", "ignoretimescale",true));	
	}
	
	private void NotificationDisplay() {
		// This tween waits the display time and then moves the root back up by the same height, so
		// the net movement is zero. It does not set "ignoretimescale", so its delay and motion
		// follow Time.timeScale.
		iTween.MoveBy(m_notificationGO, 
					  iTween.Hash("name", "Notification_Move_In", "y", m_notification_BG_Height, "time", 
					 			NOTIFICATION_ENTRY_TIME, "delay", NOTIFICATION_DISPLAY_TIME, "easetype", "linear", 
					 			"oncomplete", "NotificationExit"));		
	}
	
	private void NotificationExit() {
		// ENDED is the signal the owner watches for before releasing this notification.
		m_state = NotificationState.ENDED;
	}
	
	//Hides the Notification
	private void HideNotification(bool hide) {
		// The texts take an inverted "show" flag, while the sprites take the hide flag directly.
		if(null != m_notificationHeading)
			m_notificationHeading.Show(!hide);
		if(null != m_notificationInfo)
			m_notificationInfo.Show(!hide);
		m_sprBackground.hidden 	= hide;
		m_sprIcon.hidden 		= hide;
	}
	
	//Pauses the displaying the notification
	public void Pause() {
		// Stopping the tweens also drops the pending "oncomplete" chain, so a paused notification
		// does not reach ENDED.
		iTween.Stop(m_notificationGO);
		HideNotification(true);
		m_state = NotificationState.PAUSED;
	}
	
	//Resumes the displaying of the notification
	public void Resume()  {
		// Moving back to the default position also zeroes the root's offset from the interrupted
		// tween. Setting NONE lets the owner restart the animation from the entry step.
		SetDefaultPositionByOrientation(NotificationManager.Instance.CurrentScreenOrientation);
		HideNotification(false);
		m_state = NotificationState.NONE;
	}
	
	/// <summary>
	/// This is Achievement.NONE for notifications created by type.
	/// </summary>
	public Achievement Achievement {
		get {
			return m_achievement;
		}
	}
}
