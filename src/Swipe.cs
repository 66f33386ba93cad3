/// <summary>
/// Detects one-finger swipes by polling. Update must run once per frame and moves m_state through
/// NONE, BEGAN, MOVING and END from the first touch's phase, adding frame time while MOVING. At END
/// it compares the start and final screen positions, works out per-axis speed, and sets flags in
/// m_movement. GetHorizontalSwipe and GetVerticalSwipe read those flags until the next touch begins
/// inside m_swipeRect. Update also returns true during a short window after movement so callers can
/// ignore other input.
/// </summary>
public class Swipe
{
	public enum SwipeState
	{
		NONE,
		BEGAN,
		MOVING,
		END
	};

	public enum SwipeStyle
	{
		NONE,
		VERTICAL,
		HORIZONTAL
	};

	public enum SwipeDirection
	{
		NONE,
		LEFT,
		RIGHT,
		UP,
		DOWN
	};

	/// <summary>
	/// Direction flags from the last resolved swipe. In SwipeStyle.NONE one horizontal and one
	/// vertical flag can both be set.
	/// </summary>
	public class SwipeMovement
	{
		public bool left;
		public bool right;
		public bool up;
		public bool down;

		public SwipeMovement()
		{
			DefaultValues();
		}
		
		public void DefaultValues ()
		{
			left	= false;
			right	= false;
			up		= false;
			down	= false;
		}
		
		public void Display ()
		{
			
		}
	}
	
	private SwipeState m_state;
	private UnityEngine.Vector2 m_initialPos;
	private UnityEngine.Vector2 m_finalPos;
	private SwipeStyle m_style;
	private SwipeDirection m_direction;
	private float m_speed;
	private float m_swipeTime;

	/// <summary>
	/// Screen-pixel area where a swipe may start; it defaults to the whole screen.
	/// </summary>
	private UnityEngine.Rect m_swipeRect;
	private SwipeMovement m_movement;

	private float m_swipeTimeLimit;
	private float m_minSwipeSpeed;
	/// <summary>
	/// Countdown, set to 0.2 s, during which Update keeps returning true.
	/// </summary>
	private float m_ExistenceTime;
	public bool m_swipeHandled;
	
	/// <summary>
	/// Doubles the minimum move distance when the screen is wider than 480 px.
	/// </summary>
	private int m_screenFactor;
	
	public Swipe()
	{
		DefaultValues();
		SetScreenFactor();
	}
	
	public Swipe (SwipeStyle style, float timeLimit, float minSpeed, UnityEngine.Rect boundary)
	{
		DefaultValues();
		SetScreenFactor();
		m_style				= style;
		m_swipeTimeLimit	= timeLimit;
		// The boundary is given in game coordinates and is scaled to screen pixels here.
		m_swipeRect			= GetActualBoundary(boundary);
		m_minSwipeSpeed		= minSpeed;
	}
	
	/// <summary>
	/// Without a boundary, the full-screen rect from DefaultValues is kept.
	/// </summary>
	public Swipe (SwipeStyle style, float timeLimit, float minSpeed)
	{
		DefaultValues();
		SetScreenFactor();
		m_style				= style;
		m_swipeTimeLimit	= timeLimit;
		m_minSwipeSpeed		= minSpeed;
	}
	
	private void DefaultValues ()
	{
		m_state 			= SwipeState.NONE;
		m_style				= SwipeStyle.NONE;
		m_direction			= SwipeDirection.NONE;
		m_initialPos 		= UnityEngine.Vector2.zero;
		m_finalPos			= UnityEngine.Vector2.zero;
		m_speed				= 0f;
		m_swipeTime			= 0f;
		
		m_swipeRect			= new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		m_movement			= new SwipeMovement();
		
		m_swipeTimeLimit	= 0.6f;
		m_minSwipeSpeed		= 10;
		
		m_ExistenceTime		= 0.0f;
		m_swipeHandled		= false;
	}
	
	private void SetScreenFactor()
	{
		if(UnityEngine.Screen.width > 480)
		{
			m_screenFactor = 2;
		}
		else
		{
			m_screenFactor = 1;
		}
	}
	
