/*
 * Holds a bat's side-view and front-view animated sprites together with a movement state, plus a
 * start position and x bound for each direction. Callers set and read all of these; the class only
 * stores them and hides or stops both sprites together.
 */
using UnityEngine;

public class BatAnimation {
	private gtAnimatedSprite m_SideViewBat;
	private gtAnimatedSprite m_FrontViewBat;
	
	public enum State{
		NONE,
		RIGHT,
		LEFT,
		FRONT
	}
	
	private State m_state;
	/// <summary>
	/// Start position and x limit for each direction, stored for callers; nothing in this class
	/// reads them.
	/// </summary>
	private Vector2 m_frontInitialPos;
	private float m_frontBoundX;
	private Vector2 m_leftInitialPos;
	private float m_leftBoundX;
	private Vector2 m_rightInitialPos;
	private float m_rightBoundX;
	
	public BatAnimation(){
		m_SideViewBat = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT, "bat_flying/bat_side_",-11, 40.0f, 1, true);
		m_FrontViewBat = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT, "bat_flying/bat_front_",-11, 40.0f, 1, true);
		
		m_state = State.NONE;
	}
	
	public void Hide(bool hide){
		m_SideViewBat.Hide(hide);
		m_FrontViewBat.Hide(hide);
	}
	
	public void StopAnimation(){
		m_SideViewBat.Stop();
		m_FrontViewBat.Stop();
	}
	
	public gtAnimatedSprite SideView{
		get	{ return m_SideViewBat;}
	}
	
	public gtAnimatedSprite FrontView{
		get	{ return m_FrontViewBat;}
	}
	
	public State state{
		get {return m_state;}
		set {
			// Leaving LEFT or RIGHT for a different state calls Mirror on the side view. Setting
			// the same state again leaves the sprite alone.
			if(m_state != value){
				if(m_state == State.LEFT || m_state == State.RIGHT){
					//leaving a side view state, so mirror the side view animation
					m_SideViewBat.Mirror(false, true);
				}
			}
			m_state = value;
		}
	}
	
	public float FrontBoundX{
		get {return m_frontBoundX;}
		set {m_frontBoundX = value;}
	}
	
	public Vector2 FrontInitialPos{
		get {return m_frontInitialPos;}
		set {m_frontInitialPos = value;}
	}
	public float LeftBoundX{
		get {return m_leftBoundX;}
		set {m_leftBoundX = value;}
	}
	
	public Vector2 LeftInitialPos{
		get {return m_leftInitialPos;}
		set {m_leftInitialPos = value;}
	}
	public float RightBoundX{
		get {return m_rightBoundX;}
		set {m_rightBoundX = value;}
	}
	
	public Vector2 RightInitialPos{
		get {return m_rightInitialPos;}
		set {m_rightInitialPos = value;}
	}
}
