/*
 * Tracks one level session: a clock, a snapshot of its level result, and a NONE, STARTED or ENDED
 * state. StartSession stamps the start time, while StopSession stamps the end time and copies in
 * the result. The string methods then render that data for the text report and for the CSV rows
 * that GameSession.ToCsvString assembles.
 */
using UnityEngine;

public class Session {
	
	public enum State{
		NONE,
		STARTED,
		ENDED
	}

	private TimeSession m_timeSession;
	private SessionLevelInfo m_sessionLevelInfo;
	private State m_state;


	public Session(){
		m_timeSession = new TimeSession();
		m_sessionLevelInfo = new SessionLevelInfo();
		m_state = State.NONE;
	}


	public void StartSession(){
		m_timeSession.StartSession();
		m_state = State.STARTED;
	}
	
	
	/// <summary>
	/// Fields are copied one by one instead of keeping the caller's object, because
	/// GameTrackingManager passes its single shared SessionLevelInfo. Holding that reference would
	/// make every session show the latest values.
	/// </summary>
	public void StopSession( ref SessionLevelInfo info ){
		
		// The state is not checked here. A session that was never started therefore keeps an empty
		// start time, which TimeSession treats as the current time, so its duration comes out near
		// zero.
		m_state = State.ENDED;
		m_timeSession.StopSession();

		m_sessionLevelInfo.m_type = info.m_type;
		m_sessionLevelInfo.m_resultType = info.m_resultType;
		m_sessionLevelInfo.m_resultTypeConsequence = info.m_resultTypeConsequence;
		m_sessionLevelInfo.m_levelNumber = info.m_levelNumber;
		m_sessionLevelInfo.m_candiesCollected = info.m_candiesCollected;
		m_sessionLevelInfo.m_timeTaken = info.m_timeTaken;
		m_sessionLevelInfo.m_bestScoreMade = info.m_bestScoreMade;
		m_sessionLevelInfo.m_bestTimeMade = info.m_bestTimeMade;
		m_sessionLevelInfo.m_starRating = info.m_starRating;
		m_sessionLevelInfo.m_movesMade = info.m_movesMade;
		m_sessionLevelInfo.m_numberOfSurvivalRoundsPassed = info.m_numberOfSurvivalRoundsPassed;
		m_sessionLevelInfo.m_sugarRushPowerupCollectedCount = info.m_sugarRushPowerupCollectedCount;
		m_sessionLevelInfo.m_monsterRushPowerupCollectedCount = info.m_monsterRushPowerupCollectedCount;
		m_sessionLevelInfo.m_candyBasketPowerupCollectedCount = info.m_candyBasketPowerupCollectedCount;
	}
	
	
	public string GetSessionInfo(){
		string result = "----------------------\n";
		result += "Time Started: " + m_timeSession.StartDateTime + "\n";
		result += "Time Ended: " + m_timeSession.EndDateTime + "\n";
		result += "Time Duration: " + m_timeSession.GetTimeDurationExpanded() + "\n";
		result += m_sessionLevelInfo.GetSessionLevelInfo() + "\n";

		return result;
	}


	public string TimeSessionAsCsvString( string fieldDelimiter, string newline ){

		string result = string.Empty;
		
		string textDelimiter = "\"";
		// The whole time block is quoted so its embedded newlines stay inside one CSV cell.
		result += textDelimiter;
		result += "Time Started: " + m_timeSession.StartDateTime + newline;
		result += "Time Ended: " + m_timeSession.EndDateTime + newline + newline;
		result += "Time Duration: " + m_timeSession.GetTimeDurationExpanded();
		result += textDelimiter;

		return result;
	}


	public string SessionLevelInfoAsCsvString( string fieldDelimiter, string newline ){

		string result = string.Empty;

		// Column order matches the header in GameTrackingManager.SaveSessionToFile, from Type
		// through Candy Basket. Enums print their member names, and every value, the last one
		// included, is followed by the delimiter.
		result += m_sessionLevelInfo.m_type + fieldDelimiter;
		result += m_sessionLevelInfo.m_levelNumber + fieldDelimiter;
		result += m_sessionLevelInfo.m_resultType + fieldDelimiter;
		result += m_sessionLevelInfo.m_resultTypeConsequence + fieldDelimiter;
		result += m_sessionLevelInfo.m_candiesCollected + fieldDelimiter;
		result += m_sessionLevelInfo.m_timeTaken + fieldDelimiter;
		result += m_sessionLevelInfo.m_bestScoreMade + fieldDelimiter;
		result += m_sessionLevelInfo.m_bestTimeMade + fieldDelimiter;
		result += m_sessionLevelInfo.m_starRating + fieldDelimiter;
		result += m_sessionLevelInfo.m_movesMade + fieldDelimiter;
		result += m_sessionLevelInfo.m_numberOfSurvivalRoundsPassed + fieldDelimiter;
		result += m_sessionLevelInfo.m_sugarRushPowerupCollectedCount + fieldDelimiter;
		result += m_sessionLevelInfo.m_monsterRushPowerupCollectedCount + fieldDelimiter;
		result += m_sessionLevelInfo.m_candyBasketPowerupCollectedCount + fieldDelimiter;

		return result;
	}

	
	public State CurrentSessionState{
		get{
			return m_state;
		}
	}
}
