/*
 * Plays a frame animation built from separately loaded sprites, advancing on a time step the
 * caller passes to Update rather than reading the engine clock. Frame sprites are loaded by
 * numbered name until the first missing one, and are kept as hidden children of one game object;
 * only the current frame is unhidden. PlayAnim restarts from frame 0. Update advances frames by
 * elapsed time, counts loops, and can hold a chosen frame for an extra delay set by
 * SetDelayAfterFrame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeIndependentSpriteAnim 
{
	private List<gtSprite> m_animSprites;
	private int m_fps, m_loopCount;
	private int m_totalFrames, m_currentFrame, m_currentLoopCount;
	private float m_frameTime, m_frameTimeElapsed;
	private bool m_playAnim;
	private Vector2 m_position;
	private GameObject m_timeIndependentSpriteAnimGO;
	
	// delay variables
	private bool m_startFrameDelay;
	private int m_delayFrame;
	private float m_delayTime, m_delayTimeElapsed;
	
	
	private TimeIndependentSpriteAnim()
	{
		m_animSprites = null;
		m_fps = 1;
		m_loopCount = -1;
		m_totalFrames = 0;
		m_frameTime = 0.0f;
		m_frameTimeElapsed = 0.0f;
		
		m_startFrameDelay = false;
		m_delayFrame = -1;
		m_delayTime = 0.0f;
		m_delayTimeElapsed = 0.0f;
	}
	
	public TimeIndependentSpriteAnim(SpriteSheet sheet, string animFile, int fps, int startIndex, int depth)
	{
		TimeIndependentSpriteAnimInit(sheet, animFile, fps, startIndex, depth, -1);
	}
	
	public TimeIndependentSpriteAnim(SpriteSheet sheet, string animFile, int fps, int startIndex, int depth, int loopCount)
	{
		TimeIndependentSpriteAnimInit(sheet, animFile, fps, startIndex, depth, loopCount);
	}
	
	public void TimeIndependentSpriteAnimInit(SpriteSheet sheet, string animFile, int fps, int startIndex, int depth, int loopCount)
	{
		// The object name drops the last character of animFile, so an empty animFile makes
		// Substring throw.
		string animGoName = animFile.Substring(0, animFile.Length - 1);
		m_timeIndependentSpriteAnimGO = new GameObject("TI_Animation - " + animGoName);
		
		m_animSprites = new List<gtSprite>();
		m_position = Vector2.zero;
		m_totalFrames = 0;
		m_frameTimeElapsed = 0.0f;
		m_loopCount = loopCount;
		
		int spriteSheet = (int) sheet;
		
		// Frames are numbered upward from startIndex and stop at the first absent name. With
		// startIndex 1 and files _1, _2 and _4, only two frames load.
		int index = startIndex;
		bool isFileFound = true;
		while(isFileFound)
		{
			
			string animSpriteFile = animFile + index;
			isFileFound = gtSpriteManager.IsFilePresent(spriteSheet, animSpriteFile);
			if(isFileFound)
			{
				m_totalFrames++;
				gtSprite spr = gtSpriteManager.AddSprite(spriteSheet, animSpriteFile, depth);
				spr.gameObject.transform.parent = m_timeIndependentSpriteAnimGO.transform;
				spr.hidden = true;
				
				m_animSprites.Add(spr);
			}
			else
			{
				break;
			}
			index++;
		}
		
		UpdateFps(fps);
	}
	
	public void SetDelayAfterFrame(int frame, float delay)
	{
		m_startFrameDelay = false;
		// Stored zero-based: SetDelayAfterFrame(3, 0.5f) holds the third frame (index 2) for 0.5
		// seconds beyond its normal frame time.
		m_delayFrame = frame - 1;
		m_delayTime = delay;
		m_delayTimeElapsed = 0.0f;
	}
	
	public void PlayAnim()
	{
		PlayAnim(false);
	}
	
	public void PlayAnim(bool resetDelay)
	{
		m_playAnim = true;
		m_currentFrame = 0;
		m_frameTimeElapsed = 0.0f;
		m_currentLoopCount = 0;
		
		// With no frames loaded, the display step is skipped, since it indexes m_animSprites.
		if(m_totalFrames > 0)
		{
			UpdateCurrentFrame();
		}
		
		// Without resetDelay, the delay frame and delay length stay set; only the elapsed delay is
		// cleared.
		if(resetDelay)
		{
			m_delayFrame = -1;
			m_delayTime = 0.0f;
		}
		m_delayTimeElapsed = 0.0f;
	}
	
	public void PauseAnim(bool pause)
	{
		m_playAnim = !pause;
	}
	
	public void StopAnim()
	{
		m_playAnim = false;
	}
	
	public void SetPosition(float x, float y)
	{		
		m_position.x = x; 
		m_position.y = y;
		
		foreach(gtSprite spr in m_animSprites)
		{
			spr.SetPos(m_position);
		}
	}
	
	public void SetScale(float scaleValue)
	{
		SetScale(scaleValue, scaleValue);
	}
	
	public void SetScale(float x, float y)
	{
		foreach(gtSprite spr in m_animSprites)
		{
			spr.SetScale(x, y);
		}
	}
	
	public void Show(bool show)
	{
		// With show true nothing changes; frames become visible only through PlayAnim and Update.
		if(show) return;
		else
		{
			foreach(gtSprite spr in m_animSprites)
			{
				spr.hidden = true;
			}
		}
	}
	
	public void UpdateFps(int fps)
	{
		m_fps = fps;
		// An fps of 0 yields an infinite frame time, so frames never advance. The counters are
		// rewound without redrawing the visible frame.
		m_frameTime = 1.0f / m_fps;
		m_currentFrame = 0;
		m_frameTimeElapsed = 0.0f;
		m_currentLoopCount = 0;
	}
	
	public void Update(float deltaTime)
	{	
		// -1 means unlimited loops. Otherwise playback continues while the count is at most
		// m_loopCount, so loopCount 0 plays one pass and halts on frame 0 after wrapping.
		if(m_loopCount == -1 || m_currentLoopCount <= m_loopCount)
		{
			if(m_playAnim)
			{
				if(m_startFrameDelay)
				{
					m_delayTimeElapsed += deltaTime;
					if(m_delayTimeElapsed >= m_delayTime)
					{
						m_startFrameDelay = false;
						m_delayTimeElapsed = 0.0f;
					}
				}
				else
				{
					// At most one frame advances per call, and any time beyond m_frameTime is
					// dropped when the timer resets to 0.
					m_frameTimeElapsed += deltaTime;
					if(m_frameTimeElapsed >= m_frameTime)
					{
						m_frameTimeElapsed = 0.0f;
						
						// increment frames here...
						m_currentFrame++;
						if(m_currentFrame >= m_totalFrames)
						{
							m_currentFrame = 0;
							m_currentLoopCount++;
						}
						
						if(m_delayFrame == m_currentFrame)
						{
							m_startFrameDelay = true;
						}
						
						UpdateCurrentFrame();
					}
				}
			}
		}
	}
	
	private void UpdateCurrentFrame()
	{
		// Only the immediately preceding frame is hidden, wrapping to the last frame when the
		// current one is 0. Frames must therefore advance one step at a time to leave a single
		// sprite visible.
		int prevFrame = m_currentFrame - 1;
		if(prevFrame < 0)
		{
			prevFrame = m_totalFrames - 1;
		}
		
		m_animSprites[prevFrame].hidden = true;
		m_animSprites[m_currentFrame].hidden = false;
	}
	
	public void SetParent(GameObject parent)
	{
		m_timeIndependentSpriteAnimGO.transform.parent = parent.transform;
	}
	
	public GameObject AnimGameObject{ get {return m_timeIndependentSpriteAnimGO; } }
}