	private UnityEngine.Rect GetActualBoundary(UnityEngine.Rect boundary)
	{
		// For example, on a screen twice GAME_WIDTH wide, boundary x 10–100 becomes 20–200 pixels.
		float xFactor	= (float)UnityEngine.Screen.width/SceneManager.GAME_WIDTH;
		float yFactor	= (float)UnityEngine.Screen.height/SceneManager.GAME_HEIGHT;
		
		return new UnityEngine.Rect()
		{
			x = boundary.x * xFactor,
			y = boundary.y * yFactor,
			xMax = boundary.xMax * xFactor,
			yMax = boundary.yMax * yFactor
		};
	}
	
	/// <summary>
	/// Ends the input-suppression window and abandons any swipe in progress.
	/// </summary>
	public void ResetExistenceTime()
	{
		m_ExistenceTime = 0;
		m_state = SwipeState.NONE;
	}
	
	public void SetSwipeTimeLimit (float time)
	{
		m_swipeTimeLimit = time;
	}
	
	public void SetSwipeStyle (SwipeStyle style)
	{
		m_style = style;
	}
	
	public void SetMinSpeed(float minSpeed)
	{
		m_minSwipeSpeed = minSpeed;
	}
	
	private void SwipeBegan(float posX, float posY)
	{
		m_state				= SwipeState.BEGAN;
		// Clears the previous flags, so Get*Swipe results last only until a new touch starts
		// inside the rect.
		m_movement.DefaultValues();
		m_swipeTime			= 0;
		m_initialPos.x		= posX;
		m_initialPos.y		= posY;
	}
	
	private void SwipeEnd(float posX, float posY)
	{
		// Adds one more frame time, so a swipe that ends right after BEGAN still has m_swipeTime
		// above 0 and is resolved.
		m_swipeTime			+= UnityEngine.Time.deltaTime;
		m_state				= SwipeState.END;
		m_finalPos.x		= posX;
		m_finalPos.y		= posY;
	}
	
	public SwipeDirection GetHorizontalSwipe()
	{
		// Left is checked before right.
		if(m_movement.left)
		{
			return SwipeDirection.LEFT;
		}
		else if(m_movement.right)
		{
			return SwipeDirection.RIGHT;;
		}

		return SwipeDirection.NONE;
	}
	
	public SwipeDirection GetVerticalSwipe()
	{
		if(m_movement.up)
		{
			return SwipeDirection.UP;
		}
		else if(m_movement.down)
		{
			return SwipeDirection.DOWN;
		}
		
		return SwipeDirection.NONE;
	}
   
