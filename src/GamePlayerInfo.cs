/*
 * Keeps the player's progress and session choices as static state. Quest progress, best times,
 * ratings, survival high score and mute flags are saved in PlayerPrefs, while mode, level,
 * orientation and the other flags live only in static fields for the running session. One
 * MonoBehaviour instance, registered in Awake and kept across scene loads, owns two Hashtables
 * keyed 0 to 44 that cache per-level times and ratings. Start either seeds everything on first run
 * or rebuilds the tables from the saved strings, and each update method changes a table entry and
 * then rewrites the whole string to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class GamePlayerInfo : MonoBehaviour
{
///////////////////
// CONST
//////////////////	
	private const int MAX_QUEST_LEVELS = 45;
	public static int TotalQuestLevels{ get { return MAX_QUEST_LEVELS; } }
	
	private const int SURVIVAL_LEVEL_UNLOCK_AFTER = 14;
	public static int SurvivalModeUnlockAfter{ get { return SURVIVAL_LEVEL_UNLOCK_AFTER; } }
	
	private const int DEFAULT_TIME_VALUE = 999999;
	public static int DefaultQuestTime{ get { return DEFAULT_TIME_VALUE; } }
	
	private const int MAX_HORIZONTAL_FLOORS = 5;
	public static int MaxHorizontalFloors{ get { return MAX_HORIZONTAL_FLOORS; } }
	
	private const int MAX_VERTICAL_FLOORS = 7;
	public static int MaxVerticalFloors{ get { return MAX_VERTICAL_FLOORS; } }
	
	private const int MAX_FLOOR_BGS = 16;
	public static int MaxFloorBgs{ get { return MAX_FLOOR_BGS; } }
	
	public static string QUEST_MODE = "Quest";
	public static string SURVIVAL_MODE = "Survival";
	public static string DAY_SUB_MODE = "Day";
	public static string NIGHT_SUB_MODE = "Night";
	public static string HORIZONTAL_ORIENTATION = "Horizontal";
	public static string VERTICAL_ORIENTATION = "Vertical";
	
	public static string MUSIC_MUTE_STATUS = "MusicMuteStatus";
	public static string SFX_MUTE_STATUS = "SfxMuteStatus";
	
// INFO to be stored
	private static string RUNNING_GAME_FIRST_TIME = "RunningGameForFirstTime";
	private static bool RunningGameForFirstTime
	{
		get 
		{
			// GetInt returns 0 for a missing key, so a fresh install reads as a first run until
			// ResetInfo stores 1.
			return 0 == PlayerPrefs.GetInt(RUNNING_GAME_FIRST_TIME);
		}
	}
	
	/// <summary>
	/// Progress holds the next level to win, counted from 1, so a new player starts at 1 and the
	/// value reaches 46 once level 45 is won.
	/// </summary>
	private const int DEFAULT_LEVELS_COMPLETED = 1;
	private static string QUEST_LEVELS_COMPLETED = "QuestLevelsCompleted";
	public static bool QuestModeCompleted
	{ get{ return QuestLevelsCompleted > MAX_QUEST_LEVELS; } }
	public static int QuestLevelsCompleted
	{
		get { return PlayerPrefs.GetInt(QUEST_LEVELS_COMPLETED, DEFAULT_LEVELS_COMPLETED); }
		set { PlayerPrefs.SetInt(QUEST_LEVELS_COMPLETED, value); }
	}
	private static string QUEST_LEVELS_TIME = "QuestLevelsTime";
	public static string QuestModeTimes
	{
		get { return PlayerPrefs.GetString(QUEST_LEVELS_TIME); }
		set { PlayerPrefs.SetString(QUEST_LEVELS_TIME, value); }
	}
	private static string QUEST_LEVELS_RATING = "QuestLevelsRating";
	public static string QuestModeRatings
	{
		get { return PlayerPrefs.GetString(QUEST_LEVELS_RATING); }
		set { PlayerPrefs.SetString(QUEST_LEVELS_RATING, value); }
	}
	private static string SURVIVAL_SCORE = "SurvivalScore";
	public static int SurvivalScore
	{
		get { return PlayerPrefs.GetInt(SURVIVAL_SCORE, 0); }
		set { PlayerPrefs.SetInt(SURVIVAL_SCORE, value); }
	}
	public static bool MusicMuteStatus
	{
		// Stored as 1 or 0; a missing key reads as 0, so sound starts unmuted.
		get { return 1 == PlayerPrefs.GetInt(MUSIC_MUTE_STATUS); }
		set { PlayerPrefs.SetInt(MUSIC_MUTE_STATUS, value == true ? 1: 0); }
	}
	
	public static bool SfxMuteStatus
	{
		get { return 1 == PlayerPrefs.GetInt(SFX_MUTE_STATUS); }
		set { PlayerPrefs.SetInt(SFX_MUTE_STATUS, value == true ? 1: 0); }
	}
	
	/// <summary>
	/// From here on the fields live in memory only and start from these values on each launch;
	/// ResetInfo puts most of them back.
	/// </summary>
	private static string CURRENT_MODE_SELECTED = string.Empty;
	public static string CurrentModeSelected
	{
		get { return CURRENT_MODE_SELECTED; }
		set { CURRENT_MODE_SELECTED = value; }
	}
	
	private static string CURRENT_SUB_MODE_SELECTED = string.Empty;
	public static string CurrentSubModeSelected
	{
		get { return CURRENT_SUB_MODE_SELECTED; }
		set { CURRENT_SUB_MODE_SELECTED = value; }
	}
	
	private static int CURRENT_LEVEL_SELECTED = 0;
	public static int CurrentLevelSelected
	{
		get { return CURRENT_LEVEL_SELECTED; }
		set { CURRENT_LEVEL_SELECTED = value; }
	}
	
	private static string CURRENT_ORIENTATION_SELECTED = string.Empty;
	public static string CurrentOrientationSelected
	{
		get { return CURRENT_ORIENTATION_SELECTED; }
		set { CURRENT_ORIENTATION_SELECTED = value; }
	}
	
	private static string MONSTER_CAUGHT_SPRITE_FILE = string.Empty;
	public static string MonsterCaughtSpriteFile
	{
		get { return MONSTER_CAUGHT_SPRITE_FILE; }
		set { MONSTER_CAUGHT_SPRITE_FILE = value; }
	}
	
	private static SubScreenID SCREEN_TO_LOAD = SubScreenID.MainMenu;
	public static SubScreenID ScreenToLoad
	{
		get{ return SCREEN_TO_LOAD; }
		set{ SCREEN_TO_LOAD = value; }
	}
	
	private static bool UPDATE_QUEST_MODE_SELECTED = false;
	public static bool UpdateQuestModeToBeSelected
	{
		get{ return UPDATE_QUEST_MODE_SELECTED; }
		set{ UPDATE_QUEST_MODE_SELECTED = value; }
	}
	
	private static bool UPDATE_SURVIVAL_MODE_SELECTED = false;
	public static bool UpdateSurvivalModeToBeSelected
	{
		get{ return UPDATE_SURVIVAL_MODE_SELECTED; }
		set{ UPDATE_SURVIVAL_MODE_SELECTED = value; }
	}
	
	private static bool GOD_MODE = false;
	public static bool GodMode
	{
		get{ return GOD_MODE; }
		set{ GOD_MODE = value; }
	}
	
	private static bool NIGHT_MODE = false;
	public static bool NightMode
	{
		get{ return NIGHT_MODE; }
		set{ NIGHT_MODE = value; }
	}
	
	private static bool GREYSCALE_MODE = false;
	public static bool GreyscaleMode
	{
		get{ return GREYSCALE_MODE; }
		set{ GREYSCALE_MODE = value; }
	}
	
	private static bool UNLOCK_ALL_LEVELS = false;
	public static bool UnlockAllLevels
	{
		get{ return UNLOCK_ALL_LEVELS; }
		set{ UNLOCK_ALL_LEVELS = value; }
	}
	
	private static bool DISABLE_TUTORIALS = false;
	public static bool DisabledTutorials
	{
		get{ return DISABLE_TUTORIALS; }
		set{ DISABLE_TUTORIALS = value; }
	}
	
	private static bool SHOW_MORE_GAMES = false;
	public static bool ShowMoreGames
	{
		get{ return SHOW_MORE_GAMES; }
		set{ SHOW_MORE_GAMES = value; }
	}
	
	private static GamePlayerInfo _instance;
	void Awake()
	{
		// Only the first instance is registered and kept across scene loads; later copies are
		// never referenced by the static methods.
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			DisplayInfo();
		}
	}
	
	void Start()
	{
		// Both branches leave the two tables filled, and every static method that touches them
		// dereferences _instance, so this object's Awake must have run first.
		if(RunningGameForFirstTime)
		{
			ResetInfo();
			MusicMuteStatus = false;
			SfxMuteStatus = false;
		}
		else
		{
			LoadData();
		}
		DisplayInfo();
	}
	
	public static void ResetInfo()
	{
		// Storing the flag first makes every later launch take the LoadData path in Start.
		PlayerPrefs.SetInt(RUNNING_GAME_FIRST_TIME, 1);
		PlayerPrefs.SetInt(QUEST_LEVELS_COMPLETED, DEFAULT_LEVELS_COMPLETED);
		PlayerPrefs.SetString(QUEST_LEVELS_TIME, string.Empty);
		PlayerPrefs.SetString(QUEST_LEVELS_RATING, string.Empty);
		PlayerPrefs.SetInt(SURVIVAL_SCORE, 0);
		
		CURRENT_MODE_SELECTED = string.Empty;
		CURRENT_SUB_MODE_SELECTED = string.Empty;
		CURRENT_ORIENTATION_SELECTED = string.Empty;
		CURRENT_LEVEL_SELECTED = 0;
		GOD_MODE = false;
		NIGHT_MODE = false;
		GREYSCALE_MODE = false;
		DISABLE_TUTORIALS = false;
		SHOW_MORE_GAMES = false;
		MONSTER_CAUGHT_SPRITE_FILE = string.Empty;
		SCREEN_TO_LOAD = SubScreenID.MainMenu;
		UPDATE_QUEST_MODE_SELECTED = false;
		
		// Keys are 0-based level indexes 0 to 44, each holding 999999 as the no-time-yet value, so
		// any real time counts as a new best.
		if(null == _instance.m_questModeTimes)
		{
			_instance.m_questModeTimes = new Hashtable();
		}
		if(null != _instance.m_questModeTimes)
		{
			_instance.m_questModeTimes.Clear();
			for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
			{
				_instance.m_questModeTimes.Add(ctr, DEFAULT_TIME_VALUE);
			}
		}
		
		if(null == _instance.m_questRatings)
		{
			_instance.m_questRatings = new Hashtable();
		}
		if(null != _instance.m_questRatings)
		{
			_instance.m_questRatings.Clear();
			for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
			{
				_instance.m_questRatings.Add(ctr, string.Empty);
			}
		}
		
		DisplayInfo();
		// The saved strings were just emptied, so LoadData only refills the tables with the same
		// defaults.
		LoadData();
	}
	
	private static void LoadData()
	{
		string questModeTimes = QuestModeTimes;
		if(string.Empty == questModeTimes)
		{
			if(null != _instance.m_questModeTimes)
			{
				_instance.m_questModeTimes.Clear();
				for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
				{
					_instance.m_questModeTimes.Add(ctr, DEFAULT_TIME_VALUE);
				}
			}
		}
		else
		{
			// Each saved time ends with ';', so 45 values split into 46 parts; the final empty
			// part fails TryParse and is skipped. For example, "120;999999;" sets key 0 to 120 and
			// key 1 to 999999.
			string[] questModeTimesSplit = questModeTimes.Split(';');
			int index = 0;
			foreach(string time in questModeTimesSplit)
			{
				int value = DEFAULT_TIME_VALUE;
				if(int.TryParse(time, out value))
				{
					// Entries are written by position without clearing, so a part that does not
					// parse leaves that key's earlier value in place.
					_instance.m_questModeTimes[index] = value;
				}
				index++;
			}
		}
		
		string questModeRatings = QuestModeRatings;
		if(string.Empty == questModeRatings)
		{
			if(null != _instance.m_questRatings)
			{
				_instance.m_questRatings.Clear();
				for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
				{
					_instance.m_questRatings.Add(ctr, string.Empty);
				}
			}
		}
		else
		{
			// Ratings also end with '#', and no part is filtered here, so the trailing empty piece
			// is stored under key 45, beyond the keys 0 to 44 read elsewhere.
			string[] questModeRatingsSplit = questModeRatings.Split('#');
			int index = 0;
			foreach(string rating in questModeRatingsSplit)
			{
				_instance.m_questRatings[index] = rating;
				index++;
			}
		}
	}
	
	public static void DisplayInfo()
	{
	}
	
	/// <summary>
	/// Output has the form "t0;t1;...;t44;" with a separator after every value, which LoadData
	/// relies on when it skips the unparsable trailing part.
	/// </summary>
	private static string GetQuestModeTimes()
	{
		string questModeTimes = string.Empty;
		if(null != _instance.m_questModeTimes)
		{
			// joined by level (key) order, the order LoadData reads them back in
			for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
			{
				questModeTimes = questModeTimes + string.Empty + _instance.m_questModeTimes[ctr] + ";";
			}
		}
		return questModeTimes;
	}
	
	/// <summary>
	/// Ratings must not contain '#', because LoadData splits on it and an extra '#' would move
	/// every later level's rating up one key.
	/// </summary>
	private static string GetQuestModeRatings()
	{
		string questModeRatings = string.Empty;
		if(null != _instance.m_questRatings)
		{
			for(int ctr = 0; ctr < MAX_QUEST_LEVELS; ctr++)
			{
				questModeRatings = questModeRatings + string.Empty + _instance.m_questRatings[ctr] + "#";
			}
		}
		return questModeRatings;
	}
	
	private Hashtable m_questModeTimes = new Hashtable();
	private Hashtable m_questRatings = new Hashtable();
	
	/// <summary>
	/// Takes the level number counted from 1 and stores its time at key level - 1. Returns true
	/// only when the time beats the saved best, whether or not progress advanced.
	/// </summary>
	public static bool UpdateQuestModeLevelWon(int level, int timeTakenInSeconds, bool forNightMode, bool isMiniGameLevel)
	{
		bool updated = false;
		
		if(!QuestModeCompleted)
		{
			int currentLevelProgress = QuestLevelsCompleted;
			// Progress moves only when the won level is the current frontier, so replays never
			// advance it: with progress 7, winning level 7 sets 8, while winning level 3 leaves 7.
			if(level == currentLevelProgress)
			{
				QuestLevelsCompleted = level + 1;
				// The rating alert appears on the first win of every fifth level: 5, 10, ..., 45.
				if(0 == level % 5)
				{
					MarketingManager.ShowRatingAlertTwoButtons();
				}
			}
			// Progress above 14 means level 14 has been won; checking the achievement first keeps
			// it from being awarded twice.
			if(!AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(Achievement.SURVIVAL_MODE_UNLOCKED) && QuestLevelsCompleted > SURVIVAL_LEVEL_UNLOCK_AFTER)
			{
				AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(Achievement.SURVIVAL_MODE_UNLOCKED);
			}
		}
		
		if(null != _instance.m_questModeTimes)
		{
			// The unboxing cast needs an entry at level - 1, so level must lie in 1 to 45. This
			// check also runs after the quest is finished, so replays can still set new best
			// times.
			int currentTimeTaken = (int)_instance.m_questModeTimes[level - 1];
			if(timeTakenInSeconds < currentTimeTaken)
			{
				_instance.m_questModeTimes[level - 1] = timeTakenInSeconds;
				updated = true;
			}
		}
		
		if(updated)
		{
			// The times string is rewritten only when a best time changed; progress was already
			// saved by its own setter.
			QuestModeTimes = GetQuestModeTimes();
		}
		
		return updated;
	}
	
	/// <summary>
	/// Keeps only the first rating given for a level: once the entry at level - 1 is non-empty,
	/// later calls leave it unchanged and skip the save.
	/// </summary>
	public static void UpdateQuestModeRatings(int level, string ratingInfo)
	{
		bool updated = false;
		if(null != _instance.m_questRatings)
		{
			// The entry must exist, so level must be in 1 to 45, because CompareTo is called on
			// the value read here.
			string currentRatings = (string)_instance.m_questRatings[level - 1];
			if(currentRatings.CompareTo(string.Empty) == 0)
			{
				_instance.m_questRatings[level - 1] = ratingInfo;
				updated = true;
			}
		}
		
		if(updated)
		{
			QuestModeRatings = GetQuestModeRatings();
		}
	}
	
	public static bool UpdateSurvivalModeGameWon(int score, bool forNightMode, LevelOrientation orientation)
	{
		bool updated = false;
		int currentScore = 0;
		currentScore = SurvivalScore;
		// Only a strictly higher score is saved and posted to the leaderboard; a tie changes
		// nothing and returns false.
		if(score > currentScore)
		{
			SurvivalScore = score;
			updated = true;
			GameCenterIntegrator.Instance.PostSurvivalHighScoreToLeaderboard(score);
		}
		return updated;
	}
	
	/// <summary>
	/// Indexes the table directly with level, so callers pass the 0-based key (level number minus
	/// 1), unlike the update methods, which subtract 1 themselves.
	/// </summary>
	public static int GetQuestModeTime(int level, bool isNightMode)
	{
		int time = DEFAULT_TIME_VALUE;
		if(null != _instance.m_questModeTimes)
		{
			time = (int)_instance.m_questModeTimes[level];
		}
		return time;
	}
	
	/// <summary>
	/// Uses the same 0-based key as GetQuestModeTime; a level with no rating returns the empty
	/// string.
	/// </summary>
	public static string GetQuestModeRating(int level)
	{
		string rating = string.Empty;
		if(null != _instance.m_questRatings)
		{
			rating = (string)_instance.m_questRatings[level];
		}
		return rating;
	}
	
	/// <summary>
	/// Session-only like the fields above: not saved, and not cleared by ResetInfo.
	/// </summary>
	private static string m_sceneToLoad = string.Empty;
	public static string SceneToLoad
	{
		get{ return m_sceneToLoad; }
		set{ m_sceneToLoad = value; }
	}
}
