/*
 * Drives a decorative spider as a per-frame state machine: it walks along the floor, pauses to
 * look around, climbs up either side, drops on a thread from the top, and can be squashed by a
 * touch, after which it falls away and starts a new round. Update dispatches on m_state, and each
 * state treats its sprite's enabled flag as a first-frame marker, so hiding and disabling a sprite
 * makes the next entry redo its setup. A looping movement sound is started, paused, resumed and
 * stopped along with the state changes, and everything is hidden on the menu-type screens.
 */
using UnityEngine;

public class SpiderAnimation : MonoBehaviour {
	private gtSprite m_hangingThread;
	private gtAnimatedSprite m_spiderWalking;
	private gtAnimatedSprite m_spiderIdle;
	private gtAnimatedSprite m_spiderHanging;
	private gtAnimatedSprite m_spiderSquash;
	private State m_state;
	
	/// <summary>
	/// X positions at which a left or right walk ends and the spider goes idle; they are re-picked
	/// when a walk starts, based on where it stands.
	/// </summary>
	private float m_leftBound = -40.0f;
	private float m_rightBound = 1000.0f;
	
	/// <summary>
	/// Seconds of movement left in the current hang; it counts down only while the spider moves,
	/// not during the pause at the bottom.
	/// </summary>
	private float m_hangingTime;
	private bool m_hangingDown = true;
	private float m_hangingIdleTime;
	/// <summary>
	/// Lowest y of the current hang, re-rolled in 80..299 for each hang; m_threadInitialY is the
	/// anchor y the thread is stretched from.
	/// </summary>
	private float m_hangingLimitY = 50.0f;
	private float m_threadInitialY;
	private const float SPIDER_IDLE_TIME = 0.4f;
	
	private float m_squashTimeStay;
	private float m_fallingSpeed;
	
	private bool m_soundStopped = true;
	/// <summary>
	/// Seconds Update skips before doing anything; it starts at 0, so only the first frame is
	/// skipped, and it is set to 3 after a squash.
	/// </summary>
	private float m_idleTime;
	
	private enum SoundState
	{
		NONE,
		PLAY,
		PAUSE,
		RESUME,
		STOP
	}
	
	private enum State {
		NONE,
		WALKING_LEFT,
		WALKING_RIGHT,
		WALKING_UP_LEFT,
		WALKING_UP_RIGHT,
		IDLE,
		HANGING,
		SQUASH
	}

