/*
 * Decides when to ask the player to rate the game and keeps that decision across sessions in
 * PlayerPrefs. Start keeps the first instance alive across scenes, loads every saved value into
 * the instance fields, then counts one more restart and writes everything back. Static methods
 * called from elsewhere raise the counters or set the rated and never-again flags.
 * UpdateAllGameRatingInfo compares the counters and the days elapsed against the MAX_ constants
 * and raises m_showRatingAlert. MarketingManager polls RatingAlertToBeShown each frame to show the
 * alert and reports a Rate answer back through UpdateRateNowPressed. The static members act on
 * _instance, so Start must have run before any of them is called.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////
///////////////////////////////////////////////////////////////////////

public class GameRatingManager : MonoBehaviour
{	
	// final variables
	private const int MAX_RESTARTED_COUNT		= 5;
	private const int MAX_MINIMIZED_COUNT		= 10;
	private const int MAX_TIMES_PRESSED_NOT_NOW	= 5;
	/// <summary>
	/// Compared with the gap TimeSession.GetTimeDuration reports in days between
	/// m_gameRatingStartDate and m_gameLastPlayedDate; a gap of one day or more raises the alert
	/// and restarts the window.
	/// </summary>
	private const double MAX_GAME_RATING_SHOWN_DURATION = 1; // number of days
	/// <summary>
	/// Unlike the other limits, reaching this one clears only the survival counter, not the
	/// restart, minimize and Not Now counters or the dates.
	/// </summary>
	private const int MAX_SURVIVAL_GAME_PLAYED_COUNT	= 5;
	
	// variables
	private bool m_ratedGame			= false;
	/// <summary>
	/// Set by UpdateNeverPressed. Once it is true, UpdateRateNowPressed,
	/// UpdateSurvivalGamePlayedCount, UpdateNotNowPressedCount and UpdateAllGameRatingInfo return
	/// at once, so UpdateAllGameRatingInfo never raises the alert again. The restart and minimize
	/// counts still grow, because their methods do not check it.
	/// </summary>
	private bool m_choseNotToRateGame	= false;
	private int m_restartedCount		= 0;
	private int m_minimizedCount		= 0;
	private int m_notNowPressedCount	= 0;
	private int m_survivalGamePlayedCount = 0;
	/// <summary>
	/// Not saved to PlayerPrefs, so it lasts only for this run. UpdateAllGameRatingInfo raises it,
	/// and MarketingManager clears it through RatingAlertToBeShown when it shows the alert.
	/// </summary>
	private bool m_showRatingAlert		= false;
	/// <summary>
	/// The date strings come from TimeSession.GetCurrentDateTime and are later handed back to
	/// TimeSession.GetTimeDuration, so they must stay in the format that method produces.
	/// </summary>
	private string m_gameInstalledDate  = string.Empty;
	private string m_gameRatingStartDate= string.Empty;
	private string m_gameLastPlayedDate = string.Empty;
	
	// constants to save in player prefs
	private const 	string  RATED_GAME                  = "GRM_RatedGame";
	/// <summary>
	/// Each key pairs with one private property in the Properties region. Renaming a key leaves the
	/// value already saved under the old name unread.
	/// </summary>
	private const  	string  CHOSE_NOT_TO_RATE_GAME       = "GRM_ChoseNotToRateGame";
	private const  	string  GAME_RESTARTED_COUNT        = "GRM_RestartedCount";
	private const  	string  GAME_MINIMIZED_COUNT        	= "GRM_MinimizedCount";
	private const   string  NOT_NOW_PRESSED_COUNT     	= "GRM_NotNowPressedCount";
	private const   string  SURVIVAL_GAME_PLAYED_COUNT	= "GRM_SurvivalGamePlayedCount";
	private const   string  GAME_INSTALLED_DATE			= "GRM_InstalledDate";
	private const	string  GAME_RATING_START_DATE      = "GRM_RatingStartDate";
	private const	string  GAME_LAST_PLAYED_DATE      	= "GRM_LastPlayedDate";
	
	// static member instance
	private static GameRatingManager _instance = null;	
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	void Start()
	{
		// Only the first instance is registered and initialised. A later copy returns here and
		// never loads or saves on its own, because the methods below work on _instance rather than
		// on this.
		if (null == _instance)
		{
			_instance = this;
			
			// Keeps the manager and its in-memory counters alive when scenes change, so Init runs
			// once for the kept instance.
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			return;
		}
		
		_instance.Init();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	void Update()
	{
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void Init()
	{
		// first load data from the save data
		LoadData();
		
		// Loading has to come first. Otherwise the increment would start from the field default of
		// 0, and the save would overwrite the stored total. Example: a stored count of 3 becomes 4
		// after this call.
		UpdateRestartedCount();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void LoadData()
	{
		// Copies every saved value into the fields. On a first run the counts read 0, the flags
		// read false and each date falls back to the current time.
		_instance.m_ratedGame 				= PlayerRatedGame;
		_instance.m_choseNotToRateGame 		= PlayerChoseNotToRateGame;
		_instance.m_restartedCount 			= GameRestartedCount;
		_instance.m_minimizedCount			= GameMinimizedCount;
		_instance.m_notNowPressedCount 		= NotNowPressedCount;
		_instance.m_survivalGamePlayedCount = SurvivalGamePlayedCount;
		_instance.m_gameInstalledDate		= GameInstalledDate;
		_instance.m_gameRatingStartDate		= GameRatingStartDate;
		_instance.m_gameLastPlayedDate		= GameLastPlayedDate;
		
		ShowInfo();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void SaveData()
	{
		// Writes every field back through the property setters. From the first save on, the
		// installed and rating dates are fixed, because later loads find them stored instead of
		// falling back to the current time.
		PlayerRatedGame 		= _instance.m_ratedGame;
		PlayerChoseNotToRateGame= _instance.m_choseNotToRateGame;
		GameRestartedCount		= _instance.m_restartedCount;
		GameMinimizedCount		= _instance.m_minimizedCount;
		NotNowPressedCount		= _instance.m_notNowPressedCount;
		SurvivalGamePlayedCount	= _instance.m_survivalGamePlayedCount;
		GameInstalledDate		= _instance.m_gameInstalledDate;
		GameRatingStartDate		= _instance.m_gameRatingStartDate;
		GameLastPlayedDate		= _instance.m_gameLastPlayedDate;
		
		ShowInfo();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void ShowInfo()
	{
		string info		= string.Empty;
		
		info += "\n";
		
		info += "\nPlayer rated game = " + _instance.m_ratedGame;
		info += "\nGame restarted count = " + _instance.m_restartedCount;
		info += "\nGame minimized count = " + _instance.m_minimizedCount;
		info += "\n'Not Now' pressed count = " + _instance.m_notNowPressedCount;
		info += "\n Survival game played count = " + _instance.m_survivalGamePlayedCount;
		info += "\nGame installed date = " + _instance.m_gameInstalledDate;
		info += "\nGame rating start date = " + _instance.m_gameRatingStartDate;
		info += "\nGame last played date = " + _instance.m_gameLastPlayedDate;
		
		info += "\n";
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void UpdateRestartedCount()
	{
		// Counts only while the game is unrated, but saves in either case.
		if (false == _instance.m_ratedGame)
		{
			_instance.m_restartedCount ++;
		}
		
		_instance.SaveData();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void UpdateMinimizedCount()
	{
		// Called from OnApplicationPause, which already filters out the pause caused by the rating
		// alert itself.
		if (false == _instance.m_ratedGame)
		{
			_instance.m_minimizedCount ++;
		}
		
		_instance.SaveData();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Mark user has pressed Rate this game button, take note of it
	/// </summary>
	public static void UpdateRateNowPressed()
	{
		// After Never again has been chosen, even an explicit Rate answer is ignored and nothing
		// is saved.
		if (_instance.m_choseNotToRateGame)
		{
			return;
		}
		
		if (false == _instance.m_ratedGame)
		{
			// The RATED_GAME achievement is checked first, so it is granted at most once.
			if (false == AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(Achievement.RATED_GAME))
			{
				AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(Achievement.RATED_GAME);
			}
			
			// take the user to rating URL
			MarketingManager.OpenRatingURL();
			// Set only after the rating link is opened. A later Rate press then skips both the
			// achievement and the link and only saves. Once rated, RatingAlertToBeShown always
			// reads false.
			_instance.m_ratedGame = true;
		}
		
		_instance.SaveData();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Mark user has played 5 survival games
	/// </summary>
	public static void UpdateSurvivalGamePlayedCount()
	{
		if (_instance.m_choseNotToRateGame)
		{
			return;
		}
		
		if (false == _instance.m_ratedGame)
		{
			// The new count stays in memory here and reaches PlayerPrefs on the next SaveData from
			// another path, such as UpdateAllGameRatingInfo or OnDestroy.
			_instance.m_survivalGamePlayedCount ++;
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Mark user has pressed Not Now text, take note of it
	/// </summary>
	public static void UpdateNotNowPressedCount()
	{
		if (_instance.m_choseNotToRateGame)
		{
			return;
		}
		
		if (false == _instance.m_ratedGame)
		{
			// Each press is saved at once, so the count survives a crash before the next threshold
			// check.
			_instance.m_notNowPressedCount ++;
		}
		
		_instance.SaveData();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Mark user has pressed Never again, take note of it (never ask user to rate it again)
	/// </summary>
	public static void UpdateNeverPressed()
	{
		// Has no rated-game check, so the flag is stored even after the game was rated.
		_instance.m_choseNotToRateGame = true;
		
		_instance.SaveData();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public void UpdateLastPlayedDuration()
	{
		if (false == _instance.m_ratedGame)
		{
			// UpdateAllGameRatingInfo calls this just before measuring the gap from
			// m_gameRatingStartDate, so the gap runs up to now.
			_instance.m_gameLastPlayedDate = TimeSession.GetCurrentDateTime();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static void UpdateAllGameRatingInfo()
	{
		if (_instance.m_choseNotToRateGame)
		{
			return;
		}
		
		if (false == _instance.m_ratedGame)
		{			
			// The checks run one after another in the same call. Any of the first four that fires
			// calls ResetRatingInfo, which zeroes the restart, minimize and Not Now counters, so
			// later checks see 0. Example: with 5 restarts and 7 Not Now presses, the first check
			// resets and the second sees 0 and does nothing.
			if (_instance.m_restartedCount >= MAX_RESTARTED_COUNT)
			{
				_instance.ResetRatingInfo();
				_instance.m_showRatingAlert = true;
			}
			
			if (_instance.m_notNowPressedCount >= MAX_TIMES_PRESSED_NOT_NOW)
			{
				_instance.ResetRatingInfo();
				_instance.m_showRatingAlert = true;
			}
			
			if (_instance.m_minimizedCount >= MAX_MINIMIZED_COUNT)
			{
				_instance.ResetRatingInfo();
				_instance.m_showRatingAlert = true;
			}
			
			_instance.UpdateLastPlayedDuration();
			// After a reset earlier in this call, both dates were just stamped with the current
			// time, so the gap is close to nothing. Otherwise it measures the days since the last
			// reset. Example: a start date two days back gives 2, which is at least 1, so the
			// window resets.
			double timeDiff = TimeSession.GetTimeDuration(_instance.m_gameRatingStartDate, _instance.m_gameLastPlayedDate, TimeSession.DurationType.IN_DAYS);
			
			if (timeDiff >= MAX_GAME_RATING_SHOWN_DURATION)
			{
				_instance.ResetRatingInfo();
				_instance.m_showRatingAlert = true;
			}
			
			if (_instance.m_survivalGamePlayedCount >= MAX_SURVIVAL_GAME_PLAYED_COUNT)
			{
				// Five survival games raise the alert and start that count over at 0. The other
				// counters and both dates are left as they are.
				_instance.m_survivalGamePlayedCount = 0;
				_instance.m_showRatingAlert = true;
			}
			
			// Saves only in the unrated branch; for a rated game this method leaves PlayerPrefs
			// untouched.
			_instance.SaveData();
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////

	private void ResetRatingInfo()
	{
		// Leaves the survival count, the installed date and both flags unchanged. Restamping the
		// start date is what makes the day check measure from the latest reset.
		_instance.m_restartedCount 			= 0;
		_instance.m_minimizedCount			= 0;
		_instance.m_notNowPressedCount 		= 0;
		
		_instance.m_gameRatingStartDate		= TimeSession.GetCurrentDateTime();
		_instance.m_gameLastPlayedDate		= TimeSession.GetCurrentDateTime();
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	public static bool RatingAlertToBeShown
	{
		get
		{
			// A rated game always reads false and ignores writes, so a leftover m_showRatingAlert
			// cannot reach MarketingManager through this property after rating.
			if (_instance.m_ratedGame)
			{
				return false;
			}
			
			return _instance.m_showRatingAlert;
		}
		
		set
		{
			if (_instance.m_ratedGame)
			{
				return;
			}
			
			_instance.m_showRatingAlert = value;
		}
	}
	
	#region Properties
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private bool PlayerRatedGame
	{
		get
		{
			// Booleans are stored as 1 or 0, and any other stored int reads as false.
			int value = PlayerPrefs.GetInt(RATED_GAME, 0);
			return (value == 1);
		}
		set
		{
			int intValue = (value == true) ? 1 : 0;
			PlayerPrefs.SetInt(RATED_GAME, intValue);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private bool PlayerChoseNotToRateGame
	{
		get
		{
			int value = PlayerPrefs.GetInt(CHOSE_NOT_TO_RATE_GAME, 0);
			return (value == 1);
		}
		set
		{
			int intValue = (value == true) ? 1 : 0;
			PlayerPrefs.SetInt(CHOSE_NOT_TO_RATE_GAME, intValue);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private int GameRestartedCount
	{
		get
		{
			return PlayerPrefs.GetInt(GAME_RESTARTED_COUNT, 0);	
		}
		set
		{
			PlayerPrefs.SetInt(GAME_RESTARTED_COUNT, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////

	private int GameMinimizedCount
	{
		get
		{
			return PlayerPrefs.GetInt(GAME_MINIMIZED_COUNT, 0);	
		}
		set
		{
			PlayerPrefs.SetInt(GAME_MINIMIZED_COUNT, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private int NotNowPressedCount
	{
		get
		{
			return PlayerPrefs.GetInt(NOT_NOW_PRESSED_COUNT, 0);	
		}
		set
		{
			PlayerPrefs.SetInt(NOT_NOW_PRESSED_COUNT, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private int SurvivalGamePlayedCount
	{
		get
		{
			return PlayerPrefs.GetInt(SURVIVAL_GAME_PLAYED_COUNT, 0);	
		}
		set
		{
			PlayerPrefs.SetInt(SURVIVAL_GAME_PLAYED_COUNT, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private string GameInstalledDate
	{
		get
		{
			// The fallback is evaluated on every read, so a date that has never been saved reads
			// as the time of that read.
			return PlayerPrefs.GetString(GAME_INSTALLED_DATE, TimeSession.GetCurrentDateTime());	
		}
		set
		{
			PlayerPrefs.SetString(GAME_INSTALLED_DATE, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private string GameRatingStartDate
	{
		get
		{
			return PlayerPrefs.GetString(GAME_RATING_START_DATE, TimeSession.GetCurrentDateTime());	
		}
		set
		{
			PlayerPrefs.SetString(GAME_RATING_START_DATE, value);
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private string GameLastPlayedDate
	{
		get
		{
			return PlayerPrefs.GetString(GAME_LAST_PLAYED_DATE, TimeSession.GetCurrentDateTime());	
		}
		set
		{
			PlayerPrefs.SetString(GAME_LAST_PLAYED_DATE, value);
		}
	}
	
	#endregion
	
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void OnApplicationPause(bool paused)
    {
		// During Not Now RATE Alert Box loosing Focus thus avoiding this
		if (null == _instance)
		{
			return;
		}
		
		// Once the game is rated, minimizes are no longer counted. A resume, where paused is
		// false, is never counted either.
		if (_instance.m_ratedGame)
		{
			return;
		}
		
		// ShowingAlertMessageNow is true while the native rating alert is open, so the pause it
		// triggers is not counted as a minimize.
		if (paused && (false == MarketingManager.ShowingAlertMessageNow))
		{
			_instance.UpdateMinimizedCount();
		}
    }

	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	
	private void OnDestroy()
	{
		// Saves the in-memory counters, including the survival count, which its own update method
		// does not save.
		_instance.SaveData();
	}
}
