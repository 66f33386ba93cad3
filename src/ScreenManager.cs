/*
 * Hosts the menu scene: owns one instance of each menu screen, initialises them all in Start, and
 * swaps between them through ChangeSubscreen. Each frame it forwards Update to the current screen,
 * unless a marketing screen or any dialog is open. While a fade runs, it sets the black curtain's
 * alpha from that screen's transition state. Screens reach the curtain through the static
 * _instance set in Awake. CheckSwipe is a separate touch helper that reports a swipe direction.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; screens read sprCurtain through it in Appear and Disappear.
    /// </summary>
    public static ScreenManager _instance = null;
	private float startTime;
	private bool couldBeSwipe;
	private DialogManager m_dialogManager;

    public  BaseScreen currentScreen;

    BaseScreen mainMenu = new MainMenu();
    
	BaseScreen modeSelection = new ModeSelection();
	
	BaseScreen modeSubSelection = new ModeSubSelection();
	
	BaseScreen extras = new Extras();
	
    BaseScreen levelSelection = new LevelSelection();
    BaseScreen levelOrientationSelection = new OrientationSelection();

    BaseScreen creditsScreen = new Credits();
    BaseScreen achievementsScreen2 = new AchievementsScreen2();
    BaseScreen storeScreen = new StoreScreen();

    public gtAnimatedSprite sprAnimButterfly;
    public gtSprite sprCurtain;

    Vector2 startPos = Vector2.zero;
    float comfortZone = 480f;
    /// <summary>
    /// Minimum touch travel, in game-space units, for a gesture to count as a swipe.
    /// </summary>
    float minSwipeDist = 30f;

    /// <summary>
    /// Longest gesture, in seconds, still accepted as a swipe.
    /// </summary>
    float maxSwipeTime = 5.0f;
    
    public bool updateStars = true;
	
	/// <summary>
	/// Frame countdown: the first ten Update calls only decrement it, so screens receive no Update
	/// until the eleventh frame.
	/// </summary>
	int numUpdates = 10;
	
    void Awake()
    {
        _instance = this;
        if(Screen.orientation != ScreenOrientation.LandscapeLeft
            && Screen.orientation != ScreenOrientation.LandscapeRight
                && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    /// <summary>
    /// Hides the outgoing screen, picks the target, resets its transition to TransIn at time zero
    /// with the requested fade flag, then calls Appear. An id with no matching case leaves
    /// currentScreen unchanged, so that screen gets Appear again.
    /// </summary>
    public void ChangeSubscreen(SubScreenID targetId, bool isFade)
    {
        if(currentScreen != null)
        {
            currentScreen.Disappear();
        }

        switch(targetId)
        {
            case SubScreenID.Game:
                // The game is a separate scene: SceneToLoad is recorded and the loading scene
                // opened, returning before any transition setup or Appear.
                currentScreen.ScreenId = targetId;
                GamePlayerInfo.SceneToLoad = "Game";
                Application.LoadLevel("LoadingGame");
                return;
            case SubScreenID.MainMenu:
                currentScreen = mainMenu;
                break;
			case SubScreenID.ModeSelection:
				currentScreen = modeSelection;
				break;
				
			case SubScreenID.ModeSubSelection:
				currentScreen = modeSubSelection;
				break;
				
			case SubScreenID.Extras:
				currentScreen = extras;
				break;
				
            case SubScreenID.LevelSelection:
                currentScreen = levelSelection;
                break;
            case SubScreenID.LevelOrientationSelection:
                currentScreen = levelOrientationSelection;
                break;
            case SubScreenID.Credits:
                currentScreen = creditsScreen;
                break;
            case SubScreenID.AchievementsScreen:
                currentScreen = achievementsScreen2;
                break;
            case SubScreenID.Store:
                currentScreen = storeScreen;
                break;
        }

        currentScreen.ScreenId = targetId;
        currentScreen.currentTransition = TransitionState.TransIn;
        currentScreen.isFadeTransition = isFade;
        currentScreen.transitionTime = 0.0f;
        currentScreen.Appear();
    }

    // Use this for initialization
    void Start()
    {
		// The menus are landscape, so the notification manager's orientation is reset to
		// horizontal when it exists.
		if(null != NotificationManager.Instance && NotificationManager.Instance.CurrentScreenOrientation != LevelOrientation.HORIZONTAL)
		{
			NotificationManager.Instance.CurrentScreenOrientation = LevelOrientation.HORIZONTAL;
		}
		
        // The curtain is a black sprite at depth 400, cropped to a tiny patch and scaled up to
        // cover the view. It is centred at 480,320, the point where the screens place the camera.
        sprCurtain = gtSpriteManager.AddSprite(5, "flat", 400);
        sprCurtain.Crop(gtSpriteManager.PixelSpaceToUVSpace(0, 2, 2));
        sprCurtain.SetScale(142f, 80f);
        sprCurtain.SetColor(Color.black);
        sprCurtain.SetPos(480f, 320f);
        
        // Requires an object named DialogManagerObject in the scene; Update reads its dialog list
        // every frame.
        GameObject dialogManagerObject = GameObject.Find("DialogManagerObject");
        m_dialogManager = (DialogManager)dialogManagerObject.GetComponent("DialogManager");
		
        InitBackground();

        // Every screen is initialised and then hidden, so none of its elements show until
        // ChangeSubscreen picks the starting screen from GamePlayerInfo.ScreenToLoad.
        mainMenu.Init(this);
        mainMenu.Disappear();
		
		modeSelection.Init(this);
        modeSelection.Disappear();
		
		modeSubSelection.Init(this);
        modeSubSelection.Disappear();
		
		extras.Init(this);
		extras.Disappear();
		
        levelSelection.Init(this);
        levelSelection.Disappear();

        levelOrientationSelection.Init(this);
        levelOrientationSelection.Disappear();

        creditsScreen.Init(this);
        creditsScreen.Disappear();

        achievementsScreen2.Init(this);
        achievementsScreen2.Disappear();

        storeScreen.Init(this);
        storeScreen.Disappear();

        ChangeSubscreen(GamePlayerInfo.ScreenToLoad, true);
    }

    void InitBackground()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if (null == currentScreen)
			return;

		// If we're showing the ad screen, don't process anything on the main menu update
		if (MarketingManager.IsShowingMarketingScreen)
			return;

		// Any open dialog pauses the menu screens and their fades.
		if((null != m_dialogManager.DialogList) && (0 != m_dialogManager.DialogList.Count))
		{
			return;
		}

		if(numUpdates <= 0)
		{
            currentScreen.Update(this);

            // Fade alpha follows the transition time: at 0.25 the curtain is at 0.75 during
            // TransIn (fading from black) and at 0.25 during TransOut.
            if(currentScreen.isFadeTransition && TransitionState.TransNone != currentScreen.currentTransition)
            {
                float alpha = 0.0f;
                if(TransitionState.TransIn == currentScreen.currentTransition)
                {
                    alpha = (1.0f - currentScreen.transitionTime);
                }
                else if(TransitionState.TransOut == currentScreen.currentTransition)
                {
                    alpha = (currentScreen.transitionTime);
                }
                sprCurtain.SetColor(new Color(0.0f, 0.0f, 0.0f, alpha));
            }
		}
		else
		{
			numUpdates--;
		}
    }
	
	/// <summary>
	/// Returns +1 or -1 only on the frame the first touch ends as a swipe along the chosen axis,
	/// and 0 otherwise. State for the gesture is kept in startPos, startTime and couldBeSwipe
	/// between calls.
	/// </summary>
	public float CheckSwipe(bool isVertical) {
		if (Input.touchCount > 0) {
			Touch touch = Input.touches[0];

			// Converts pixels to game space; a touch at half the screen width maps to half of
			// GAME_WIDTH.
			Vector2 ts = new Vector2( touch.position.x * SceneManager.GAME_WIDTH / Screen.width, touch.position.y * SceneManager.GAME_HEIGHT / Screen.height );
			switch(touch.phase) {
			case TouchPhase.Began:
				// Start of a swipe
				couldBeSwipe = true;
				startPos = ts;
				startTime = Time.time;
				break;
			case TouchPhase.Moved:
				if(isVertical) {
					if(Mathf.Abs(ts.y - startPos.y) > comfortZone) {
					}
				} else {
					if(Mathf.Abs(ts.x - startPos.x) > comfortZone) {
					}	
				}
				break;
			case TouchPhase.Stationary:
				// Holding the finger still at any point cancels the swipe for that touch.
				couldBeSwipe =false;
				break;
			case TouchPhase.Ended:
				// Check if it was a swipe
				float swipeTime = Time. time - startTime;
				float swipeDistance = (ts - startPos).magnitude;
				// A touch ending 0.3 s after it began and 120 units away counts; one ending 20
				// units away returns 0.
				if (couldBeSwipe && swipeTime < maxSwipeTime && swipeDistance > minSwipeDist) {
					// It's a swipe so find direction
					float swipeValue = 0;
					  if(isVertical) {
						// Mathf.Sign gives 1 for zero, so a swipe with no travel along the checked
						// axis still returns +1.
						swipeValue = Mathf.Sign(ts.y-startPos.y);
					}
					else {
						swipeValue = Mathf.Sign(ts.x-startPos.x);
					}
					return swipeValue;
		
				}
				break;
			}	
		}
		return(0);
	}
	

	public DialogManager DialogManagerObject
	{
		get
		{
			return m_dialogManager;	
		}
	}
    /// <summary>
    /// Forwards to the achievements screen instance so its stored info can be reset from outside
    /// the menus.
    /// </summary>
    public void ResetAllAchievementsScreenInfo()
    {
        if (achievementsScreen2 != null)
        {
            AchievementsScreen2 screen = (AchievementsScreen2)achievementsScreen2;
            screen.ResetAchievementInfo();
        }
    }
}
