/*
 * Plays the survival-mode round-complete transition: a backdrop, a transition panel and a walking
 * character animation, followed by a floating bonus text and a fade. The sprites are created in
 * the constructor. Setup must then supply the orientation, screen bounds and text prefab before
 * SHOWING_HARRY_WALKING_ANIM is entered, since that state instantiates the prefab. The caller
 * starts the transition with SetState(STARTED) and calls Update once per frame; Update moves
 * through walking, FADE_OUT and FINISHED on its own, and CurrentState reports progress.
 */
using UnityEngine;

public class SurvivalTransition
{
	public enum State
	{
		NONE,
		STARTED,
		SHOWING_HARRY_WALKING_ANIM,
		FADE_OUT,
		FINISHED
	};
	
	private gtSprite m_bg;
	private gtSprite m_transitionBg;
	private gtAnimatedSprite m_animHarryWalking;
	
	private State m_state;
	
	private Vector2 m_harryStartPosition;
	private Vector2 m_offset;
		
	private LevelOrientation m_levelOrientation;
	
	private Rect m_screenBounds;
	
	private bool m_showing;
	
	/// <summary>
	/// Fade duration in seconds; Update divides elapsed time by it to get the alpha.
	/// </summary>
	private float FADE_OUT_TIME = 1.0f;
	private float m_fadeTimeElapsed;
	private float m_alpha;
	
	private GameObject m_timedTextPrefab;
	
	public SurvivalTransition()
	{ 
		Zero();

		LoadResources(); 
    }
	
	private void Zero()
	{
		m_bg = null;
		m_transitionBg = null;
		m_animHarryWalking = null;
		m_showing = false;
		
		m_state = State.NONE;
		m_harryStartPosition = Vector2.zero;
		m_offset = Vector2.zero;
		m_fadeTimeElapsed = 0.0f;
		m_alpha = 0.0f;
	}
	
	private void ReleaseAll()
	{
		
	}
	
	private void LoadResources()
	{
		string harryWalkAnim = "Hero/Harry/Move/harry_walk_";
		// The backdrop, panel and walking animation get consecutive depths 76, 77 and 78.
		int depth = 76;
		m_bg = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_SPRITESHEET, "Door/door_overlay", depth);
		m_transitionBg = gtSpriteManager.AddSprite((int)SpriteSheet.FACEBOOK_ICON_SPRITESHEET, "level_transition", depth + 1);

