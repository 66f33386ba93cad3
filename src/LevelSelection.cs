/*
 * Runs a paged level picker that reuses one 3x3 grid of slots for every page. Init builds the nine
 * slots once; UpdateLevelSelectionScreen reads progress and the page count; Appear picks the
 * starting page and calls UpdateButtons, which fills slots with level numbers, stars and locks.
 * Update handles the navigation buttons, swipes and level taps, while MoveButtons, run every
 * frame, slides the grid off one side and, once it is out of view, refills it through
 * UpdateButtons and brings it back from the other side.
 */
using UnityEngine;
using System;

public class LevelSelection : BaseScreen
{
	private const int LEVEL_ROWS = 3;
	private const int LEVEL_COLS = 3;
	/// <summary>
	/// Must equal rows times columns, as a slot index is column plus row times LEVEL_COLS.
	/// </summary>
	private const int TOTAL_LEVELS_PER_PAGE = 9;
	private Button m_butBack;
	private Button m_butMainMenu;
	private LevelButton[] m_butLevels;
	private gtSprite[] m_lockIcons;
	private gtSprite[] m_lockedButtons;
	private LevelRating[] m_levelRatings;
	private Swipe m_swipe;
	private Text m_textLabel;
	/// <summary>
	/// True while the grid slides left toward a later page, false while it slides right.
	/// </summary>
	bool isNext = false;
	/// <summary>
	/// Seconds left in the running slide; above zero, new swipes are ignored.
	/// </summary>
	float m_SwipeTime = 0f;
	/// <summary>
	/// 0.4 for a page change, 0.3 for the bounce at the first or last page; MoveButtons tells them
	/// apart by this value.
	/// </summary>
	float m_swipeMaxTime = 0;
	private int m_currentModeLevelsUnlockedTill = 1;
	private int m_currentPage = 0;
	private int m_maxPages = 0;
	/// <summary>
	/// Slots used on this page, fewer than nine on a short last page; slots from the unlocked count
	/// up to this are locked.
	/// </summary>
	private int m_levelsThisPageHave = TOTAL_LEVELS_PER_PAGE;
	private int m_levelsThisPageUnlocked = 0;
	private Color m_fontColor;

	public LevelSelection() : base()
	{
	}
	
