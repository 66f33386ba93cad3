using UnityEngine;

public class AchievementsScreen2 : BaseScreen
{
	//const
	const int MAX_ACHIEVEMENTS_PER_PAGE = 5;
	const float SCROLL_HEIGHT = 360f;
	const float SCROLL_INITIAL = 480f;
	const float ACHIEVEMENT_DISPLAY_HEIGHT = 106f;
	const int m_maxAchievements = 35;

	gtSprite m_bg_top; 						// background sprites
	gtSprite m_bg_bottom;
	gtSprite m_bg_left;
	gtSprite m_bg_right;
	gtSprite m_block;						// the achievements block
		
	Button m_butBack;						// back button
	Button m_butMainMenu;
	gtSprite m_scrollIndicator;			    // scroll bar
	gtSprite m_scrollBarInner;				// scroll bar inner phase
	gtSprite m_scrollBar;					// scroll bar
	
	int m_maxPages; 						// each page contains 5 achievements
	int m_currentPage; 						// current active page number
	
	Text m_textTitle;						// the screen title
	int m_totalCompletedAchievements;
	Text m_textAchievementsDone;			// number completed / total achievements
	
	Swipe m_swipe;							// used for vertical swiping
	bool m_isUp;
	float m_SwipeTime;						// for map transition
	float m_swipeMaxTime;			        // the max time the transition between maps will take
	
	System.Collections.Generic.List<AchievementDisplayGO> m_achievementsGOList;
	System.Collections.Generic.List<AchievementDisplayGO> m_currentDisplayArray;
	
	public AchievementsScreen2()
	{
		// nothing to do here
	}
	
	public override void Init(ScreenManager scrMgr)
	{
		// set up the background and the main block
		m_bg_top = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU_2, "achievements_top_bg", (int)DepthLayerOrdering.DepthLayer4);
		Vector2 pos = Vector2.zero;
		pos.x = SCROLL_INITIAL;
		// Screen coordinates assume a 960 by 640 layout: the top strip's top edge sits at 640, the
		// bottom strip's bottom edge at 0.
		pos.y = 640f - m_bg_top.height * 0.5f;
		m_bg_top.SetPos(pos);
		