		m_animHarryWalking = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.LEVEL_SPRITESHEET, harryWalkAnim, depth + 2, 9.0f, 1, true);
		
		m_screenBounds = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	}
	public void Setup(LevelOrientation orientation, Rect screenBounds, ref GameObject timedTextPrefab)
	{
		// Does nothing unless both the backdrop and the animation were created, leaving
		// orientation, bounds and prefab unset.
		if(null != m_bg && null != m_animHarryWalking)
		{
			m_levelOrientation = orientation;
			m_screenBounds = screenBounds;		
			m_timedTextPrefab = timedTextPrefab;
			
			Vector2 screenDim = new Vector2();
			Vector2 scale = new Vector2();
			
			switch(m_levelOrientation)
			{
				case LevelOrientation.HORIZONTAL:
				{
					screenDim.x = 480.0f;
					screenDim.y = 320.0f;
				}break;
				case LevelOrientation.VERTICAL:
				{
					screenDim.x = 320.0f;
					screenDim.y = 480.0f;
				}break;
			}
			
			// The extra 176 enlarges the backdrop's vertical scale, only for the iPhone 5
			// reference device in vertical layout.
			float heightOffset = 0.0f;
			if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5)
			{
				if(m_levelOrientation == LevelOrientation.VERTICAL)
					heightOffset = 176.0f;
			}	
			
			// Horizontal example: screenDim becomes (480, 280), so the backdrop sits at (480,
			// 280); with bounds 480 wide, the walker starts at (144, 280).
			screenDim.y -= 40.0f;
			
			m_harryStartPosition.x = m_screenBounds.width * 0.3f;
			m_harryStartPosition.y = screenDim.y;
			
			// Stretches the backdrop to 1280 units wide and to the bounds height plus any offset,
			// whatever its own size.
			scale.x = 1280.0f / m_bg.width;
			scale.y = (m_screenBounds.height + heightOffset) / m_bg.height;
			
			m_bg.SetPos(screenDim);
			m_bg.SetScale(scale.x, scale.y);
			
			m_transitionBg.SetPos(screenBounds.width * 0.5f, screenBounds.height * 0.5f);
			
			m_animHarryWalking.SetPos(m_harryStartPosition);
		}
	}
	public void HideAll()
	{
		if(null != m_bg) m_bg.hidden = true;
		if(null != m_transitionBg) m_transitionBg.hidden = true;
		HideAllCharacterImages();
	}
	private void HideAllCharacterImages()
	{
		if(null != m_animHarryWalking) m_animHarryWalking.Hide(true);
	}
	private void UpdateImages()
	{
		switch(m_state)
		{
			// Panel and walker are reset to full alpha here, because a previous fade leaves them
			// at 0.
			case State.STARTED:
			{
				if(null != m_bg) 
					m_bg.hidden = false;
				
				if(null != m_transitionBg)
				{
					m_transitionBg.hidden = false;
					m_transitionBg.SetAlpha(1.0f);
				}
				
				if(null != m_animHarryWalking)
				{
					m_animHarryWalking.hidden = false;
					m_animHarryWalking.SetAlpha(1.0f);
				}
				
			}break;
			case State.SHOWING_HARRY_WALKING_ANIM:
			{
				if(null != m_animHarryWalking)
				{
					m_animHarryWalking.Hide(false);
					m_animHarryWalking.PlayAnim();
				}
				
			}break;
			
		}
	}
	
	public void SetState(State state)
	{
		// m_state is stored before the switch because UpdateImages reads it.
		m_state = state;
		switch(m_state)
		{
			case State.NONE:
			{
				HideAll();
				
			}break;
			case State.STARTED:
			{
				UpdateImages();
				
			}break;
			case State.SHOWING_HARRY_WALKING_ANIM:
			{
				UpdateImages();
				
				m_offset = Vector2.zero;
				Vector2 screenDim = new Vector2();
				switch(m_levelOrientation)
				{
					case LevelOrientation.HORIZONTAL:
					{
                        screenDim.x = 480.0f;
                        screenDim.y = 320.0f;
					}break;
					case LevelOrientation.VERTICAL:
					{
						screenDim.x = 320.0f;
						screenDim.y = 480.0f;
					}break;
				}
				
				// Each entry into this state instantiates a new text object from the prefab given
				// to Setup; this class keeps no reference to it.
				GameObject textGO = (GameObject)Object.Instantiate(m_timedTextPrefab);
				textGO.name = "Timed Text - Round Bonus";
				TimedText text = (TimedText)textGO.GetComponent(typeof(TimedText));				
				string levelCompleteText = "Round Complete Bonus: +" + Game.SURVIVAL_MODE_ROUND_COMPLETE_TIME_TO_ADD + " secs";
				
				float width = gtBitmapFontManager.GetTextWidth(levelCompleteText, FontName.HELP_FONT);
				// The text's left edge is moved left by half its measured width, and 100 is added
				// to y.
				screenDim.x -= width * 0.5f;
				screenDim.y += 100.0f;
				
				text.SetText(levelCompleteText, FontName.HELP_FONT, screenDim, 80, 
				             Color.yellow, 2.0f, TimedText.MovementDirection.UP, gtTextAlignment.Left);
				
			}break;
			case State.FADE_OUT:
			{
				m_fadeTimeElapsed = 0.0f;
				SetImagesAlpha(1.0f);
				
			}break;
			case State.FINISHED:
			{
				HideAll();
				
			}break;
		}
	}
	
	public void Update()
	{
		switch(m_state)
		{
			case State.NONE:
			{
				
			}break;
			case State.STARTED:
			{
				// STARTED lasts a single Update; the next frame switches to walking.
				SetState(State.SHOWING_HARRY_WALKING_ANIM);
				
			}break;
			case State.SHOWING_HARRY_WALKING_ANIM:
			{
				// The walker moves right by 160 units per second from its start point. Horizontal
				// example with bounds 480 wide: start 144, limit 0.7 × 480 = 336, so it reaches
				// the limit after 192 / 160 = 1.2 seconds.
				m_offset.x += Time.deltaTime * 160.0f;
				Vector2 harryPosition = m_harryStartPosition + m_offset;
			
				float maxOffsetX = m_screenBounds.width * 0.5f;
				if(m_levelOrientation == LevelOrientation.HORIZONTAL)
				{
					maxOffsetX = m_screenBounds.width * 0.7f;
				}
				else if(m_levelOrientation == LevelOrientation.VERTICAL)
				{
					maxOffsetX = m_screenBounds.width * 0.85f;
				}
				
				// On reaching the limit, the walker is clamped there, the fade begins and the
				// animation pauses on its current frame.
				if(harryPosition.x > maxOffsetX)
				{
					harryPosition.x = maxOffsetX;
					SetState(State.FADE_OUT);
					m_animHarryWalking.PauseAnim(true);
				}
				
				if(null != m_animHarryWalking)
				{
					m_animHarryWalking.SetPos(harryPosition);
				}
			
			}break;
			case State.FADE_OUT:
			{
				// Alpha falls linearly from 1 to 0 over FADE_OUT_TIME. The step that pushes
				// elapsed past the limit can give a slightly negative value (elapsed 1.02 gives
				// -0.02) before the next Update sets 0 and switches to FINISHED.
				if(m_fadeTimeElapsed <= FADE_OUT_TIME)
				{
					m_fadeTimeElapsed += Time.deltaTime;
					m_alpha = 1.0f - (m_fadeTimeElapsed / FADE_OUT_TIME);
				}
				else
				{
					m_fadeTimeElapsed = 0.0f;
					m_alpha = 0.0f;
					SetState(State.FINISHED);
				}
				
				SetImagesAlpha(m_alpha);
			
			}break;
			case State.FINISHED:
			{
				// HideAll runs on every Update while FINISHED, not only once in SetState.
				HideAll();
			
			}break;
		}
	}
	
	/// <summary>
	/// The backdrop is not faded; it stays opaque until HideAll hides it at FINISHED.
	/// </summary>
	private void SetImagesAlpha(float alpha)
	{	
		if(null != m_transitionBg)
		{
			m_transitionBg.SetAlpha(alpha);
		}
		
		if(null != m_animHarryWalking)
		{
			m_animHarryWalking.SetAlpha(alpha);
			m_animHarryWalking.UpdateSpritesOnce();
		}
	}
	
	public bool IsShowing {get{ return m_showing; } }
	public State CurrentState {get { return m_state; } }
}
