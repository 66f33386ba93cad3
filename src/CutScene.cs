/*
 * Plays a five-screen timed cutscene, then loads the main menu through the "Loading" scene. Start
 * builds every sprite hidden, and each frame Update handles the skip button and taps first. It
 * then lets UpdateCutScene switch screens when m_timeElapsed passes an entry of m_screenEndTimes,
 * fade a black overlay around each boundary and call that screen's method. After that it advances
 * time and the message fade-in. The screens share m_timeElapsed, m_currentScreen and the message
 * state (m_isShowingMessage, m_messageIndex, m_messageTimer), which UpdateCutScene resets when a
 * screen begins. Skipping and finishing the last screen both set the same scene targets and resume
 * notifications before loading.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutScene : MonoBehaviour {
	
    // # of screens
    private const int			m_nofScreens				= 5;

    /// <summary>
    /// Multiplies elapsed seconds in FirstScreen's index formulas; at 1.0 each candy and face stays
    /// up for one second.
    /// </summary>
    private const float			CANDY_TRANSITION_TIME		= 1.0f;
    private const float			INITIAL_DELAY_BEFORE_CANDY	= 4.4f;
    /// <summary>
    /// Seconds over which Update ramps a new message's alpha from 0 to 1.
    /// </summary>
    private const float			FADE_IN_TIME				= 1f;
	
    /// <summary>
    /// Width of the overlay fade window on each side of a screen end time: 0.2 s before the end and
    /// 0.2 s after it.
    /// </summary>
    private float				m_transitionTime			= 0.2f;
    // end times of each screen
    private int[]				m_screenEndTimes			= new int[] { 16, 26, 42, 50, 55 };
    /// <summary>
    /// 1-based screen number, from 1 to m_nofScreens; going past 5 leaves the cutscene.
    /// </summary>
    private int					m_currentScreen				= 1;
    /// <summary>
    /// Counts down only while m_isShowingMessage is true. When it reaches zero, screens 2 and 3
    /// show their next message and reset it to 3 s.
    /// </summary>
    private float				m_messageTimer				= 1.0f;

    private List<gtSprite>		m_splashSpritesBGs;
    private List<GameObject>	m_cutSceneBgGOs;
    private List<gtSprite>		m_candySprites;
    private List<gtSprite>		m_faceSprites;
    private List<gtSprite>		m_candiesAnim;
    private List<AnimatingSpritebyAngle>	m_candiesAnimated;
    private gtSprite			m_monster;
    private gtSprite			m_harry;
    private gtSprite			m_transOverlay;
    /// <summary>
    /// Seconds since Start, advanced by Update and moved forward by taps in NextFrameByClick.
    /// </summary>
    private float				m_timeElapsed;
    private Button				m_skip;
    private int					m_candyIndex;
    private GameObject			m_camera;
    /// <summary>
    /// Set as soon as the centering tween starts in ThirdScreen, so the tween is started only once.
    /// </summary>
    private bool				m_centeredCamera;
    /// <summary>
    /// Ends ThirdScreen's zoom and message sequence; FourthScreen also uses it to snap the camera
    /// when screen 3 was cut short.
    /// </summary>
    private bool				m_zoomedOutCompleted;
    private bool				m_isHarryAnimated;

    private List<Text>			m_cutsceneTextList;
    private GameObject			m_messageGO;
    private gtSprite			m_textBg;
    private Text				m_messageText;
    /// <summary>
    /// Fade-in state: while the flag is set, Update grows the elapsed time and pushes elapsed /
    /// FADE_IN_TIME as alpha to the message.
    /// </summary>
    private bool				m_startInstructionFadeIn	= false;
    private float				m_instructionAlphaTimeElapsed = 0.0f;
    private float				m_instructionAlpha			= 0.0f;
	
    private bool				m_isShowingMessage			= false;
    private int					m_messageIndex				= 0;
	
    /// <summary>
    /// Puts candy sprite 'index' at a fixed layout spot around the first screen; indices outside
    /// 0–4 are left where they are. Start calls it once per candy.
    /// </summary>
    private void SetCandyPos(int index) {
        switch(index)
        {
		case 0: 
		    m_candySprites[index].SetPos(179f, 206f);
		    break;
	    case 1:
                m_candySprites[index].SetPos(176.5f, 462.5f);
                break;
            case 2:
                m_candySprites[index].SetPos(491.5f, 570f);
                break;
            case 3:
                m_candySprites[index].SetPos(707f, 486.5f);
                break;
            case 4:
                m_candySprites[index].SetPos(767f, 250.5f);
                break;
            default:
                break;
        }
    }
	
    private void Awake()
    {
        // Forces LandscapeLeft when the device is not already in a landscape orientation, and
        // records the horizontal layout for notifications.
        if(Screen.orientation != ScreenOrientation.LandscapeLeft  && Screen.orientation != ScreenOrientation.Landscape && Screen.orientation != ScreenOrientation.LandscapeRight )
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            NotificationManager.Instance.CurrentScreenOrientation = LevelOrientation.HORIZONTAL;
        }
    }
	
    private void Start()
    {
        m_timeElapsed = 0.0f;
        m_splashSpritesBGs	= new List<gtSprite>();
        m_camera		= GameObject.FindGameObjectWithTag("MainCamera");

        // add sprites
        m_monster = gtSpriteManager.AddSprite(0, "cutscene_monster", -18);
        // The monster starts off to the right of the view (further right on the two listed
        // devices), so ThirdScreen's tween slides it in.
        float offsetPosMonster = 1180f;
        if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 ||
	       DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) { 
            offsetPosMonster += 88f;
        }
        m_monster.SetPos(offsetPosMonster, 54f);
        m_monster.hidden = true;

        m_harry   = gtSpriteManager.AddSprite(0, "harry_with_hat", -19);
        // Harry starts below and left of the view until FourthScreen tweens him in.
        m_harry.SetPos(-100,-50);
        m_harry.hidden = true;

        m_cutSceneBgGOs	= new List<GameObject>();
        // Add the different screens' 
        for (int i = 1; i <= m_nofScreens; ++i)
        {
            string whichScreen	= "cutscene_bg_" + i;
            GameObject sceneGO	= new GameObject(whichScreen);
            // Every screen object starts inactive; UpdateCutScene activates only the current one.
            sceneGO.active = false;
            // Screens 1–3 use one background sprite each, and screen 4 stacks three menu sprites.
            // Screen 5 gets an empty object, so it shows only FifthScreen's text.
            if (i < 4)
            {
                gtSprite curSplash	= gtSpriteManager.AddSprite(4, whichScreen, -20);
                curSplash.SetPos(480f, 320f);
                curSplash.hidden	= true;
                //Place it in its game object
                curSplash.gameObject.transform.parent	= sceneGO.transform;
                m_splashSpritesBGs.Add(curSplash);
            }
            else if (i == 4)
            {
                gtSprite bg		= gtSpriteManager.AddSprite(1, "mainmenu_background", -25);
                gtSprite midg	= gtSpriteManager.AddSprite(1, "mainmenu_midground", -23);
                gtSprite fg		= gtSpriteManager.AddSprite(0, "keepout", -21);
                bg.SetPos(480f, 400f);
                midg.SetPos(480f, 320f);
                fg.SetPos(771.5f, 127f);
                bg.gameObject.transform.parent	= sceneGO.transform;
                midg.gameObject.transform.parent= sceneGO.transform;
                fg.gameObject.transform.parent	= sceneGO.transform;
            }
			
            m_cutSceneBgGOs.Add(sceneGO);
        }
		
        // candy sprites
        m_candySprites	= new List<gtSprite>();
        m_candyIndex	= 0;
        // Five candies: sprite "candy1" goes to index 0 and "candy5" to index 4, matching
        // SetCandyPos.
        for (int i = 1; i < 6; i++)
        {
            string spriteName = "candies/candy" + i;
            m_candySprites.Add(gtSpriteManager.AddSprite(5,
	                                                     spriteName,
	                                                     -19));
            m_candySprites[i - 1].hidden = true;
            SetCandyPos(i - 1);
        }
		
        // Faces
        m_faceSprites = new List<gtSprite>();
        // Five faces share one position, and FirstScreen shows one of them at a time.
        for (int i = 1; i < 6; i++)
        {
            string spriteName	= "faces/frame" + i;
            m_faceSprites.Add(gtSpriteManager.AddSprite(0,
	                                                    spriteName,
	                                                    -19));
            m_faceSprites[i - 1].hidden		= true;
            m_faceSprites[i - 1].SetPos(488.1f, 278.2f);
			
        }
		
        // Only the first screen is active at start.
        m_cutSceneBgGOs[0].SetActiveRecursively(true);
		
        // The first matching branch wins. An IPHONE_5 reference with one of the three listed
        // actual devices takes its own offset, and any other IPHONE_5 or unknown iOS device gets
        // 80.
        float offsetSkip = 0f;
        if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) {
            offsetSkip = -60f;
        } else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WVGA) {
            offsetSkip = -10f;
        } else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA) {
            offsetSkip = 0f;
        } else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA) {
            offsetSkip = 20f;
        } else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) {
            offsetSkip = 80f;
        }
        m_skip = new Button(string.Empty,"skip",SpriteSheet.HIGH_QUALITY_ALPHA, 920f + offsetSkip,590f, FontName.BUTTON_FONT,Color.white);
        m_skip.SetDepth(-18);	
        m_skip.SetClickSound(SfxFile.BUTTON_CLICK);
		
        // A 2×2-pixel crop of "flat", scaled by 142×80 and tinted black at the screen center,
        // forms the full-view cover. UpdateCutScene sets its alpha.
        m_transOverlay		= gtSpriteManager.AddSprite(5,
	                                                    "flat", -17);
        m_transOverlay.Crop(gtSpriteManager.PixelSpaceToUVSpace(0, 2f, 2f));
        m_transOverlay.SetScale(142f, 80f);
        m_transOverlay.SetColor(Color.black);
        m_transOverlay.SetPos(480f, 320f);
        m_transOverlay.hidden	= true;
		
        m_isShowingMessage	= false;
        m_messageIndex		= 0;
		
        // The music is started only when it is not already playing, so a track already running
        // keeps going without a restart.
        if(!AudioManager.IsPlayingThis(MusicFile.MAIN_MENU_BG)) {
            AudioManager.PlayMusic(MusicFile.MAIN_MENU_BG, true);
        }

        // In-game notifications are paused for the whole cutscene; leaving it resumes them.
        NotificationManager.Instance.PauseNotificationDisplay(true);
    }
	
    // The 1st screen shows what candies and notes can be found in the game
    // the faces surrounding the candies
    // Harry's sad face over them
    private void FirstScreen()
    {
        // This gives Harry's face 0.2 secs to appear
        if(m_timeElapsed > 0.2f)
        {
            // With CANDY_TRANSITION_TIME at 1, the candy index is whole seconds past 4.4 s. At
            // 4.3 s it is -0.1, which truncates to 0, so candy 0 appears at about 3.4 s. At 5.4 s
            // it gives 1, and so on.
            m_candyIndex				= (int)(m_timeElapsed * CANDY_TRANSITION_TIME - INITIAL_DELAY_BEFORE_CANDY);
            // Faces trail the candies by 0.2 s: (int)(t − 4.6) first reaches 0 just after 3.6 s
            // and reaches 1 at 5.6 s.
            int faceIndex = (int) ( m_timeElapsed * CANDY_TRANSITION_TIME - 4.6f);
				
            // Shows the sad message once, before the first candy; the m_messageIndex check stops
            // it from repeating after it is removed.
            if( m_candyIndex < 0 && !m_isShowingMessage && m_messageIndex == 0 )
            {
                string message	= GetMessageToDisplay("harry_sad");
                DisplayMessage(message);
                m_isShowingMessage	= true;
                ++m_messageIndex;
            }
				
            // Runs once per candy because that candy is un-hidden at the end of the block.
            if (m_candyIndex >= 0 && m_candyIndex < m_candySprites.Count && m_candySprites[m_candyIndex].hidden == true)
            {
                string message		= GetMessageToDisplay("candy");
                // Newlines are removed so that the repeated phrase stays on one line.
                message				= message.Replace(System.Environment.NewLine,string.Empty);
                string messageToDisplay	= string.Empty;
                // Appends the phrase once for each index from 0 up to m_candyIndex while index + 1
                // < 5, so at most four copies, joined by ", ". Example: index 2 gives three copies
                // and two separators; index 4 still gives four.
                for( int index=0 ;  index<= m_candyIndex ; ++index)
                {					
                    if ( index + 1 < m_candySprites.Count )
                    {
                        messageToDisplay	+= message;
                        if (index < m_candyIndex)
                        {
                            messageToDisplay+= ", ";
                        }
                    }
                }
                // On the last candy the "more_candy" text is added after a space.
                if ( m_candyIndex + 1 == m_candySprites.Count)
                {
                    messageToDisplay		= messageToDisplay +" " + GetMessageToDisplay("more_candy");
                }
				
                // Only the first candy builds the background and message object; later candies
                // reuse them and replace only the text.
                if ( m_candyIndex == 0 )
                {
                    DisplayMessage(messageToDisplay);
                }

                // The text built by DisplayMessage, or by the previous candy, is destroyed and
                // rebuilt left-aligned at x 120 under the same message object.
                if ( m_messageText != null )
                {
                    Object.Destroy(m_messageText.TextGameObject);
					
                    m_messageText	= new Text(messageToDisplay,
	                                           FontName.HELP_FONT,
	                                           120f,
	                                           64f,
	                                           82,
	                                           Color.white,
	                                           gtTextAlignment.Left);
					
                    m_messageText.TextGameObject.transform.parent =	m_messageGO.transform;
                }
                ++m_messageIndex;
                m_candySprites[m_candyIndex].hidden = false;
            }
            else if (m_candyIndex == m_candySprites.Count && m_candySprites[m_candyIndex - 1].hidden == true)
            {
                RemoveMessage();
                // Make all the candies show at the end
                for (int i = 0; i < m_candyIndex; ++i)
                {
                    m_candySprites[i].hidden = false;
                }
            }

            // Each new face replaces the previous one, so only one face shows at a time.
            if (faceIndex >= 0 && faceIndex < m_faceSprites.Count && m_faceSprites[faceIndex].hidden == true)
            {
                if (faceIndex != 0)
                {
                    m_faceSprites[faceIndex - 1].hidden = true;
                }
				
                m_faceSprites[faceIndex].hidden = false;
            }
            else if (faceIndex == m_faceSprites.Count && m_faceSprites[faceIndex - 1].hidden == true)
            {
                // Keep only the last face shown at the end
                for (int i = 0; i < faceIndex - 1; ++i)
                {
                    m_faceSprites[i].hidden = true;
                }
				
                m_faceSprites[faceIndex - 1].hidden = false;
            }
        }
    }
	
    // 2nd screen is when Harry talks about the mansion
    private void SecondScreen()
    {
        // Called every frame, so no face from screen 1 stays visible.
        HideFaces();
		
        // UpdateCutScene primes this screen with the flag set and a 1 s timer. The first mansion
        // message therefore appears about 1 s in and the second about 3 s later; after two
        // messages nothing more is shown.
        if( m_isShowingMessage )
        {
            m_messageTimer -= Time.deltaTime;
        }
		
        if( (m_messageTimer <= 0.0f)  && (m_messageIndex < 2))
        {
            m_messageTimer			= 3.0f;
            string message			= string.Empty;
            if( m_messageIndex == 0 )
            {
                message				= GetMessageToDisplay("harry_with_mansion_1");
            }
            else if( m_messageIndex == 1 )
            {
                message				= GetMessageToDisplay("harry_with_mansion_2");
            }
			
            DisplayMessage(message);
            ++m_messageIndex;
            m_isShowingMessage		= true;
        }
    }

    private void ThirdScreen()
    {
        // The floating candies move every frame, including during the initial 1.5 s wait.
        UpdateAnimatingCandies();
		
        // Seconds since this screen began; m_currentScreen − 2 indexes the previous screen's end
        // time (26 for screen 3).
        float elapsed = (m_timeElapsed - m_screenEndTimes[m_currentScreen - 2]);
        if( elapsed < 1.5f )
        {
            return;
        }
        // First frame after the wait: starts a 6 s tween of the camera to the center and sets the
        // flag at once, so DoPostCameraCentered only repeats that assignment.
        if (m_centeredCamera == false)
        {
            iTween.MoveTo(m_camera.gameObject,
	                      iTween.Hash("position", new Vector3(480f, 320f, -320f),
	                                  "time", 6,
	                                  "oncomplete", "DoPostCameraCentered",
	                                  "oncompletetarget", gameObject));
            m_centeredCamera	= true;
        }
        else if (m_centeredCamera == true && m_zoomedOutCompleted == false)
        {
            // From the next frame, the zoom grows 40 units per second from the 180 set on entry,
            // so reaching 320 takes about 3.5 s (180 + 40 × 3.5 = 320).
            m_camera.camera.orthographicSize += Time.deltaTime * 40f;
        }
        // Once fully zoomed out, the size is clamped. The message timer set to 1 s on entry counts
        // down only from here, so the candies message comes about 1 s later and the monster
        // message 3 s after that.
        if (m_zoomedOutCompleted == false && m_camera.camera.orthographicSize >= 320f)
        {
            m_camera.camera.orthographicSize = 320f;
			
            if( m_isShowingMessage )
            {
                m_messageTimer -= Time.deltaTime;
            }
			
            if( (m_messageTimer <= 0.0f)  && (m_messageIndex < 2))
            {
                m_messageTimer		= 3.0f;
                string message		= string.Empty;
                if( m_messageIndex == 0 )
                {
                    message			= GetMessageToDisplay("mansion_with_candies");
                }
                else if( m_messageIndex == 1 )
                {
                    message			= GetMessageToDisplay("mansion_with_monster");
					
                    float offsetPositionValue = 0f;
                    if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA ||
	                   DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) {
                        offsetPositionValue = -54f;
                    }  else if( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 ||
						DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) {
                        offsetPositionValue = 88f;
                    }
					
                    // The monster's target is x 727.3 plus a device offset, and it keeps its
                    // current depth.
                    Vector3 newMonsterPos = new Vector3(727.3f + offsetPositionValue, 250f, m_monster.gameObject.transform.localPosition.z);
                    // Setting this ends the whole block, so no later frame of screen 3 shows
                    // another message. CameraZoom, disabled on entry, is enabled again.
                    m_zoomedOutCompleted = true;
                    m_camera.GetComponent<CameraZoom>().enabled = true;
                    m_monster.hidden = false;
                    // The monster slides in over 1 s, and DoPostMonsterMove then shakes it.
                    iTween.MoveTo(m_monster.gameObject, iTween.Hash("position", newMonsterPos, "time", 1, "oncomplete", "DoPostMonsterMove", "oncompletetarget", gameObject));
                }
				
                DisplayMessage(message);
                ++m_messageIndex;
                m_isShowingMessage	= true;
            }
        }
    }
	
    // Monster coming from the right
    private void DoPostMonsterMove() {
        // Shakes the monster by up to 12 units in x and y for 0.4 s once its slide-in finishes.
        if (null != m_monster.gameObject) {
            iTween.ShakePosition(m_monster.gameObject,new Vector3(12f,12f,0f),0.4f);
        }
    }
	
    private void DoPostCameraCentered() {
        m_centeredCamera = true;
    }
	
    private void FourthScreen()
    {
        // Check if candies accumulated
        if(m_candiesAnimated.Count > 0)
        {
            HideAnimatingCandies();
        }
		
        // Stops the monster's tween or shake and hides it, since screen 4 does not show the
        // monster.
        if( null != m_monster && m_monster.hidden == false)
        {
            iTween.Stop(m_monster.gameObject);
            m_monster.hidden = true;
        }
		
        // When screen 3 ended before its zoom finished, for example after a tap, the camera is
        // snapped to the end state of that zoom.
        if (m_zoomedOutCompleted == false)
        {
            iTween.Stop(m_camera.gameObject);
            m_camera.camera.orthographicSize = 320f;
            m_camera.transform.position = new Vector3(480f, 320f, -320f);
            m_camera.GetComponent<CameraZoom>().enabled = true;
            m_zoomedOutCompleted = true;
        }
		
        // Seconds since screen 4 began (its start is m_screenEndTimes[2], which is 42).
        float elapsed = (m_timeElapsed -  m_screenEndTimes[m_currentScreen - 2]);
		
        // After 1.5 s, runs once: shows the head-popping message and slides Harry in over 1 s. The
        // device offsets have the opposite signs to the monster's.
        if( elapsed > 1.5f  && !m_isHarryAnimated)
        {
			
            string message			= GetMessageToDisplay("harry_head_popping");
            DisplayMessage(message);
            m_messageTimer			= 3.0f;
			
            float offsetPositionValue = 0f;
            if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA ||
               DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) {
                offsetPositionValue = 54f;
			}  else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 ||
				DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) {
				offsetPositionValue = -88f;
			}
			
            Vector3 newHarryPos		= new Vector3(170f + offsetPositionValue, 180f, m_harry.gameObject.transform.localPosition.z);
            m_camera.camera.orthographicSize = 320f;
            m_zoomedOutCompleted	= true;
            m_camera.GetComponent<CameraZoom>().enabled = true;
            m_harry.hidden			= false;
            iTween.MoveTo(m_harry.gameObject, iTween.Hash("position", newHarryPos, "time", 1));
			
            m_isHarryAnimated		= true;
        }
		
        // The timer still counts down here, but screen 4 shows no later message that reads it.
        if( m_isShowingMessage )
        {
            m_messageTimer		   -= Time.deltaTime;
        }
    }
	
    private void HideCandys()
    {
        for( int index = 0; index < m_candySprites.Count; ++index)
        {
            m_candySprites[index].hidden	= true;
        }
    }
	
    private void HideFaces()
    {
        // Hides all five faces.
        for( int index = 1; index <= m_faceSprites.Count; ++index)
        {
            m_faceSprites[index - 1].hidden	= true;
        }
    }
	
    /// <summary>
    /// Creates 16 floating candies for screen 3. Indices 1–10 use candy_1 to candy_10. Indices
    /// 11–16 pick Random.Range(1, 10), which for integers gives 1 to 9.
    /// </summary>
    private void CandyAnimation()
    {
        // Print randomly candy 1-10
        m_candiesAnimated	= new List<AnimatingSpritebyAngle>();
        int offset			= 0;
        int candiesPerLine	= 4;
        for (int index = 1; index < 17; ++index)
        {
            int candyChoice	   = index;
            if(candyChoice > 10) {
                candyChoice	   = Random.Range(1, 10);
            }
			
            AnimatingSpritebyAngle anim = new AnimatingSpritebyAngle();
			
            anim.Sprite     = gtSpriteManager.AddSprite(5,
	                                                   "Candy/candy_" + candyChoice,
	                                                   -19);
			
            // The horizontal offset is re-rolled to −100..99 at indices 4, 7 and 10 and kept for
            // the candies that follow.
            if (index == 4 || index == 7 || index == 10 ) {
                offset		= Random.Range(-100,100);
            }
			
            Vector2 pos		= Vector2.zero;
            anim.MovementOffset	= Vector2.zero;
            anim.Angle		= Random.Range(0,360);
            // Four columns by index % 4 and rows by integer division of index − 1. Index 5 gives x
            // = 335 + offset and y = 24 + 186 = 210; index 4 gives column 0 and row 0.
            pos.x			= 35 + (index % candiesPerLine) * 300 + offset;
            pos.y			= 24 + (index - 1)/candiesPerLine * 186;
            anim.Position	= pos;
			
            m_candiesAnimated.Add(anim);
        }
    }
	
    /// <summary>
    /// Bobs each candy vertically. The angle grows by one degree per frame and wraps at 360, and
    /// each frame adds 15 × fixedDeltaTime × sin(angle) to y. With a 0.02 s fixed step that is at
    /// most 0.3 units per frame. The changes persist because AnimatingSpritebyAngle must be a class
    /// for these member writes inside foreach to compile.
    /// </summary>
    private void UpdateAnimatingCandies()
    {
        foreach (AnimatingSpritebyAngle anim in m_candiesAnimated)
        {
            anim.Angle++;
            Vector2 offset = anim.MovementOffset;
            if(anim.Angle >= 360)
            {
                offset.y = 0;
                anim.Angle = 0;;
            }
            float rad	= anim.Angle * Mathf.Deg2Rad;
            offset.y	= 15 * Time.fixedDeltaTime * Mathf.Sin(rad);
            if( null != anim.Sprite)
            {
                anim.Position += offset;
            }
        }
    }
	
    /// <summary>
    /// Deactivates each candy's object and empties the list, which stops both the updates and
    /// FourthScreen's check.
    /// </summary>
    private void HideAnimatingCandies()
    {
        foreach (AnimatingSpritebyAngle anim in m_candiesAnimated)
        {
            anim.Sprite.gameObject.active = false;
        }
        m_candiesAnimated.Clear();
    }
	
    private void FifthScreen()
    {
        // The flag was cleared when screen 5 began, so this runs once. The text is centered
        // without a background and is not parented to m_messageGO, so RemoveMessage does not
        // destroy it.
        if( !m_isShowingMessage )
        {
            string message	= GetMessageToDisplay("black_screen");
            m_messageText	= new Text(message,
	                                   FontName.HELP_FONT,
	                                   480f, 320f, -20,
	                                   Color.white);
            m_harry.hidden	= true;
            m_isShowingMessage	= true;
        }
    }
	
    private void UpdateCutScene()
    {
        // m_currentScreen is 1-based and screenIndex is 0-based. They index m_screenEndTimes and
        // m_cutSceneBgGOs, and both must have m_nofScreens entries.
        int screenIndex	= m_currentScreen - 1;
		
        // The check is strict, so the screen changes on the first frame after its end time, and
        // the new screen's method runs on that same frame.
        if (m_screenEndTimes[screenIndex] < m_timeElapsed)
        {
            m_cutSceneBgGOs[screenIndex].SetActiveRecursively(false);
            ++m_currentScreen;
            ++screenIndex;
			
            // After the fifth screen ends (t > 55), the cutscene leaves exactly as the skip button
            // does.
            if (m_currentScreen > m_nofScreens)
            {
				GamePlayerInfo.SceneToLoad = "ScreenManager";
				GamePlayerInfo.ScreenToLoad = SubScreenID.MainMenu;
				NotificationManager.Instance.PauseNotificationDisplay(false);
                Application.LoadLevel("Loading");
                return;
            }

            // Primes screen 2's message sequence: the flag is set and the timer is 1 s, so the
            // first message comes after 1 s.
            if (m_currentScreen == 2)
            {
                HideCandys();
                HideFaces();
				
                m_isShowingMessage	= true;
                m_messageIndex		= 0;
                m_messageTimer		= 1.0f;
            }
            else if (m_currentScreen == 3)
            {
                // Screen 3 starts zoomed in on (600, 200) with size 180 and CameraZoom off;
                // ThirdScreen zooms out from there. The skip button is hidden from this screen on.
                CandyAnimation();
                m_camera.GetComponent<CameraZoom>().enabled = false;
                m_camera.camera.orthographicSize = 180f;
                m_camera.transform.position = new Vector3(600, 200f, -320f);
                m_skip.SetHidden(true);
				
                m_isShowingMessage	= true;
                m_messageIndex		= 0;
                m_messageTimer		= 1.0f;
            }
            else if (m_currentScreen == 4)
            {
                // 4th Screen
                m_isShowingMessage	= false;
                // Screen 4 starts with the flag cleared, so its timer stays frozen until
                // FourthScreen shows its message.
                m_messageTimer		= 1.0f;
            }
            else if (m_currentScreen == 5)
            {
                // 5th Screen
                m_isShowingMessage	= false;
            }
            m_cutSceneBgGOs[screenIndex].SetActiveRecursively(true);
        }
        else if (screenIndex > 0 && m_screenEndTimes[screenIndex - 1] + m_transitionTime >= m_timeElapsed)
        {
            // Fade out last sentence of a screen and first sentence of the next screen
            float alpha = 1.0f - (m_timeElapsed - m_screenEndTimes[screenIndex - 1]);
            if (m_transOverlay.hidden)
            {
                m_transOverlay.hidden = false;
            }
            m_transOverlay.SetColor(new Color(0,0,0,alpha));
        }
        else if (m_screenEndTimes[screenIndex] - m_transitionTime <= m_timeElapsed)
        {
            RemoveMessage();
            float alpha = 1.0f - (m_screenEndTimes[screenIndex] - m_timeElapsed);
            if (m_transOverlay.hidden)
            {
                m_transOverlay.hidden = false;
            }
            m_transOverlay.SetColor(new Color(0,0,0,alpha));
        }
        else
        {
            // Outside both fade windows the overlay is hidden.
            m_transOverlay.hidden = true;
        }

        switch (m_currentScreen)
        {
        case 1: FirstScreen(); break;
        case 2: SecondScreen(); break;
        case 3: ThirdScreen(); break;
        case 4: FourthScreen(); break;
        case 5: FifthScreen(); break;
        default: break;
        }
    }
	
	
    private void NextFrameByClick()
    {
        // On screen 1 a tap steps through the candies. Before 4.4 s it jumps to 4.4, where the
        // index is 0; later taps jump to the next candy's start (index 2 gives t = 7.4). After the
        // last candy it jumps to the screen's end.
        if(m_currentScreen == 1)
        {
            if(m_timeElapsed < INITIAL_DELAY_BEFORE_CANDY) {
                m_timeElapsed = INITIAL_DELAY_BEFORE_CANDY;
			} else if( m_candyIndex < m_candySprites.Count - 1) {
                m_timeElapsed	= m_candyIndex + 1 + INITIAL_DELAY_BEFORE_CANDY;
			} else {
                m_timeElapsed	= m_screenEndTimes[0];
            }
        }
        else
        {
            // On later screens a tap jumps to the current end time. The strict check in
            // UpdateCutScene fails this frame, so the end-of-screen fade runs at alpha 1, and the
            // switch happens next frame after Update adds deltaTime.
            m_timeElapsed		= m_screenEndTimes[m_currentScreen - 1];
        }
    }
    
    private void UpdateButtons()
    {
        if (null != m_skip)
        {
            // The skip button is checked before touches; a tap held on it (pressed) does not also
            // advance the story, and its click on release returns here.
            if (m_skip.Update())
            {
				GamePlayerInfo.SceneToLoad = "ScreenManager";
				GamePlayerInfo.ScreenToLoad = SubScreenID.MainMenu;
				NotificationManager.Instance.PauseNotificationDisplay(false);
                Application.LoadLevel("Loading");
                return ;
            }
        }
		
        // Only the first touch counts, and only when it begins, so a held finger advances once.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
			
            if (touch.phase == TouchPhase.Began && (null == m_skip || m_skip.State != Button.ButtonState.PRESSED))
            {
                NextFrameByClick();
            }
        }
    }
	
	#region Display Methods 
    /// <summary>
    /// Destroying the message object also removes the background and text parented to it. Clearing
    /// the flag freezes any message timer, and the fade-in state is reset for the next message.
    /// </summary>
    private void RemoveMessage()
    {
        if(null != m_messageGO)
        {
            Object.Destroy(m_messageGO);
        }
		
        m_isShowingMessage		= false;
		ResetAlphaSettings();
    }
	
	private void ResetAlphaSettings(){
		m_startInstructionFadeIn = false;
		m_instructionAlpha = 0f;
		m_instructionAlphaTimeElapsed = 0f;
	}
	
	/// <summary>
	/// Updates the instruction alpha of the message background and the message.
	/// </summary>
	private void UpdateMessageAlpha() {
		
		// Each part is checked, because either may not have been created yet.
		if(null != m_textBg){
			m_textBg.SetAlpha(m_instructionAlpha);
		}
		if(m_messageText != null){
			m_messageText.SetAlpha(m_instructionAlpha);
		}
	}
	
    /// <summary>
    /// Sends  message to be displayed
    /// </summary>
    /// <param name="message">
    /// A <see cref="System.String"/>. String to be displayed
    /// </param>
    public void DisplayMessage(string message)
    {
        // Check if previous message exist and remove it
        if (null == m_messageGO)
        {
            // Each message gets a fresh container. An existing one is removed first, which also
            // resets the fade.
            m_messageGO		= new GameObject("Cutscene Message GO");
        }
        else
        {
            RemoveMessage();
            m_messageGO		= new GameObject("Cutscene Message GO");
        }
		
        // Compute the size of the background that will hold the string
        float messageWidth	= 1280;
        float messageHeight	= 20.0f;
        int heightOffset	= 84;
        // Lines are counted by "\n" alone, so a "\r\n" break also counts as one line.
        string[] subStrings	= message.Split(new string[] { "\n" }, System.StringSplitOptions.None);
        int nofLines		= subStrings.Length;
        messageHeight		= nofLines * 40 + 20;
		
        // Display this message background
        m_textBg 			= gtSpriteManager.AddSprite(5,
                                                		"dialog_overlay",80);
        if (null != m_textBg)
        {
            m_textBg.SetScale(messageWidth / 64f, messageHeight / 64f);
            m_textBg.SetPos(480f, heightOffset - ((nofLines) * 20));
            m_textBg.transform.parent	= m_messageGO.transform;
			
            // The text is centered at (480, 64) over the background; FirstScreen may replace it
            // with a left-aligned version.
            m_messageText	= new Text(message, FontName.HELP_FONT, 480f, 64f, 82, Color.white, gtTextAlignment.Center);
            if(m_messageText != null)
            {
               m_messageText.TextGameObject.transform.parent =	m_messageGO.transform;				
            }
			// Starts the fade-in that Update runs from alpha 0 over FADE_IN_TIME.
			m_startInstructionFadeIn = true;
        }
    }
	
    private string GetMessageToDisplay(string messageKey)
    {
		
        // Returns the localized text for the key.
        return GameTextManager.GetLocalizedString(messageKey);
    } 
	
	
	#endregion //Display Methods
	

    private void Update()
    {
	    // Input runs first, so a tap's time jump is seen by UpdateCutScene in the same frame; time
	    // advances only afterwards.
	    UpdateButtons();
        UpdateCutScene();
        m_timeElapsed += Time.deltaTime;
        
		// Alpha follows elapsed / FADE_IN_TIME: 0.5 at 0.5 s. The frame that reaches FADE_IN_TIME
		// clears the flag and applies that last value.
		if(m_startInstructionFadeIn){
			m_instructionAlphaTimeElapsed += Time.deltaTime;
			if(m_instructionAlphaTimeElapsed >= FADE_IN_TIME){
				m_startInstructionFadeIn = false;
			}
			m_instructionAlpha = m_instructionAlphaTimeElapsed / FADE_IN_TIME;
			UpdateMessageAlpha();
		}
    }
}
