/*
 * Groups the level sessions of one app run under a single start/end clock and renders them as
 * text. GameTrackingManager builds it once and starts its clock, then asks GetNewSession for each
 * level session. On quit it calls End before TimeSessionAsCsvString and ToCsvString, whose rows
 * must follow the column order of the CSV header that GameTrackingManager writes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSession {
	
	private TimeSession m_timeSession;
	private List<Session> m_sessions;
	private long m_index;


	public GameSession(long index){
		m_timeSession = new TimeSession();
		m_sessions = new List<Session>();
		m_index = index;
	}


	/// <summary>
	/// The new session is added to the list and returned but not started, so its clock and state
	/// stay untouched until the caller calls StartSession.
	/// </summary>
	public Session GetNewSession(){

		Session result = new Session();
		if( null != result )
		{
			m_sessions.Add( result );
		}

		return result;
	}
	
	
	public void Start(){
		m_timeSession.StartSession();
	}
	
	
	public void End(){
		m_timeSession.StopSession();
	}
	
	
	public int SessionsCount{
		get{
			return m_sessions.Count;
		}
	}
	
	
	public string AllSessionsInfo{
		get{
			string result = "<-------- GAME SESSION INFO -------->\n\n";
			result += "Game Session :: Time Started: " + m_timeSession.StartDateTime + "\n";
			result += "Game Session :: Time Ended: " + m_timeSession.EndDateTime + "\n";
			result += "Game Session :: Time Duration: " + m_timeSession.GetTimeDurationExpanded() + "\n";
			result += "Game Session :: Sessions Recorded = " + SessionsCount + "\n";

			int i = 1;
			foreach( Session session in m_sessions ){
				
				result += "\nSession - " + i + "\n";
				result += session.GetSessionInfo();
				i++;
			}

			return result;
		}
	}
	
	
	public string TimeSessionAsCsvString( string fieldDelimiter, string newline ){

		string result = string.Empty;
		
		string textDelimiter = "\"";
		result += textDelimiter;
		result += "Time Started: " + m_timeSession.StartDateTime + newline;
		result += "Time Ended: " + m_timeSession.EndDateTime + newline + newline;
		result += "Time Duration: " + m_timeSession.GetTimeDurationExpanded();
		result += textDelimiter;

		return result;
	}
	
	
	public string ToCsvString( string fieldDelimiter, string newline ){
		
		// Opening with a newline separates the first session row from the game-session row written
		// before it.
		string result = newline;
		
		int i = 1;
		foreach( Session session in m_sessions ){
			// Three empty fields skip the game-level columns (Game Session, its time info, Total
			// Sessions), so each row starts in the Session Index column; with ";" the first row
			// begins ";;;1;".
			result += AddMultipleCharacters(fieldDelimiter, 3);
			result += i + fieldDelimiter;
			result += session.TimeSessionAsCsvString( fieldDelimiter, newline ) + fieldDelimiter;
			result += session.SessionLevelInfoAsCsvString( fieldDelimiter, newline ) + newline;
			i++;
		}

		return result;
	}


	public string AddMultipleCharacters( string characterToAdd, int count ){

		string result = string.Empty;
		for( int i = 0; i < count; i++ )
		{
			result += characterToAdd;
		}

		return result;
	}
}
