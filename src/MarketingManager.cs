/*
 * Runs the marketing screens that persist across scenes: the more-games panel and the native rate
 * alert. Update drives the MoreGames panel each frame and clears m_isShowingSomeScreen when the
 * panel reports it closed. It also polls GameRatingManager.RatingAlertToBeShown and shows the
 * two-button alert once for each raised flag. The alert's answer arrives through the
 * EtceteraAndroidManager.alertButtonClickedEvent handler, which clears ShowingAlertMessageNow and
 * passes a Rate press on to GameRatingManager. Most static members read _instance directly, so
 * they need Start to have run on the first instance.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////

[System.Serializable]
public class MarketingManager : MonoBehaviour
{
	// member variables
	private bool 	m_isShowingSomeScreen	= false;
	private bool	m_showingAlertMessageNow= false;
	/// <summary>
	/// Start builds a MoreGames here only when the field is null, while OnLevelWasLoaded always
	/// replaces it.
	/// </summary>
	public MoreGames   m_moreGames;
	
	// static member instance
	private static MarketingManager _instance = null;
	
	private static string  APP_RATING_LINK      = "market://details?id=com.qualenex.spookytreats";
	private static string  FACEBOOK_LIKE_LINK   = GameConstants.SPOOKY_TREATS_FACEBOOK_LINK;
	
	/// <summary>
	/// RATE_TEXT is both the alert's button label and the value AlertButtonClicked compares
	/// against, so the two uses must stay equal.
	/// </summary>
	public static string RATE_TEXT          = "Rate";
	public static string NOT_NOW_TEXT       = "Not now";
	public static string NEVER_TEXT         = "Never again";
	public static string CANCEL_TEXT		= "Cancel";
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////

	void Start()
	{
		// Keeps the first instance across scenes; later copies are destroyed before resetting any state.
		if (_instance == null)
		{
			_instance = this;
			
			// Only the kept instance subscribes to the alert-answer event just below, so each
			// answer reaches AlertButtonClicked once.
			DontDestroyOnLoad (this.gameObject);
			
			// the answer to the rating alert
			EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
		}
		else
		{
			Destroy (this.gameObject);
			return;
		}
		
		if (null == m_moreGames)
		{
			m_moreGames = new MoreGames();
		}
				
		_instance.m_isShowingSomeScreen = false;
		
		// No ALERT msg -- NO ALERT MSG
		_instance.m_showingAlertMessageNow = false;
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	void Update()
	{
		if (_instance != null)
		{
			// update more games
			if (_instance.m_moreGames != null)
			{
				if (_instance.m_moreGames.Update() == true)
				{
					_instance.m_isShowingSomeScreen = false;
				}
				
				// rating alert
				if (GameRatingManager.RatingAlertToBeShown == true)
				{
					// The flag is cleared before the alert is shown, so the alert does not open
					// again on the next frame. The poll sits inside the m_moreGames check, so it
					// runs only while a MoreGames object exists.
					GameRatingManager.RatingAlertToBeShown = false;
					
					ShowRatingAlertTwoButtons();
				}
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static void ShowMoreGames(bool show, LevelOrientation orientation)
	{
		bool hasMoreGames = true;
		if (_instance.m_moreGames != null)
		{
			_instance.m_moreGames.Show(show, orientation);
		}
		else
		{
			hasMoreGames = false;
		}
		
		// When m_moreGames is null, m_isShowingSomeScreen is left unchanged for both show and
		// hide.
		if ((show) && (hasMoreGames))
		{
			_instance.m_isShowingSomeScreen = true;
		}
		else if ((!show) && (hasMoreGames))
		{
			_instance.m_isShowingSomeScreen = false;	
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static bool IsShowingMarketingScreen
	{
		get
		{
			// Unlike the other static members, this one checks for null, so it can be read before
			// any MarketingManager has started.
			if (null == _instance)
			{
				return false;
			}
			
			return _instance.m_isShowingSomeScreen;
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static void ShowRatingAlertTwoButtons()
	{
		// Set before the native alert so OnApplicationPause ignores the pause it causes; the
		// alert's answer (AlertButtonClicked) sets it back to false.
		ShowingAlertMessageNow = true;
		// The title and message are built from GameConstants.APP_NAME. The two buttons use
		// RATE_TEXT and CANCEL_TEXT, which are the labels AlertButtonClicked later receives.
		EtceteraAndroid.showAlert( "Rate " + GameConstants.APP_NAME, "If you like " + GameConstants.APP_NAME + ", please rate it. Thanks!", RATE_TEXT, CANCEL_TEXT );
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static void ShowRatingAlertThreeButtons()
	{
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static void ShowRatingAlertThanks()
	{
	}

	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static bool ShowingAlertMessageNow
	{
		get
		{
			// Needs the first MarketingManager to have started.
			// GameRatingManager.OnApplicationPause reads it on every pause while the game is
			// unrated.
			return _instance.m_showingAlertMessageNow;
		}
		
		set
		{
			_instance.m_showingAlertMessageNow = value;
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	// Rate takes the player to the rating link and marks the game rated; Cancel only closes it.
	private void AlertButtonClicked(string buttonText)
	{
		// Cleared for every answer, Cancel included, so the next pause counts as a minimize again.
		ShowingAlertMessageNow = false;
		
		if (buttonText == RATE_TEXT)
		{
			GameRatingManager.UpdateRateNowPressed();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	// opens the RATING link
	public static void OpenRatingURL()
	{
		// GameRatingManager.UpdateRateNowPressed calls this only while the game is still unrated.
		Application.OpenURL(APP_RATING_LINK);
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	// opens the FACEBOOK like link
	public static void OpenFacebookLikeURL()
	{
		Application.OpenURL(FACEBOOK_LIKE_LINK);
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void OnDestroy()
	{
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void OnLevelWasLoaded(int level)
	{
		// Each scene load drops the old MoreGames reference and makes a new, empty one, so its
		// sprites and buttons are built again on the next Show.
		m_moreGames 	= null;
		
		if (null == m_moreGames)
		{
			m_moreGames = new MoreGames();
		}
	}
}