	public bool Update()
	{
		bool performedMovement = false;
		
		if(m_ExistenceTime > 0.0f)
		{
			// The window shrinks by the fixed time step on each call, not by the real frame
			// length.
			m_ExistenceTime -= UnityEngine.Time.fixedDeltaTime;
			performedMovement = true;
		}
						
		if(m_state == SwipeState.NONE)
		{
			m_swipeHandled = false;
		}

		bool timeLimitReached = false;

		if(m_state == SwipeState.MOVING ||
			m_state == SwipeState.BEGAN)
		{
			// Once the accumulated time passes the limit, the swipe is closed at the current touch
			// position and normal touch handling is skipped this frame.
			if(m_swipeTimeLimit < m_swipeTime)
			{
				SwipeEnd(UnityEngine.Input.touches[0].position.x, UnityEngine.Input.touches[0].position.y);
				timeLimitReached = true;
			}
		}
		
		if(!timeLimitReached)
		{
			int touchCount = UnityEngine.Input.touchCount;
			
			if(touchCount > 0)
			{
				UnityEngine.Touch touch = UnityEngine.Input.touches[0];
			
				// Only a touch that begins inside the rect starts a swipe; a touch starting
				// outside is otherwise ignored.
				if(touch.phase == UnityEngine.TouchPhase.Began && m_swipeRect.Contains(touch.position))
				{
					SwipeBegan(touch.position.x, touch.position.y);
				}
				else
				{
					bool swipeEnded = false;

					if(touch.phase == UnityEngine.TouchPhase.Ended ||
						touch.phase == UnityEngine.TouchPhase.Canceled)
					{
						if(m_state == SwipeState.MOVING ||
							m_state == SwipeState.BEGAN)
						{
							SwipeEnd(touch.position.x, touch.position.y);
							swipeEnded = true;
						}
					}
					
					if(!swipeEnded)
					{
						// The first frame after BEGAN only switches to MOVING. Later frames track
						// the finger, so m_finalPos is the last position seen.
						if(m_state == SwipeState.BEGAN)
						{
							m_state = SwipeState.MOVING;
						}
						else
						if(m_state == SwipeState.MOVING)
						{
							m_finalPos.x = UnityEngine.Input.touches[0].position.x;
							m_finalPos.y = UnityEngine.Input.touches[0].position.y;
						}
					}
				}
			}
			else
			{
				// If the touch vanishes without an Ended phase, the swipe closes at the last
				// tracked position.
				if(m_state == SwipeState.MOVING ||
					m_state == SwipeState.BEGAN)
				{
					SwipeEnd(m_finalPos.x, m_finalPos.y);
				}
			}
		}

		if(m_state == SwipeState.MOVING)
		{
			m_swipeTime += UnityEngine.Time.deltaTime;
			
			// Movement longer than 0.08 s re-arms the 0.2 s window on every frame.
			if (m_swipeTime > 0.08f)
			{
				m_ExistenceTime = 0.2f;
			}
			else
			{
				// The Swipe is just a simple click (not a swipe)
			}
		}

		if(m_state == SwipeState.END)
		{
			if(m_swipeTime > 0)
			{
				m_ExistenceTime = 0.2f;
				m_state = SwipeState.NONE;
				m_swipeHandled = true;
				
				performedMovement = true;
				
				// Differences are start minus end, so a positive diffX means the finger moved left
				// and a positive diffY means it moved down. For example, (300, 200) to (100, 210)
				// in 0.2 s gives speedX 1000 and sets only left, because |diffY| 10 is not over
				// the minimum distance.
				float diffX = (m_initialPos.x - m_finalPos.x);
				float diffY = (m_initialPos.y - m_finalPos.y);
				float speedX = UnityEngine.Mathf.Abs(diffX/m_swipeTime);
				float speedY = UnityEngine.Mathf.Abs(diffY/m_swipeTime);
				
				float absDiffX = UnityEngine.Mathf.Abs(diffX);
				float absDiffY = UnityEngine.Mathf.Abs(diffY);
				
				// 10 px, or 20 px on screens wider than 480.
				float minMoveDistance = 10 * m_screenFactor;
				
				m_speed = speedX > speedY ? speedX : speedY;
	
				if(m_style == SwipeStyle.NONE)
				{				
					// With no style, the swipe proceeds if either axis reaches the minimum speed;
					// each axis still needs its own distance.
					if(speedX < m_minSwipeSpeed && speedY < m_minSwipeSpeed)
					{
						// Swipe is below speed threhold
					}
					else
					{
						if(absDiffX > minMoveDistance)
						{
							if (diffX > 0)
							{
								m_movement.left = true;
							}
							else
							{
								m_movement.right = true;
							}
						}
						
						if(absDiffY > minMoveDistance)
						{
							if (diffY > 0)
							{
								m_movement.down = true;
							}
							else
							{
								m_movement.up = true;
							}
						}

					}	
				}
				else
				if(m_style == SwipeStyle.HORIZONTAL)
				{
					if (speedX < m_minSwipeSpeed)
					{
						// Swipe is below speed throesehold for Horizontal
					}
					else
					{
						if (absDiffX > minMoveDistance)
						{
							if (diffX > 0)
							{
								m_movement.left = true;
							}
							else
							{
								m_movement.right = true;
							}
						}
					} 
				}
				else
				{
					// Reached by VERTICAL; only the y axis is tested.
					if (speedY < m_minSwipeSpeed)
					{
						// Swipe is below speed throesehold for Vertical
					}
					else
					{
						if (absDiffY > minMoveDistance)
						{
							if (diffY > 0)
							{
								m_movement.down = true;
							}
							else
							{
								m_movement.up = true;
							}
						}
					}
				}
				
				m_movement.Display();
			}
		}
		
		return performedMovement;
	}

	/// <summary>
	/// The larger per-axis speed, in pixels per second, of the last resolved swipe.
	/// </summary>
	public float Speed
	{
		get { return m_speed; }
	}
}
