using UnityEngine;

/// Attach this script as a parent of the text to display the frames/second.
/// (using OnGUI\GUIText\GUITexture...)
/// 
/// it calculates frames/second over each updateInterval, 
/// so the display does not keep changing wildly.
///
/// It is also fairly accurate at very low FPS counts (<10).
/// We do this not by simply counting frames per interval, but
/// by accumulating FPS for each frame. This way we end up with
/// correct overall FPS even if the interval renders something like
/// 5.5 frames.

public class HUDFPS : MonoBehaviour {	
	public float updateInterval = 0.5f;

	private float accum   = 0f; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void  Start(){
		// Disables itself when there is no GUIText, so Update never touches a missing component.
		if( !GetComponent<GUIText>() )
		{
			enabled = false;
			return;
		}
		
		GetComponent<GUIText>().fontSize = 0;
		GetComponent<GUIText>().fontStyle = FontStyle.Normal;
		timeleft = updateInterval;
	}
	
	void OnGUI(){
		GUI.Label( new Rect(0,Screen.height-20,960,100), GetComponent<GUIText>().text );
	}
	
	void  Update(){
		timeleft -= Time.deltaTime;
		// Adds the instantaneous rate for each frame. With timeScale 1 and 0.1 s frames over 0.5
		// s, accum = 5 × 10 = 50 and frames = 5, giving 10 FPS. A timeScale of 0 makes every
		// sample 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval

		if( timeleft <= 0.0 ){

			// display two fractional digits (f2 format)	
			float fps = accum/frames;

			string format = System.String.Format("{0:F2}  FPS\t Mode = {1}\t Sub Mode = {2}\t Orientation = {3}\t\t God Mode = {4}",
		               											 fps, GamePlayerInfo.CurrentModeSelected, 
			                                                 GamePlayerInfo.CurrentSubModeSelected, 
			                                                 GamePlayerInfo.CurrentOrientationSelected,
		        	                                         GamePlayerInfo.GodMode);
	
			GetComponent<GUIText>().text = format;

			// Below 10 is red, 10 up to 30 is yellow, and 30 or more is green.
			if( fps < 10 ){
				GetComponent<GUIText>().material.color = Color.red;
			}else{
				if( fps < 30){
					GetComponent<GUIText>().material.color = Color.yellow;
				}else{
					GetComponent<GUIText>().material.color = Color.green;
				}
			}
			// The interval restarts from the full length rather than carrying over the overshoot,
			// and the sums are cleared so each reading covers one interval only.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