	public override void Init(ScreenManager scrMgr)
	{
		float colVal = GameConstants.COLOR_MULTIPLIER;
		m_fontColor = new Color(76 * colVal, 236 * colVal, 255 * colVal);
		
		// Initialize member variables
		m_butBack = new Button(string.Empty, "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 390, 72, FontName.BUTTON_FONT, Color.white);
		m_butMainMenu = new Button(string.Empty, "ui/Dialog/button_home", SpriteSheet.ALPHA_1, 710, 106, FontName.BUTTON_FONT, Color.white);
		
		float rot = 7.0f;
		m_butMainMenu.SetScale(0.72f, 0.72f);
		m_butBack.SetScale(0.72f, 0.72f);
		m_butBack.SetRotation(rot);
		m_butMainMenu.SetRotation(rot);
		
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butMainMenu.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butMainMenu.SetTextRotation(rot);
		
		m_textLabel = new Text(GameTextManager.GetLocalizedString("page")+" " + (m_currentPage + 1), FontName.HUD_FONT, 546, 84, 85, m_fontColor);
		m_textLabel.SetTextRotation(rot);
		
		m_butLevels = new LevelButton[TOTAL_LEVELS_PER_PAGE];
		m_levelRatings = new LevelRating[TOTAL_LEVELS_PER_PAGE];
		m_lockIcons = new gtSprite[TOTAL_LEVELS_PER_PAGE];
		m_lockedButtons = new gtSprite[TOTAL_LEVELS_PER_PAGE];
		m_swipe = new Swipe();
		
		// Rows start 15 further right each, columns step 155 right and 14 up, and each row ends
		// 170 below its third slot: row 0 is (350,450), (505,464), (660,478), row 1 starts at
		// (365,322), row 2 at (380,194).
		float xpos = 350, ypos = 450;
		float x = xpos, y = ypos;
		
		int _levelsThisPageHave = 0;
		
		for (int rowcount = 0; rowcount < LEVEL_ROWS; rowcount++)
		{
			x = xpos+rowcount*15;
			for (int colcount = 0; colcount < LEVEL_COLS; colcount++)
			{
				int slot = colcount + rowcount * LEVEL_COLS;
				m_butLevels[slot] = new LevelButton(""+(slot+1), "ui/Buttons/button_small_rotated", SpriteSheet.ALPHA_1, x, y, FontName.BUTTON_FONT, m_fontColor);
				m_levelRatings[slot] = new LevelRating();
				
				m_levelRatings[slot].SetPosition(x, y-20);
				
				m_lockIcons[slot] = gtSpriteManager.AddSprite(SpriteSheet.ALPHA_1, "locked", 83);
				m_lockIcons[slot].SetPos(x, y);
				m_lockIcons[slot].hidden = true;

				m_lockedButtons[slot] = gtSpriteManager.AddSprite(0, "ui/Buttons/button_small_rotated_normal", 82);
				m_lockedButtons[slot].SetPos(x, y);
				m_lockedButtons[slot].hidden = true;

				x+=155;
				y+=14;
				
				// MoveButtons repositions only the level buttons, so each slot's rating and lock
				// sprites are added to its button.
				m_butLevels[slot].AddChild(m_levelRatings[slot].m_ratingGO);
				m_butLevels[slot].AddChild(m_lockIcons[slot].gameObject);
				m_butLevels[slot].AddChild(m_lockedButtons[slot].gameObject);
				_levelsThisPageHave++;
			}
			y-=170;
		}
		
		// This will update the screen levels that are unlocked according to player game info
		UpdateLevelSelectionScreen();
	}
	
	/// <summary>
	/// Positions are offsets from rest, and slot 0 stands for the grid; with no slide running, any
	/// offset is snapped back to (0,0).
	/// </summary>
	void MoveButtons()
	{
		float deltaTime = Time.deltaTime;
		if ( m_SwipeTime > 0f)
		{
			float posX = Mathf.Abs(m_butLevels[0].GetButtonPosition().x);
			
			if ( m_SwipeTime < m_swipeMaxTime/2f)
			{
				// At 2330 units per second a 0.4 s slide reaches offset 466 near its halfway
				// point; the slots are then refilled for the new page and moved 932 to the
				// opposite side to slide in toward rest.
				if ( posX > 466)
				{
					UpdateButtons();
					if (isNext)
					{
						foreach (LevelButton button in m_butLevels)
						{
							// first set them one screenwidth to side
							Vector2 pos = (Vector2)button.GetButtonPosition();
							button.SetButtonPosition(pos.x + 932, pos.y + 80);
						}
					}
					else
					{
						foreach (LevelButton button in m_butLevels)
						{
							// first set them one screenwidth to side
							Vector2 pos = (Vector2)button.GetButtonPosition();
							button.SetButtonPosition(pos.x - 932, pos.y - 80);
						}
					}
				}
				else if (m_currentPage == 0 || m_currentPage == m_maxPages - 1 )
				{
					// On the first or last page the 0.3 s bounce reverses once past 360, about
					// 0.155 s in, and slides back.
					if ( posX > 360 && m_swipeMaxTime == 0.3f)
					{
						isNext = !isNext;
					}
				}
			}
			
			m_SwipeTime -= deltaTime;
			
			float dirX = 0;
			float dirY = 0;
			
			if (isNext)
			{
				dirX = -2330;
				dirY = -200;
			}
			else
			{
				dirX = 2330;
				dirY = 200;
			}
			
			foreach (LevelButton levelButton in m_butLevels)
			{
				Vector2 pos = (Vector2)levelButton.GetButtonPosition();
				levelButton.SetButtonPosition(pos.x + dirX * deltaTime, pos.y+ dirY * deltaTime) ;
			}
			posX = Mathf.Abs(m_butLevels[0].GetButtonPosition().x);
			
			// The slide ends early within 10 of rest in its last fifth.
			if ( posX < 10 && m_SwipeTime < m_swipeMaxTime*0.2f)
			{
				m_SwipeTime = 0;
			}
		}
		else if ( m_butLevels[0].GetButtonPosition().x != 0f)
		{
			foreach (LevelButton levelButton in m_butLevels)
			{
				levelButton.SetButtonPosition(0, 0);
			}
		}
	}
	
	/// <summary>
	/// Page count is the total over nine rounded up: 20 levels give 3 pages.
	/// </summary>
	public void UpdateLevelSelectionScreen()
	{
		// Update the level ratings
		m_currentModeLevelsUnlockedTill = GamePlayerInfo.QuestLevelsCompleted;
		
		// In case of some error set it to total levels
		if (m_currentModeLevelsUnlockedTill > GamePlayerInfo.TotalQuestLevels)
		{
			m_currentModeLevelsUnlockedTill = GamePlayerInfo.TotalQuestLevels;
		}
		
		// Set our max pages
		if (GamePlayerInfo.TotalQuestLevels % TOTAL_LEVELS_PER_PAGE == 0)
		{
			m_maxPages = GamePlayerInfo.TotalQuestLevels / TOTAL_LEVELS_PER_PAGE;
		}
		else
		{
			m_maxPages = GamePlayerInfo.TotalQuestLevels / TOTAL_LEVELS_PER_PAGE + 1;
		}
	}
	
	public override void Appear()
	{
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320.0f, Camera.mainCamera.transform.position.z);
		
		// The order in which these buttons are added is important
		m_butBack.SetHidden(false, true);
		m_butMainMenu.SetHidden(false, true);
		m_textLabel.Show(true);
		
		m_swipe.ResetExistenceTime();
		
		for (int ButtonCounter = 0; ButtonCounter < TOTAL_LEVELS_PER_PAGE; ButtonCounter++)
		{
			if (m_butLevels[ButtonCounter] != null)
				m_butLevels[ButtonCounter].SetHidden(false, true);
			
			if(m_levelRatings[ButtonCounter] != null)
				m_levelRatings[ButtonCounter].Show(true);
		}
		
		UpdateLevelSelectionScreen();
		
		// Starts on the page holding the unlocked boundary: 12 completed gives page 1. With
		// exactly 9 completed, page 1 would have no unlocked slot, so it steps back to page 0.
		if (true == GamePlayerInfo.QuestModeCompleted)
		{
			m_currentPage = 0;
		}
		else
		{
			m_currentPage = GamePlayerInfo.QuestLevelsCompleted / TOTAL_LEVELS_PER_PAGE ;
			
			if (m_currentPage != 0 && GamePlayerInfo.QuestLevelsCompleted % TOTAL_LEVELS_PER_PAGE == 0)
				m_currentPage--;
		}
		
		UpdateButtons();
		
		ScreenManager._instance.sprCurtain.hidden = false;
	}
	
