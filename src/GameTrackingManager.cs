/*
 * Records the play sessions of one app run and appends them to a CSV file on quit. A single
 * persistent instance, chosen in Awake, bumps a run counter kept in PlayerPrefs and owns one
 * GameSession. Game code adds level sessions through the static AddSession, fills the shared
 * CurrentSessionLevelInfo and stops the sessions itself. OnApplicationQuit closes a still-running
 * session as QUIT, stops the game clock, and writes a header for a new file, a game-session row
 * and one row per session.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;

public class GameTrackingManager : MonoBehaviour {
	
	private const string FIELD_DELIMITER = ";";
	private const string TEXT_DELIMITER = "\"";


	/// <summary>
	/// Set by the first Awake; every static member dereferences it, so none of them may be called
	/// before that Awake has run.
	/// </summary>
	public static GameTrackingManager _instance;

	private GameSession m_gameSession;
	private Session m_currentSession;
	private SessionLevelInfo m_currentSessionLevelInfo;
	private long m_currentSessionCount;
	private static string GAME_SESSIONS_COUNT = "GameSessionsCount";

	private string GAME_TRACKING_FILE_NAME = "game_tracking.csv";
	private string NEW_LINE = Environment.NewLine;


	void Awake () {
		// Only the first instance survives scene loads and initializes. Later copies return early
		// and stay in the scene, and their this != _instance checks make Start and
		// OnApplicationQuit ignore them.
		if( null == _instance ){
			_instance = this;
			DontDestroyOnLoad( gameObject );
		}
		else{
			return;
		}
		
		Init();
	}
	
	
	/// <summary>
	/// The stored count is read, incremented and written back here, so the next run gets a new
	/// number even if the app ends without OnApplicationQuit.
	/// </summary>
	void Init(){
		_instance.m_currentSessionCount = CurrentSessionCount;
		IncrementSessionCount();
		CurrentSessionCount = _instance.m_currentSessionCount;
		PlayerPrefs.Save();
		// The incremented count becomes this run's number: a stored "4" gives run 5, and that
		// value is saved before the GameSession is built.
		_instance.m_gameSession = new GameSession(m_currentSessionCount);
		_instance.m_currentSessionLevelInfo = new SessionLevelInfo();
	}
	
	
	void Start () {
		if( this != _instance ){
			return;
		}
		_instance.m_gameSession.Start();
	}
	
	
	void Update () {
	
	}
	
	
	/// <summary>
	/// Creates a new level session and makes it the current one, replacing the previous reference.
	/// It returns true once GameSession hands back a session, and the caller still has to start
	/// that session.
	/// </summary>
	public static bool AddSession()
	{
		bool result = false;
		
		if( null != _instance.m_gameSession )
		{
			_instance.m_currentSession = _instance.m_gameSession.GetNewSession();
			
			if( null != _instance.m_currentSession )
			{
				result = true;
			}
		}
		
		return result;
	}
	
	
	public static Session CurrentSession{
		get{
			return _instance.m_currentSession;
		}
	}
	
	
	public static SessionLevelInfo CurrentSessionLevelInfo{
		get{
			return _instance.m_currentSessionLevelInfo;
		}
	}
	

	void SaveSessionToFile( string info ){
		
		string saveInfo = string.Empty;
		StreamWriter writer = null;

		string filePath = string.Empty;
		filePath = FileUtils.GetAndroidDocumentsPath( );
		
		if( !Directory.Exists( filePath ) )
		{
			Directory.CreateDirectory( filePath );
		}

		string fullFilePath = filePath + "/" + GAME_TRACKING_FILE_NAME;
		
		// The header is written only when the file does not exist yet, because every save appends
		// to the same file.
		if( !File.Exists( fullFilePath ) )
		{
			saveInfo += "Game Session" + FIELD_DELIMITER;
			saveInfo += "Game Session Time Info" + FIELD_DELIMITER;
			saveInfo += "Total Sessions" + FIELD_DELIMITER;
			
			saveInfo += "Session Index" + FIELD_DELIMITER;
			saveInfo += "Session Time Info" + FIELD_DELIMITER;
			saveInfo += "Type" + FIELD_DELIMITER;
			// Headings that contain a line break are wrapped in quotes so CSV readers keep each of
			// them in one cell.
			saveInfo += TEXT_DELIMITER + "Level\nNumber" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += "Result" + FIELD_DELIMITER;
			saveInfo += "After Result" + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Candies\nCollected" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += "Time Taken" + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Best Score\nMade" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Best Time\nMade" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += "Star Rating" + FIELD_DELIMITER;
			saveInfo += "Moves Made" + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Number of Survival\nRounds Passed" +TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Sugar Rush\nPowerup Collected" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Monster Costume\nPowerup Collected" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += TEXT_DELIMITER + "Candy Basket\nPowerup Collected" + TEXT_DELIMITER + FIELD_DELIMITER;
			saveInfo += NEW_LINE;
		}
		
		
		// The resulting block is a blank line, then runNumber;"time info";sessionCount; and a line
		// break. It is followed by info, which opens with its own newline and then holds one
		// ;;;index;... row per session.
		string gameSessionInfo = NEW_LINE;
		gameSessionInfo += _instance.m_currentSessionCount + FIELD_DELIMITER;
		gameSessionInfo += _instance.m_gameSession.TimeSessionAsCsvString(FIELD_DELIMITER, NEW_LINE) + FIELD_DELIMITER;
		gameSessionInfo += _instance.m_gameSession.SessionsCount + FIELD_DELIMITER;

		saveInfo += gameSessionInfo + NEW_LINE;
		saveInfo += info;
		
		writer = new StreamWriter( fullFilePath, true, Encoding.UTF32 );
		if( null != writer ){

			writer.Write( saveInfo );
			writer.Close();
		}
	}


	long CurrentSessionCount{
		get{
			// The count is kept as a string, and a missing key reads as "0". long.Parse throws
			// FormatException if the stored text is not a whole number.
			string currentSessionCount = PlayerPrefs.GetString( GAME_SESSIONS_COUNT, string.Empty + 0);
			return long.Parse( currentSessionCount );
		}set{
			PlayerPrefs.SetString( GAME_SESSIONS_COUNT, string.Empty + value );
		}
	}


	void IncrementSessionCount(){
		_instance.m_currentSessionCount++;
	}


	void OnApplicationQuit(){
		
		if( this != _instance ){
			return;
		}
		
		// A session still in STARTED is stopped here with the consequence QUIT, using whatever the
		// shared level info holds at that moment, so the quit is recorded before the CSV is built.
		if( null != _instance.m_currentSession &&
		    Session.State.STARTED == _instance.m_currentSession.CurrentSessionState )
		{
			m_currentSessionLevelInfo.m_resultTypeConsequence = SessionResultTypeConsequence.QUIT;
			_instance.m_currentSession.StopSession( ref m_currentSessionLevelInfo );
		}

		_instance.m_gameSession.End();

		CurrentSessionCount = _instance.m_currentSessionCount;

		string info = _instance.m_gameSession.ToCsvString( FIELD_DELIMITER, NEW_LINE );

		_instance.SaveSessionToFile( info );
	}
}

/// <summary>
/// Plain mutable record of one level result. One instance is shared through CurrentSessionLevelInfo
/// and copied field by field into a Session by Session.StopSession, so later edits to it leave
/// sessions that were already stopped unchanged.
/// </summary>
public class SessionLevelInfo{
	
	public SessionType m_type;
	public SessionResultType m_resultType;
	public SessionResultTypeConsequence m_resultTypeConsequence;
	public int m_levelNumber;
	public int m_candiesCollected;
	public float m_timeTaken;
	public bool m_bestScoreMade;
	public bool m_bestTimeMade;
	public int m_starRating;
	public int m_movesMade;
	public int m_numberOfSurvivalRoundsPassed;
	public int m_sugarRushPowerupCollectedCount;
	public int m_monsterRushPowerupCollectedCount;
	public int m_candyBasketPowerupCollectedCount;

	public SessionLevelInfo(){
		ResetValues();
	}

	public void ResetValues(){
		m_type = SessionType.NONE;
		m_resultType = SessionResultType.NONE;
		m_resultTypeConsequence = SessionResultTypeConsequence.NONE;
		m_levelNumber = 0;
		m_candiesCollected = 0;
		m_timeTaken = 0f;
		m_bestScoreMade = false;
		m_bestTimeMade = false;
		m_starRating = 0;
		m_movesMade = 0;
		m_numberOfSurvivalRoundsPassed = 0;
		m_sugarRushPowerupCollectedCount = 0;
		m_monsterRushPowerupCollectedCount = 0;
		m_candyBasketPowerupCollectedCount = 0;
	}
	
	public string GetSessionLevelInfo(){
		
		string result = "<-- Session Level Info -->\n";
		result += "Type: " + m_type + "\n";
		result += "Level Number: " + m_levelNumber + "\n";
		result += "Result: " + m_resultType + "\n";
		result += "After Result: " + m_resultTypeConsequence + "\n";
		result += "Candies Collected: " + m_candiesCollected + "\n";
		result += "Time Taken: " + m_timeTaken + "\n";
		result += "Best Score Made: " + m_bestScoreMade + "\n";
		result += "Best Time Made: " + m_bestTimeMade + "\n";
		result += "Rating: " + m_starRating + "\n";
		result += "Moves Made: " + m_movesMade + "\n";
		result += "Number of Survival Rounds Passed: " + m_numberOfSurvivalRoundsPassed + "\n";
		result += "Sugar Rush Powerup Collected: " + m_sugarRushPowerupCollectedCount + "\n";
		result += "Monster Costume Powerup Collected: " + m_monsterRushPowerupCollectedCount + "\n";
		result += "Candy Basket Powerup Collected: " + m_candyBasketPowerupCollectedCount + "\n";
		
		return result;
	}
}
