/*
 * Records start and end moments as text in a fixed invariant-culture format and computes durations
 * by parsing those strings back. Until a moment is recorded its string is empty. The duration
 * methods then substitute the current time for it, so an open session measures up to now.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TimeSession {

	public enum DurationType{

		IN_DAYS,
		IN_HOURS,
		IN_MINUTES,
		IN_SECONDS,
		IN_MILLISECONDS
	};

	/// <summary>
	/// The format keeps milliseconds and a 12-hour clock with AM/PM, so parsing a stamp back
	/// restores the time to the millisecond.
	/// </summary>
	private const string DATE_TIME_FORMAT = "dd-MMM-yyyy, dddd, h:mm:ss.fff tt";
	
	private string m_sessionStart;
	private string m_sessionEnd;
	private bool m_started;
	private bool m_ended;

	public TimeSession(){
		m_sessionStart = string.Empty;
		m_sessionEnd = string.Empty;
		m_started = false;
		m_ended = false;
	}

	public void StartSession(){
		m_sessionStart = GetCurrentDateTime();
		m_started = true;
	}

	public void StopSession(){
		m_sessionEnd = GetCurrentDateTime();
		m_ended = true;
	}

	public bool HasStartedSession{
		get{
			return m_started;
		}
	}

	public bool HasEndedSession{
		get{
			return m_ended;
		}
	}


	public static string GetCurrentDateTime(){
		
		return DateTime.Now.ToString( DATE_TIME_FORMAT, CultureInfo.InvariantCulture );
	}

	public string GetTimeDuration(){
		return GetTimeDuration( m_sessionStart, m_sessionEnd );
	}


	public string GetTimeDurationExpanded(){
		
		string result = string.Empty;
		
		TimeSpan timeSpan =  GetTimeSpan( m_sessionStart, m_sessionEnd );
		
		// Only the component parts are shown. For example, a span of 1 day, 2 h, 3 min and 4.005 s
		// prints "1 days, 2 hours, 3 minutes, 4 seconds, 5 milliseconds".
		result += timeSpan.Days + " days, ";
		result += timeSpan.Hours + " hours, ";
		result += timeSpan.Minutes + " minutes, ";
		result += timeSpan.Seconds + " seconds, ";
		result += timeSpan.Milliseconds + " milliseconds";
		
		return result;
	}
	
	
	string GetTimeDuration( string startTime, string endTime ){
		TimeSpan timeSpan =  GetTimeSpan( startTime, endTime );
		return ( timeSpan.ToString() );
	}
	

	public double GetTimeDuration( DurationType type ){
		return GetTimeDuration( m_sessionStart, m_sessionEnd, type );
	}
	

	public static double GetTimeDuration( string start, string end, DurationType type ){
		
		double result = 0;
		TimeSpan timeSpan =  GetTimeSpan( start, end );
		
		// The totals are fractional, so 90 seconds with IN_MINUTES gives 1.5; a type outside the
		// enum returns 0.
		switch( type )
		{
		case DurationType.IN_DAYS:
			result = timeSpan.TotalDays;
			break;
		case DurationType.IN_HOURS:
			result = timeSpan.TotalHours;
			break;
		case DurationType.IN_MINUTES:
			result = timeSpan.TotalMinutes;
			break;
		case DurationType.IN_SECONDS:
			result = timeSpan.TotalSeconds;
			break;
		case DurationType.IN_MILLISECONDS:
			result = timeSpan.TotalMilliseconds;
			break;
		}
		
		return result;
	}
	
	
	static TimeSpan GetTimeSpan( string startTime, string endTime ){
		
		if( string.Empty == startTime )
		{
			startTime = GetCurrentDateTime();
		}
		if( string.Empty == endTime )
		{
			endTime = GetCurrentDateTime();
		}
		
		DateTime t1 = DateTime.ParseExact( startTime, DATE_TIME_FORMAT, CultureInfo.InvariantCulture );
		DateTime t2 = DateTime.ParseExact( endTime, DATE_TIME_FORMAT, CultureInfo.InvariantCulture );
		
		// The result is negative when the end stamp is earlier than the start stamp.
		return t2.Subtract( t1 );
	}

	public string StartDateTime{
		get{
			return m_sessionStart;
		}
	}

	public string EndDateTime{
		get{
			return m_sessionEnd;
		}
	}
}