	public override void Disappear()
	{
		m_butBack.SetHidden(true);
		m_butMainMenu.SetHidden(true);
		m_textLabel.Show(false);
		
		for (int ButtonCounter = 0; ButtonCounter < TOTAL_LEVELS_PER_PAGE; ButtonCounter++)
		{
			if (m_butLevels[ButtonCounter] != null)
				m_butLevels[ButtonCounter].SetHidden(true);
			
			if (null != m_levelRatings[ButtonCounter])
				m_levelRatings[ButtonCounter].Show(false);
			
			if (null != m_lockIcons[ButtonCounter])
				m_lockIcons[ButtonCounter].hidden = true;
			if (null != m_lockedButtons[ButtonCounter])
				m_lockedButtons[ButtonCounter].hidden = true;
		}
		
		ScreenManager._instance.sprCurtain.hidden = true;
	}
	
	public override void Update(ScreenManager scrMgr)
	{
		// Animation runs every frame, even while a transition blocks input below.
		UpdateTransition(scrMgr);
		MoveButtons();

		if (currentTransition != TransitionState.TransNone)
			return;
		
		// Back clears the sub-mode and returns to mode selection in quest mode, otherwise to
		// sub-mode selection; Home also clears the mode.
		if (m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			GamePlayerInfo.CurrentSubModeSelected = string.Empty;
			if (GamePlayerInfo.QUEST_MODE == GamePlayerInfo.CurrentModeSelected)
			{
				NextSubScreen(SubScreenID.ModeSelection, true);
			}
			else
			{
				NextSubScreen(SubScreenID.ModeSubSelection, true);
			}
		}
		else if (m_butMainMenu.Update())
		{
			GamePlayerInfo.CurrentModeSelected = string.Empty;
			GamePlayerInfo.CurrentSubModeSelected = string.Empty;
			NextSubScreen(SubScreenID.MainMenu, true);
		}
		else if (m_swipe.Update() || m_SwipeTime > 0f)
		{
			// A new slide starts only after the gesture is handled and no slide runs.
			if (m_swipe.m_swipeHandled && m_SwipeTime <= 0f)
			{
				Swipe.SwipeDirection swipeDir = m_swipe.GetHorizontalSwipe();
				
				switch (swipeDir)
				{
				case Swipe.SwipeDirection.LEFT:
					
					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					SetSwipeForButtons(true);
					// Before the last page the page number changes now, but the slots only change
					// when MoveButtons refills them mid-slide.
					if (m_currentPage >= 0 && m_currentPage < m_maxPages - 1)
					{
						m_SwipeTime = m_swipeMaxTime = 0.4f;
						isNext = true;
						m_currentPage++ ;
					}
					else if (m_currentPage == m_maxPages - 1)
					{
						m_SwipeTime = m_swipeMaxTime = 0.3f;
						isNext = true;
					}
					
					// Returning skips tap handling in the frame a swipe starts.
					return;
					
				// Mirror of LEFT: back one page, or the bounce on page 0.
				case Swipe.SwipeDirection.RIGHT:

					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					SetSwipeForButtons(true);
					if (m_currentPage > 0)
					{
						m_SwipeTime = m_swipeMaxTime = 0.4f;
						isNext = false;
						m_currentPage-- ;
					}
					else if (m_currentPage == 0)
					{
						m_SwipeTime = m_swipeMaxTime = 0.3f;
						isNext = false;
					}
					return;
					
				case Swipe.SwipeDirection.NONE:
					SetSwipeForButtons(false);
					break;
					
				default:
					break;
				}
			}
		}
		
		Vector2 scrPosition = Vector2.zero;
		bool clicked = false;
		int touchCount = Input.touchCount;
		// Only the first touch, in the frame it ends, is tested against locked slots for the
		// locked sound, played once at most.
		if (touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Ended)
			{
				scrPosition = touch.position;
				clicked = true;
			}
		}
		