		m_bg_bottom = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU_2, "achievements_bottom_bg", (int)DepthLayerOrdering.DepthLayer4);
		pos.y = m_bg_bottom.height * 0.5f;
		m_bg_bottom.SetPos(pos);
		
		m_bg_left = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU, "achievements_left_bg", (int)DepthLayerOrdering.DepthLayer4);
		pos.y = 305f;
		pos.x = m_bg_left.width * 0.5f;
		m_bg_left.SetPos(0f, pos.y);
		
		m_bg_right = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU, "achievements_right_bg", (int)DepthLayerOrdering.DepthLayer4);
		pos.x = 960f - m_bg_right.width * 0.5f;
		m_bg_right.SetPos(960f, pos.y);
		
		m_block = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU_2, "achievements_bg_inner", (int)DepthLayerOrdering.DepthLayer20);
		m_block.SetPos(SCROLL_INITIAL, 300f);
		
		// back button
		m_butBack = new Button("", "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 106f, 74f, FontName.BUTTON_FONT, Color.white);
		m_butMainMenu = new Button("", "ui/Dialog/button_home", SpriteSheet.ALPHA_1, 800f, 90f, FontName.BUTTON_FONT, Color.white);
		m_butMainMenu.SetScale(0.72f, 0.72f);
		
		m_butBack.SetScale(0.5f, 0.5f);

		//set button click sounds
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butMainMenu.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		
		m_scrollIndicator = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU, "scroll_indicator", (int)DepthLayerOrdering.DepthLayer18);
		m_scrollIndicator.SetScale(0.5f, 1f);
		m_scrollIndicator.SetAlpha(0.5f);
		
		m_scrollBar = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU, "scroll_bar", (int)DepthLayerOrdering.DepthLayer17);
		m_scrollBar.SetPos(860f, 300f);
		
		m_scrollBarInner = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_MENU, "scroll_groove", (int)DepthLayerOrdering.DepthLayer19);
		m_scrollBarInner.SetPos(860f, 300f);
				
		float conv = GameConstants.COLOR_MULTIPLIER;
		Color titleTextColor = new Color(255f * conv, 235f * conv, 54f * conv);
		m_textTitle =  new Text("ACHIEVEMENTS", FontName.HELP_FONT, SCROLL_INITIAL, 606f, 85, titleTextColor);
		m_textAchievementsDone =  new Text(string.Empty, FontName.HELP_FONT, 480f + 300f, 606f, 85, titleTextColor);
		
		m_swipe = new Swipe();
				
		// now get the achievements
		m_achievementsGOList = new System.Collections.Generic.List<AchievementDisplayGO>();
		GetAchievements();
		
		// get the number of pages
		m_maxPages = m_maxAchievements / MAX_ACHIEVEMENTS_PER_PAGE + 1;
		m_maxPages--; // there is an extra blank page at the end
		
		m_currentDisplayArray = new System.Collections.Generic.List<AchievementDisplayGO>();
		
		m_currentPage = 0;
	}
	
	private void GetAchievements()
	{
		// clear the array and free up memory
		if (m_currentDisplayArray != null)
		{
			m_currentDisplayArray.Clear();
		}
		
		foreach(AchievementDisplayGO achGO in m_achievementsGOList)
		{
			// Rebuilding destroys the old GameObjects first so repeated calls do not leave stale
			// entries in the scene.
			Object.Destroy(achGO.AchievementGO);
		}
		m_achievementsGOList.Clear();
		
		for (int i = 0; i < m_maxAchievements; ++i)
		{
			AchievementDisplayGO achievementGO = new AchievementDisplayGO();
			PositionAchievement(achievementGO, i);
			m_achievementsGOList.Add(achievementGO);
		}
	}
	
	private void PositionAchievement(AchievementDisplayGO achievementGO, int posIndex)
	{
		// get all the description for the achievement given the index
		Achievement genAch = (Achievement)posIndex;
		string title = AchievementUtils.GetAchievementInfo(genAch, AchievementInfoType.TITLE);
		
		AchievementInfoType type = AchievementInfoType.PRE_EARNED_DESCRIPTION;
		if (AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(genAch))
		{
			type = AchievementInfoType.EARNED_DESCRIPTION;
		}
		string desc = AchievementUtils.GetAchievementInfo(genAch, type);

		string pointsAvail = AchievementUtils.GetGameCenterPoints(genAch) + " PTS";
		
		// now get the position of the icon & other text
		int pos = posIndex;
		
		// set the pos
		Vector2 iconPos = Vector2.zero;
		Vector2 titlePos = Vector2.zero;
		Vector2 descPos = Vector2.zero;
		Vector2 ptsPos = Vector2.zero;
		Vector2 sepPos = Vector2.zero;
		
		float initY = 532f;
		float iconX = 24f;
		float titleX = 180f; //some value for first title x
		float ptsX = -140f;   //some value for points title x
		titlePos.x = titleX;
		iconPos.x = titlePos.x - iconX;
		// Each entry is 106 units below the previous one: entry 0 at y 532, entry 5 at 532 - 530 =
		// 2, and the later pages sit below the screen until scrolled up.
		iconPos.y = initY - pos * ACHIEVEMENT_DISPLAY_HEIGHT;
		sepPos.y = iconPos.y - 14f;
		titlePos.y = ptsPos.y = iconPos.y;
		ptsPos.x = 960f + ptsX;
		sepPos.x = SCROLL_INITIAL;
		descPos.x = titlePos.x;
		descPos.y = iconPos.y - 40f;
		
		float conv = GameConstants.COLOR_MULTIPLIER;
		Color titleTextColor = new Color(255f * conv, 235f * conv, 54f * conv);
		achievementGO.Heading = new Text(title, FontName.HUD_FONT, titlePos.x, titlePos.y, 81, titleTextColor, gtTextAlignment.Left);
		achievementGO.Info = new DynamicText(FontName.HUD_SMALL_FONT, Color.white);
		achievementGO.Info.Write(desc, descPos.x, descPos.y, 81, gtTextAlignment.Left, 1f);
		
		achievementGO.Points = new Text(pointsAvail, FontName.HUD_FONT, ptsPos.x, ptsPos.y, 81, titleTextColor, gtTextAlignment.Right);
		
		achievementGO.Icon.SetPos(iconPos);
		achievementGO.Background.SetPos(sepPos);
		achievementGO.Separator.SetPos(SCROLL_INITIAL, iconPos.y - 64f);
	}
	
	private void ShowAchievements(bool show)
	{
		foreach(AchievementDisplayGO achGO in m_achievementsGOList)
		{
			achGO.Show(show);
		}
		
		// show the text title & text achievements has shown too
		m_textTitle.Show(show);
		m_textAchievementsDone.Show(show);
	}
	
	private void DefaultAppearance()
	{
		// set the current state
		UpdateAchievementState();
		
		// set current position of achievements back to normal
		UpdateAchievementsPosition(Vector3.zero);
		
		// reset all the achievments to show by default
		ShowAchievements(true);
		
		//reset the current, otherwise it will continue to remain the last page
		m_currentPage = 0;
		
		// initalising position of scrollbar
		m_scrollIndicator.SetPos(860f, SCROLL_INITIAL);
		
		// initialsing no of achievements done text
		m_textAchievementsDone.UpdateText(string.Empty + m_totalCompletedAchievements + "/" + m_maxAchievements);
		m_swipe.ResetExistenceTime();
	}

	public override void Appear()
	{
		m_bg_top.hidden = false;
		m_bg_bottom.hidden = false;
		m_bg_left.hidden = false;
		m_bg_right.hidden = false;
		
		m_block.hidden = false;
		
		m_butBack.SetHidden(false, true);
		m_butMainMenu.SetHidden(true, true);
		
		m_scrollIndicator.hidden = false;
		m_scrollBar.hidden = false;
		m_scrollBarInner.hidden = false;
		
		DefaultAppearance();
	}
	
	public override void Disappear()
	{
		m_bg_top.hidden = true;
		m_bg_bottom.hidden = true;
		m_bg_left.hidden = true;
		m_bg_right.hidden = true;
		m_block.hidden = true;
		m_scrollIndicator.hidden = true;
		m_scrollBar.hidden = true;
		m_scrollBarInner.hidden = true;

		m_butBack.SetHidden(true);
		m_butMainMenu.SetHidden(true);
		
		ShowAchievements(false);
	}
	
	/// <summary>
	/// Recounts from scratch each time, so the done count stays right after achievements are earned
	/// elsewhere.
	/// </summary>
	private void UpdateAchievementState()
	{
		m_totalCompletedAchievements = 0;
		for (int i = 0; i < m_maxAchievements; ++i)
		{
			Achievement genAch = (Achievement)i;
			bool unlock = AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(genAch);
			m_achievementsGOList[i].SetUnlockState(unlock);
			if (unlock)
			{
				m_totalCompletedAchievements++;
			}
		}
	}
	public void ResetAchievementInfo()
	{
		for (int i = 0; i < m_maxAchievements; ++i)
		{
		}
	}
	
	public override void Update(ScreenManager scrMgr)
	{
    	UpdateTransition(scrMgr);
    	// Input is ignored while the screen transition runs and when another screen is the current
    	// one.
    	if (currentTransition != TransitionState.TransNone)
        	return;
		
		if (ScreenManager._instance.currentScreen.ScreenId != SubScreenID.AchievementsScreen)
		{
			return;
		}
		
		VerticalScroll();
		
		if (m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			NextSubScreen(SubScreenID.Extras, true);
		}
		else if (m_butMainMenu.Update())
		{
			NextSubScreen(SubScreenID.MainMenu, true);
		}
		else if (m_swipe.Update() || m_SwipeTime > 0)
		{
			// A new swipe is taken only after the previous scroll has finished, so one swipe moves
			// at most one page.
			if (m_swipe.m_swipeHandled && m_SwipeTime <= 0)
			{
				//determine the direction of the map swipe
				Swipe.SwipeDirection sd = m_swipe.GetVerticalSwipe();
				if (sd == Swipe.SwipeDirection.UP)
				{
					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					m_SwipeTime = m_swipeMaxTime = 0.4f;
					m_isUp = true;
					// The page index is clamped to 0..m_maxPages-1, while the scroll still runs
					// and stops itself at the edge check.
					if (m_currentPage != m_maxPages - 1)
					{
						m_currentPage++;
					}
				}
				else if (sd == Swipe.SwipeDirection.DOWN)
				{
					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					if (m_currentPage != 0)
					{
						m_currentPage--;
					}
					m_SwipeTime = m_swipeMaxTime = 0.4f;
					m_isUp = false;
				}
			}
		}

	}
	
	/// <summary>
	/// Updates the position of the achievements
	/// </summary>
	/// <param name="requiredPos">
	/// A <see cref="Vector3"/>
	/// </param>
	private void UpdateAchievementsPosition(Vector3 requiredPos)
	{
		float vertOffset = 150f + 342f; // half pixels representing all texts; 
		float horzOffset = 180f; // offset for title and desc from icon (horizontal offset)
		for (int i = 0; i < m_maxAchievements; ++i)
		{
			m_achievementsGOList[i].AchievementGO.transform.position = requiredPos;
			// The last entry on each page hides its separator, so no divider is drawn across a
			// page boundary.
			if (i % MAX_ACHIEVEMENTS_PER_PAGE == MAX_ACHIEVEMENTS_PER_PAGE - 1)
			{
				m_achievementsGOList[i].Separator.hidden = true;
			}
			
			Achievement genAch = (Achievement)i;
			AchievementInfoType type = AchievementInfoType.PRE_EARNED_DESCRIPTION;
			if(AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(genAch))
			{
				type = AchievementInfoType.EARNED_DESCRIPTION; //complete description of each archievement
			}
			string desc = AchievementUtils.GetAchievementInfo(genAch, type);
			// Descriptions are rewritten at the scrolled offset on every move, since their
			// placement follows requiredPos rather than the parent transform alone. Entry i sits
			// 106 * i below 492 + requiredPos.y.
			m_achievementsGOList[i].Info.Write(desc, requiredPos.x + horzOffset, requiredPos.y + vertOffset - (ACHIEVEMENT_DISPLAY_HEIGHT * i), 81, gtTextAlignment.Left, 1f);
		}
	}
		
	private void VerticalScroll()
	{
		// current position of the achievements
		Vector3 currentPos = m_achievementsGOList[0].AchievementGO.transform.position;
		
		// Any swipe is read before the time check so the current position is known, but nothing
		// moves unless a swipe animation is running.
		if (m_SwipeTime <= 0f)
		{
			return;
		}

		m_SwipeTime -= Time.deltaTime;
		if (m_isUp)
		{
			// Top stop: the last page's offset, (7 - 1) * 5 * 106 = 3180 with 7 pages. The float
			// compare only matches once the snap has put the list exactly there.
			float maxY = (m_maxPages - 1) * MAX_ACHIEVEMENTS_PER_PAGE * ACHIEVEMENT_DISPLAY_HEIGHT;
			if (maxY == currentPos.y)
			{
				m_SwipeTime = 0f;
				return;
			}
		}
		else
		{
			if (currentPos.y == 0)
			{
				m_SwipeTime = 0f;
				return;
			}
		}
		
		/// calculate the amount of scroll to happen per frame; 
		/// (from level 0 to level 1) (level n - 1 to level n)
		float upwardScroll = 500f / m_swipeMaxTime; 
		// The indicator travels SCROLL_HEIGHT spread over the page gaps; with 7 pages that is 360
		// / 6 = 60 units per page, covered in m_swipeMaxTime seconds.
		float indicatorScrollDiff = SCROLL_HEIGHT / (m_maxPages - 1) / m_swipeMaxTime;
		
		if (!m_isUp)
		{
			upwardScroll = -upwardScroll;
			indicatorScrollDiff = -indicatorScrollDiff;
		}
		
		// presently scrolling; reduce the time left and update the y pos accordingly;
		currentPos += Time.deltaTime * Vector3.up * upwardScroll;
		
		// update the pos of the achievements
		UpdateAchievementsPosition(currentPos);
		
		// update the pos of the scroll indicator
		Vector2 indicatorPos = m_scrollIndicator.GetPos();
		indicatorPos -= Time.deltaTime * Vector2.up * indicatorScrollDiff;
		m_scrollIndicator.SetPos(indicatorPos);
		
		if (m_SwipeTime <= 0f)
		{
			// When the swipe time runs out the list and indicator snap to the exact page position,
			// so per-frame drift from deltaTime never accumulates. Example: page 2 gives y = 2 * 5
			// * 106 = 1060, and with 7 pages the indicator sits at 480 - 2 * 60 = 360.
			currentPos.y = m_currentPage * MAX_ACHIEVEMENTS_PER_PAGE * ACHIEVEMENT_DISPLAY_HEIGHT;
			indicatorPos.y = SCROLL_INITIAL - m_currentPage * (SCROLL_HEIGHT/(m_maxPages - 1));
			m_scrollIndicator.SetPos(indicatorPos);
			
			// update the pos of the achievements
			UpdateAchievementsPosition(currentPos);
		}
	}
}