	// Use this for initialization
	void Start () {

		m_spiderWalking = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT, "spider_walking/spider_walking_",90, 20.0f, 1, true);
		m_spiderHanging = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT, "spider_climbing/spider_eyeblink_",90,2.0f, 1, true);
		m_spiderIdle = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT,"spider_looking_around/spider_looking_around_",90, 6.0f, 1, true);
		m_spiderSquash = gtSpriteManager.AddAnimatedSprite(TxLayers.DEFAULT,"spider_squish/spider_squish_",90, 20.0f, 1, true);
        m_hangingThread = gtSpriteManager.AddSprite(TxLayers.DEFAULT,"hanging_thread",89);

		// Starts at x 960 with its center half a height above y -4, so its bottom sits just below
		// 0.
		m_spiderWalking.SetPos(960,m_spiderWalking.height*0.5f-4);
		m_state = State.WALKING_LEFT;
		m_idleTime = 0;
		
		if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
		|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
			m_leftBound -= 88;//iphone 5 width is 128px bigger than original resized image
		}
		
		HideSpiderAssets();
	}
	
	/// <summary>
	/// Hiding and disabling these sprites also resets their first-frame markers; the squash sprite
	/// is only hidden.
	/// </summary>
	private void HideSpiderAssets(){
		m_spiderWalking.Hide(true);
		m_spiderWalking.enabled = false;
		m_spiderIdle.Hide(true);
		m_spiderIdle.enabled = false;
		m_spiderHanging.Hide(true);
		m_spiderHanging.enabled = false;
		m_hangingThread.hidden = true;
		m_hangingThread.enabled = false;
		m_spiderSquash.Hide(true);
		m_spiderSquash.enabled = true;
	}
	
	/// <summary>
	/// Called each frame in HANGING. While time is left, the first call places spider and thread
	/// above the top edge, and later calls lower the spider at 240 units per second, pause 3
	/// seconds, then raise it. When time runs out, the thread is removed and a roll decides whether
	/// to start a walk or roll again next frame.
	/// </summary>
	private void HangingAnimation(){
        if (m_hangingTime <= 0)
        {
            if (m_hangingThread.enabled == true)
            {
                m_hangingThread.hidden = true;
                m_spiderHanging.Hide(true);
                m_spiderHanging.enabled = false;
                m_hangingThread.enabled = false;
                m_hangingDown = true;
                m_hangingIdleTime = 0;
            }

            // 0..499, so 299 of 500 rolls start a walk; otherwise the state stays HANGING with no
            // time left.
            int animationType = UnityEngine.Random.Range(0, 500);
            if (animationType > 200)
            {
                PlaySpiderMovementSound(SoundState.PLAY);
                // An even roll enters from x 960 walking left; an odd roll enters from x -40 (-128
                // on the two wider devices) walking right.
                animationType = animationType % 2;
                if (animationType == 0)
                {
                    m_spiderWalking.SetPos(960.0f, m_spiderWalking.height * 0.5f - 4.0f);
                    m_state = State.WALKING_LEFT;
                }
                else if (animationType == 1)
                {
                    int position = -40;

                    //if iPhone 4 - no change
                    //if iPhone 5 - set object outside screen boundary
                    if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5
                                    || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
                    {
                        position -= 88;//offset by 88
                    }
                    m_spiderWalking.SetPos(position, m_spiderWalking.height * 0.5f - 4.0f);
                    m_state = State.WALKING_RIGHT;
                }
            }
        }
        else
        {
            if (m_hangingThread.enabled == false)
            {
                m_hangingThread.enabled = true;
                m_hangingThread.hidden = false;
                m_spiderHanging.enabled = true;
                m_hangingDown = true;
                float zPos = m_hangingThread.transform.position.z;
                var spiderHangPos = m_spiderHanging.transform.position;
                // Starts above the top at y 640 plus the sprite's width, near the left (100..179)
                // or right (870..889) edge, and the thread is anchored at that y.
                spiderHangPos.y = 640.0f + m_spiderHanging.width;

                int hangingPosition = UnityEngine.Random.Range(0, 200);
                if (hangingPosition < 100)
                    spiderHangPos.x = UnityEngine.Random.Range(100, 180);
                else
                    spiderHangPos.x = UnityEngine.Random.Range(870, 890);
                m_threadInitialY = spiderHangPos.y;

                m_spiderHanging.transform.position = spiderHangPos;
                // The thread takes the spider's x and y but keeps its own z.
                spiderHangPos.z = zPos;
                m_hangingThread.transform.position = spiderHangPos;
                m_spiderHanging.PlayAnim();
                m_hangingLimitY = UnityEngine.Random.Range(80, 300);
            }

            Vector3 threadPos = m_hangingThread.transform.position;
            Vector2 threadScale = Vector2.zero;

            Vector3 spiderPosition = m_spiderHanging.transform.position;

            float animSpeed = Time.deltaTime * 240;

            if (m_hangingIdleTime <= 0)
            {
                if (m_hangingDown)
                {
                    spiderPosition += new Vector3(0, -1, 0) * animSpeed;
                }
                else
                {
                    spiderPosition += new Vector3(0, +1, 0) * animSpeed;
                }

                // Reaching the limit flips direction and starts the 3-second pause; on the way up
                // y only grows, so this does not fire again.
                if (spiderPosition.y <= m_hangingLimitY)
                {
                    m_hangingDown = false;
                    m_hangingIdleTime = 3;
                }

                m_hangingTime -= Time.deltaTime;
            }
            else
            {
                m_hangingIdleTime -= Time.deltaTime;
            }

            //calculate thread position and scale based on spider vertical position
            threadScale.y = (m_threadInitialY - spiderPosition.y) / m_hangingThread.height;
            threadScale.x = 0.5f;
            m_hangingThread.SetScale(threadScale.x, threadScale.y);
            threadPos.y = (m_threadInitialY + spiderPosition.y) * 0.5f;
            m_spiderHanging.transform.position = spiderPosition;

            m_hangingThread.transform.position = threadPos;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // currentScreen is read right after, so nothing runs until a ScreenManager exists.
        if(ScreenManager._instance == null){
            return;
        }

        //In Main menu hide the spider
        if(ScreenManager._instance.currentScreen.ScreenId == SubScreenID.MainMenu
           || ScreenManager._instance.currentScreen.ScreenId == SubScreenID.GameMenu
		   || ScreenManager._instance.currentScreen.ScreenId == SubScreenID.Credits
		   || ScreenManager._instance.currentScreen.ScreenId == SubScreenID.None
		   || ScreenManager._instance.currentScreen.ScreenId == SubScreenID.AchievementsScreen
		   || ScreenManager._instance.currentScreen.ScreenId == SubScreenID.Store){
			HideSpiderAssets();
			// The loop is stopped only once per visit to these screens, although the hiding
			// repeats every frame.
			if(m_soundStopped == false){
				PlaySpiderMovementSound(SoundState.STOP);
				m_soundStopped = true;
			}
			return;
		}
		
		if(m_idleTime >= 0){
			m_idleTime -= Time.deltaTime;
			return;
		}
		
		// Restarts the movement loop once, unless the spider is hanging or idle.
		if(m_soundStopped == true && m_state != State.HANGING && m_state != State.IDLE){
			PlaySpiderMovementSound(SoundState.PLAY);
			m_soundStopped = false;
		}
		
		// A touch can squash the spider in any state except SQUASH itself.
		if(m_state != State.SQUASH){
			CheckSpiderSquash();
		}
		
		float BundleOffsetY = 4.0f;
		
		if(m_state == State.WALKING_LEFT){

			Vector3 pos = m_spiderWalking.transform.position;

			//if this is the first walk to this direction
			if(m_spiderWalking.enabled == false){
				m_spiderWalking.enabled = true;
				m_spiderWalking.PlayAnim();
				m_spiderWalking.transform.localEulerAngles = new Vector3(0, 0, 0);

				if(pos.x  > 180 && pos.x < 220){// if walking from the center
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_leftBound = -40;
						if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5 
						|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
							m_leftBound -= 88;//iphone 5 width is 128px bigger than original resized image
						}
					}else{
						m_leftBound = 868;
					}
				}else if(pos.x > 840 && pos.x < 880){//if walking on the right
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_leftBound = -40;
						if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
						|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
							m_leftBound -= 88;//iphone 5 width is 128px bigger than original resized image
						}
					}else{
						m_leftBound = 200;
					}
				}else if(pos.x < 0 || pos.x > 980){//if is walking on top left, always walk to the opposite side
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_leftBound = 200.0f;
					}else{
						m_leftBound = 868;
					}
				}
			}

			float animSpeed = Time.deltaTime * 240;
			
			// Past the bound the spider goes IDLE and the idle sprite takes its position; the step
			// below still moves the hidden walking sprite one more frame.
			if(pos.x < m_leftBound){
				m_state = State.IDLE;
				PlaySpiderMovementSound(SoundState.PAUSE);
				m_spiderWalking.Hide(true);
				m_spiderWalking.enabled = false;
				m_spiderIdle.SetPos(pos);
			}

			pos += new Vector3(-1,0,0) * animSpeed;
			m_spiderWalking.transform.position = pos;
		}
		
		if(m_state == State.WALKING_RIGHT){

			Vector3 pos = m_spiderWalking.transform.position;

			// Same setup as the left walk, but rotated 180 degrees about y to face right, with the
			// choice stored in m_rightBound.
			if(m_spiderWalking.enabled == false){
				//if this is the first walk to this direction
				m_spiderWalking.enabled = true;
				m_spiderWalking.PlayAnim();
				m_spiderWalking.transform.localEulerAngles = new Vector3(0, 180, 0);
					
				if(pos.x  > 180 && pos.x < 220){// if walking from the center
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_rightBound = -40;
						if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
						|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
							m_rightBound -= 88;//iphone 5 width is 128px bigger than original resized image
						}
					}else{
						m_rightBound = 868;
					}
				}else if(pos.x > 840 && pos.x < 880){//if walking on the right
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_rightBound = -40;
						if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
						|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
							m_rightBound -= 88;//iphone 5 width is 128px bigger than original resized image
						}
					}else{
						m_rightBound = 200;
					}
				}else if(pos.x < 0 || pos.x > 980){//if is walking on top left, always walk to the opposite side
					//random step to change directions
					int randomDirection = UnityEngine.Random.Range(0, 500);
					if(randomDirection > 250){
						m_rightBound = 200.0f;
					}else{
						m_rightBound = 868;
					}
				}
			}

			float animSpeed = Time.deltaTime * 240;
			
			if(pos.x > m_rightBound){//960 - LandscapeScreenSize.x
				m_state = State.IDLE;
				PlaySpiderMovementSound(SoundState.PAUSE);
				m_spiderWalking.Hide(true);
				m_spiderWalking.enabled = false;
				m_spiderIdle.SetPos(pos);
			}

			pos += new Vector3(1,0,0) * animSpeed;
			m_spiderWalking.transform.position = pos;
		}else if(m_state == State.IDLE){
			// Plays the look-around once; loopCycles of 1 lets IsAnimationCompleted report the
			// end.
			if(!m_spiderIdle.enabled){//if this animation is not running
				
				m_spiderIdle.enabled = true;
				m_spiderIdle.PlayAnim();
				m_spiderIdle.loopCycles = 1;
			}
			
			// Off screen, 299 of 500 rolls walk back toward the screen and the rest hang for 5
			// seconds. On screen, the spider climbs when x is below 240 or above 840; otherwise
			// 120 of 500 rolls walk right and the rest walk left. At exactly 0 or 960 neither
			// branch runs, so the state stays IDLE and the animation replays.
			if(m_spiderIdle.IsAnimationCompleted()){
				int animationType = UnityEngine.Random.Range(0, 500);
				float posX = m_spiderIdle.transform.position.x;//960 - LandscapeScreenSize.x
				
				if(posX > 960 || posX < 0){
					if(animationType > 200){
						PlaySpiderMovementSound(SoundState.RESUME);
						if(posX > 960)
							m_state = State.WALKING_LEFT;
						else
							m_state = State.WALKING_RIGHT;
					}else{
						m_state = State.HANGING;
						PlaySpiderMovementSound(SoundState.PAUSE);
						m_hangingTime = 5;
					}
				}else if(posX < 960 && posX > 0){ //960 - LandscapeScreenSize.x
					PlaySpiderMovementSound(SoundState.RESUME);
					if(posX < 240){//960-960x0.75
						m_state = State.WALKING_UP_LEFT;
					}else if(posX > 840){//960 - 960x0.25
						m_state = State.WALKING_UP_RIGHT;
					}else if(animationType < 120){
						m_state = State.WALKING_RIGHT;
					}else{
						m_state = State.WALKING_LEFT;
					}
				}
				m_spiderIdle.Hide(true);
				m_spiderIdle.enabled = false;
			}
		}else if(m_state == State.WALKING_UP_LEFT){
			
			Vector3 pos = m_spiderWalking.transform.position;
			
			if(m_spiderWalking.enabled == false){
				m_spiderWalking.enabled = true;
				m_spiderWalking.PlayAnim();
				m_spiderWalking.transform.localEulerAngles = new Vector3(0, 180, 270);
				// Snaps the climb to x 204 and turns the sprite to face up.
				pos.x = 204;
			}
			float animSpeed = Time.deltaTime * 240;	
			// Above y 800 the climb ends: the spider returns to the floor just off the left edge,
			// the next left stop is set to 868, and it goes idle.
			if(pos.y > 800){//960-LandscapeScreenSizeHeight-160
				pos.y = m_spiderWalking.height*0.5f - BundleOffsetY;
				pos.x = -20;
				if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
				|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
					pos.x = -176;//offset by 156
				}
				m_leftBound = 868.0f;//960 - m_spiderWalking.width
				m_state = State.IDLE;
				PlaySpiderMovementSound(SoundState.PAUSE);
				m_spiderWalking.Hide(true);
				m_spiderWalking.enabled = false;
				m_spiderIdle.SetPos(pos);
			}
			// Climbs at 240 units per second while drifting 0.04 left per unit up, about 9.6 units
			// per second.
			float slopeY = 1.0f;
			float slopex = -0.04f;

			pos += new Vector3(slopex,slopeY,0) * animSpeed;
			m_spiderWalking.transform.position = pos;
		}else if(m_state == State.WALKING_UP_RIGHT){
			Vector3 pos = m_spiderWalking.transform.position;
			if(m_spiderWalking.enabled == false){
				m_spiderWalking.enabled = true;
				m_spiderWalking.PlayAnim();
				m_spiderWalking.transform.localEulerAngles = new Vector3(0, 0, -90);
				// Mirrors the left climb on the right side: it starts at x 866 and drifts 0.088
				// left per unit up (about 21 per second). It ends off the right edge, with the
				// next right stop set to 200.
				pos.x = 866;
			}
			float animSpeed = Time.deltaTime * 240;	
			if(pos.y > 800){
				pos.y = m_spiderWalking.height*0.5f - BundleOffsetY;
				pos.x = 1000;
				if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5
				|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
					pos.x = 1224;//offset by 224
				}
				m_rightBound = 200;
				m_state = State.IDLE;
				PlaySpiderMovementSound(SoundState.PAUSE);
				m_spiderWalking.Hide(true);
				m_spiderWalking.enabled = false;
				m_spiderIdle.SetPos(pos);
			}
			float slopeY = 1.0f;
			float slopex = -0.088f;
			pos += new Vector3(slopex,slopeY,0) * animSpeed;
			m_spiderWalking.transform.position = pos;
		}else if(m_state == State.HANGING){
            HangingAnimation();
		}else if(m_state == State.SQUASH){
            MoveSquashSpider();
		}
	}
	
	/// <summary>
	/// Only the first touch in its Began phase counts, and Vector2.zero stands for no touch, so a
	/// touch exactly at the screen origin is ignored. While hanging the point is tested against the
	/// hanging sprite, otherwise against the walking sprite.
	/// </summary>
	private void CheckSpiderSquash(){
		Vector2 touchPos = Vector2.zero;
		
		int touchCount = Input.touchCount;
		if(touchCount > 0){
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began){
				touchPos = touch.position;
			}
		}
		
		if(Vector2.zero != touchPos){
			Vector3 pos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(touchPos.x, touchPos.y, 0));
			Vector2 pos2D = new Vector2(pos.x, pos.y);
			
			if(m_state == State.HANGING){
				if(m_spiderHanging.Contains(ref pos2D)){
					SetSquashState(m_spiderHanging);
				}
			}else{
				if(m_spiderWalking.Contains(ref pos2D)){
					SetSquashState(m_spiderWalking);
				}
			}
		}
	}
	
	private void SetSquashState(gtAnimatedSprite spider){
		// Read before HideSpiderAssets hides the source sprite; the squash sprite then rests 0.4
		// seconds before falling at an initial 160 units per second.
		Vector2 position = spider.GetPos();

		m_state = State.SQUASH;
		HideSpiderAssets();
		m_spiderSquash.SetPos(position);
		m_spiderSquash.enabled = true;
		m_spiderSquash.PlayAnim();
		m_squashTimeStay = SPIDER_IDLE_TIME;
		m_fallingSpeed = 160;
		PlaySpiderMovementSound(SoundState.STOP);
		AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(Achievement.CLICKED_ON_SPIDER);
		
		//play sqush spider sound
		int rand = UnityEngine.Random.Range(0, 1000);
		SfxFile sound = SfxFile.SPIDER_SQUISH_1;
		// rand is 0..999: 301..699 picks the second squish, 701..999 the third, and 0..300 or
		// exactly 700 keep the first.
		if(rand > 300 && rand < 700){
			sound = SfxFile.SPIDER_SQUISH_2;
		}else if(rand > 700 && rand < 1000){
			sound = SfxFile.SPIDER_SQUISH_3;
		}
		AudioManager.PlaySfx(sound);
	}
	
	private void MoveSquashSpider(){
		if(m_squashTimeStay >= 0){
			m_squashTimeStay -= Time.deltaTime;
			return;
		}
		
		//about to falll
		m_fallingSpeed += Time.deltaTime * 640;
		float animSpeed = Time.deltaTime * m_fallingSpeed;
		Vector3 position = m_spiderSquash.transform.position;
		position += new Vector3(0,-1, 0) * animSpeed;
		
		// Once the spider is fully below y 0, a new round is chosen and Update waits 3 seconds.
		if(position.y <= -m_spiderSquash.height){
			m_spiderSquash.Hide(true);
			m_spiderSquash.enabled = false;
			
			int newWalkingSide = UnityEngine.Random.Range(0, 100);
			// 0..99 modulo 3 gives 34 chances of walking left and 33 each of walking right or
			// hanging for 5 seconds. Walks set m_soundStopped so Update restarts the loop; hanging
			// leaves it off.
			newWalkingSide = newWalkingSide % 3;
			
			if(newWalkingSide == 0){
				m_spiderWalking.SetPos(960.0f, m_spiderWalking.height*0.5f - 4.0f);//960 - LandscapeScreenSize.x
				m_state = State.WALKING_LEFT;
				m_soundStopped = true;
			}else if(newWalkingSide == 1){
				int startPos = -40;
				
				if(DeviceManager.Instance.CurrentReferenceDevice ==  Device.IPHONE_5 
				|| DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW){
					startPos -= 88;//iphone 5 width is 128px bigger than original resized image
				}
				
				m_spiderWalking.SetPos((float)startPos, m_spiderWalking.height*0.5f - 4.0f);//960 - LandscapeScreenSize.x
				m_state = State.WALKING_RIGHT;
				m_soundStopped = true;
			}else if(newWalkingSide == 2){
				m_state = State.HANGING;
				m_hangingTime = 5;
			}
			m_idleTime = 3.0f;
		}
		
		m_spiderSquash.transform.position = position;
	}

	/// <summary>
	/// Each state maps to one AudioManager call on the shared movement loop; NONE does nothing.
	/// </summary>
	private void PlaySpiderMovementSound(SoundState state){
		switch(state){
			case SoundState.PLAY:
				AudioManager.PlaySfxWithLoop(SfxLoopingFile.SPIDER_MOVEMENT);
			break;
			case SoundState.PAUSE:
				AudioManager.PauseLoopingSfx(true);
			break;
			case SoundState.RESUME:
				AudioManager.PauseLoopingSfx(false);
			break;
			case SoundState.STOP:
				AudioManager.StopLoopingSfx();
			break;
		}
	}
}