		if (clicked)
		{
			Vector3 worldPos = Camera.mainCamera.ScreenToWorldPoint(scrPosition);
			Vector2 touchPos = new Vector2(worldPos.x, worldPos.y);
			
			// Locked levels will play different sound
			for (int ButtonCounter = m_levelsThisPageUnlocked; ButtonCounter < m_levelsThisPageHave; ButtonCounter++)
			{
				if ( m_lockedButtons[ButtonCounter].Contains(ref touchPos) )
				{
					AudioManager.PlaySfx(SfxFile.BUTTON_LOCKED);
					break;
				}
			}
		}
		
		// Buttons for each level
		for (int ButtonCounter = 0; ButtonCounter < m_levelsThisPageUnlocked; ButtonCounter++)
		{
			// Only unlocked slots are polled; the first clicked selects its level.
			if(!m_butLevels[ButtonCounter].Update())
				continue;
			
			// Page 1, slot 2 gives level 1*9+3 = 12.
			int currentLevel = m_currentPage * TOTAL_LEVELS_PER_PAGE + (ButtonCounter + 1);
			GamePlayerInfo.CurrentLevelSelected = currentLevel;
			NextSubScreen(SubScreenID.Game, true);
			return;
		}
	}
	
	/// <summary>
	/// This is responsible for updating rating and the button for the page modes
	/// </summary>
	private void UpdateButtons()
	{
		int startCount = m_currentPage * TOTAL_LEVELS_PER_PAGE;
		int endCount = (m_currentPage + 1) * TOTAL_LEVELS_PER_PAGE;
		
		int numOfLevelThisScreenShouldShow = 0;
		// With 12 unlocked, page 1 gets 12-9 = 3 unlocked slots, page 0 gets all nine and page 2
		// none.
		if (m_currentModeLevelsUnlockedTill >= startCount && m_currentModeLevelsUnlockedTill < endCount)
		{
			numOfLevelThisScreenShouldShow = m_currentModeLevelsUnlockedTill - startCount;
		}
		else if (m_currentModeLevelsUnlockedTill >= endCount)
		{
			numOfLevelThisScreenShouldShow = endCount - startCount;
		}
		
		// Hide remaining buttons if not required to show, i.e if a page has 3 levels
		// then the page will have only 3 buttons not 9.
		if (GamePlayerInfo.TotalQuestLevels < endCount)
		{
			// With 20 levels, page 2 starts at 18, so slots 2 to 8 are hidden.
			for (int buttonCounter = GamePlayerInfo.TotalQuestLevels - startCount; buttonCounter < TOTAL_LEVELS_PER_PAGE; buttonCounter++)
			{
				if (null != m_butLevels[buttonCounter])
					m_butLevels[buttonCounter].SetHidden(true);
				
				if (null != m_levelRatings[buttonCounter])
					m_levelRatings[buttonCounter].Show(false);
				
				if (null != m_lockIcons[buttonCounter])
					m_lockIcons[buttonCounter].hidden = true;
				if (null != m_lockedButtons[buttonCounter])
					m_lockedButtons[buttonCounter].hidden = true;
			}
		}
		
		
		//update this pages total Levels (as last page has less levels)
		m_levelsThisPageHave = GamePlayerInfo.TotalQuestLevels - startCount;
		// For 20 levels this gives 9, 9 and 2 on pages 0 to 2.
		if (m_levelsThisPageHave > TOTAL_LEVELS_PER_PAGE)
		{
			m_levelsThisPageHave = TOTAL_LEVELS_PER_PAGE;
		}
		
		// Also keep track of levels this page unlocked
		m_levelsThisPageUnlocked = numOfLevelThisScreenShouldShow;
		
		// Update string if night
		bool IsNight = (GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected) ? true : false;
		
		// Update the buttons according to the page
		for (int ButtonCounter = 0; ButtonCounter < m_levelsThisPageHave; ButtonCounter++)
		{
			// Locked slots show both lock sprites and hide their stars.
			if (ButtonCounter >= numOfLevelThisScreenShouldShow)
			{
				m_levelRatings[ButtonCounter].Show(false);
				m_lockIcons[ButtonCounter].hidden = false;
				m_lockedButtons[ButtonCounter].hidden = false;
			}
			else
			{
				m_lockIcons[ButtonCounter].hidden = true;
				m_lockedButtons[ButtonCounter].hidden = true;
				m_butLevels[ButtonCounter].UpdateText("" + (startCount + ButtonCounter + 1));
				m_butLevels[ButtonCounter].SetHidden(false, true);
				
				// Update stars from Game prefs here
				int currentTimeTaken = GamePlayerInfo.GetQuestModeTime(startCount + ButtonCounter, IsNight);
				int stars = 1;
				string ratings = GamePlayerInfo.GetQuestModeRating(startCount + ButtonCounter);
				// This might mean some error
				if (ratings.CompareTo(string.Empty) == 0)
				{
					// An empty rating string falls back to 75 and 150.
					ratings = "75;150";
				}
				string[] split = ratings.Split(';');
				
				// The first number is the most time for three stars, the second the most for two.
				int threeStarTimeMax = int.Parse(split[0]);
				int twoStarTimeMax = int.Parse(split[1]);
	
				// With 75;150, a time of 60 earns 3 stars and 100 earns 2; slower earns 1, or 0 if
				// the time still equals DefaultQuestTime.
				if (currentTimeTaken <= threeStarTimeMax)
				{
					stars = 3;
				}
				else if (currentTimeTaken > threeStarTimeMax && currentTimeTaken <= twoStarTimeMax)
				{
					stars = 2;
				}
				else
				{
					if (GamePlayerInfo.DefaultQuestTime == currentTimeTaken)
					{
						stars = 0;
					}
					else
					{
						stars = 1;
					}
				}
				
				m_levelRatings[ButtonCounter].UpdateRating(stars);
			}
		}
		
		if (m_textLabel != null)
		{
			string _s = GameTextManager.GetLocalizedString("page")+" " + (m_currentPage + 1);
			// The page count is appended only with more than one page, as in 2/3.
			if(m_maxPages > 1)
				_s += "/" + m_maxPages;
			m_textLabel.UpdateText(_s);
		}
	}
	
	/// <summary>
	/// Only slots used on this page are changed.
	/// </summary>
	private void SetSwipeForButtons(bool swiped)
	{
		for (int ButtonCounter = 0; ButtonCounter < m_levelsThisPageHave; ButtonCounter++)
		{
			if (m_butLevels[ButtonCounter] != null)
				m_butLevels[ButtonCounter].SetSwipe(swiped);
		}
	}
}
