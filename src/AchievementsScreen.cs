/*
 * Shows all 35 achievements three per page, over 12 pages, with a page label, back and home
 * buttons, and swipe paging that wraps at both ends. Each Appear rebuilds every entry from
 * AchievementsManager.CurrentAchievementsInfo, so the descriptions and unlock looks match the
 * saved state, then shows page 0. A swipe changes m_currentPage at once and starts a 0.4 second
 * timer. Scroll, which runs every frame, slides the old entries off, swaps in the new page through
 * UpdateAchievements halfway through, and slides the new entries back to their origin. Back or
 * Escape returns to Extras; home goes to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class AchievementsScreen : BaseScreen
{
    /// <summary>
    /// Entries per page, which is also the period of the row layout in PositionAchievement.
    /// </summary>
    private const int MAX_ACHIEVEMENTS_PER_PAGE = 3;
    /// <summary>
    /// Must match the count in AchievementsInfo, because each index is cast to Achievement both for
    /// its text and for its unlock state.
    /// </summary>
    private const int m_maxAchievements = 35;

    Button m_butBack;
    Button m_butMainMenu;

    int m_maxPages;
    int m_currentPage;

    Text m_textLabel;

    Swipe m_swipe;

    /// <summary>
    /// isNext is the direction of the running swipe. m_SwipeTime counts down from m_swipeMaxTime
    /// while a page animates; zero or less means no animation is running.
    /// </summary>
    bool isNext;
    float m_SwipeTime;
    float m_swipeMaxTime;

    private List<AchievementDisplayGO> m_achievementsGOList;
    /// <summary>
    /// The current page's entries. UpdateAchievements hides and replaces them, and Scroll moves
    /// only these.
    /// </summary>
    private List<AchievementDisplayGO> m_currentDisplayArray;

    public override void Init(ScreenManager scrMgr)
    {
        //Create buttons
        m_butBack = new Button(string.Empty, "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 390, 72, FontName.BUTTON_FONT, Color.white);
        m_butMainMenu = new Button(string.Empty, "ui/Dialog/button_home", SpriteSheet.ALPHA_1, 710, 106, FontName.BUTTON_FONT, Color.white);
        m_butMainMenu.SetScale(0.72f, 0.72f);
        m_butBack.SetScale(0.72f, 0.72f);
        m_butBack.SetRotation(5.0f);
        m_butMainMenu.SetRotation(5.0f);
        m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
        m_butMainMenu.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);

        float ratio = GameConstants.COLOR_MULTIPLIER;
        Color textColor = new Color(76 * ratio, 236 * ratio, 255 * ratio);

        // m_currentPage still holds its default of 0 here, so the label starts at page 1.
        m_textLabel = new Text(GameTextManager.GetLocalizedString("page") + " " + (m_currentPage + 1), FontName.HUD_FONT, 546, 84, 85, textColor);
        m_textLabel.SetTextRotation(5.0f);
        m_swipe = new Swipe();

        m_achievementsGOList = new List<AchievementDisplayGO>();

        // m_currentDisplayArray is still null on this first call, which GetAchievements checks for
        // before clearing it.
        GetAchievements();

        m_currentPage = 0;
        // Ceil(35 / 3) gives 12 pages, and the last page holds only 2 entries.
        m_maxPages = (int)Mathf.Ceil((m_maxAchievements * 1.0f) / MAX_ACHIEVEMENTS_PER_PAGE);

        m_currentDisplayArray = new List<AchievementDisplayGO>();
        UpdateAchievements();
    }

    /// <summary>
    /// Destroys any existing entry objects and builds fresh ones for all 35 achievements, so the
    /// text reflects current unlocks, then hides them all.
    /// </summary>
    private void GetAchievements()
    {
        if (m_currentDisplayArray != null)
        {
            m_currentDisplayArray.Clear();
        }
        foreach (AchievementDisplayGO achievementGO in m_achievementsGOList)
        {
            GameObject.Destroy(achievementGO.AchievementGO);
        }
        m_achievementsGOList.Clear();

        for (int i = 0; i < m_maxAchievements; i++)
        {
            AchievementDisplayGO achievementGO = new AchievementDisplayGO();
            PositionAchievement(achievementGO, i);
            m_achievementsGOList.Add(achievementGO);
        }

        ShowAchievements(false);
    }

    private void PositionAchievement(AchievementDisplayGO achievementGO, int posIndex)
    {
        Achievement achievement = (Achievement)posIndex;

        string achievementName = AchievementUtils.GetAchievementInfo(achievement, AchievementInfoType.TITLE);
        AchievementInfoType achievementInfoType = AchievementInfoType.PRE_EARNED_DESCRIPTION;
        if (AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(achievement))
        {
            achievementInfoType = AchievementInfoType.EARNED_DESCRIPTION;
        }
        string achievementDesc = AchievementUtils.GetAchievementInfo(achievement, achievementInfoType);
        float achievementNameTextWidth = gtBitmapFontManager.GetTextWidth(achievementName, FontName.HUD_FONT);

        // Row 0 is the bottom row. The first index of a page gets row 2 and the third gets row 0.
        // Example: index 7 has 7 % 3 = 1, so it goes in row 1.
        int rowFromBottom = (MAX_ACHIEVEMENTS_PER_PAGE - posIndex % MAX_ACHIEVEMENTS_PER_PAGE - 1);

        Vector2 iconLocation = Vector2.zero;
        Vector2 headingLocation = Vector2.zero;
        Vector2 infoLocation = Vector2.zero;
        float starty = 220f;
        float distBetweenIconAndHeading = 24f;
        float shiftBackFromCenter = 68f;
        float infoShiftBackBy = 60;

        // Each heading is centred on x 548 minus half its width and moves 12 left per row upward.
        // Rows are 130 apart starting at y 220, so they sit at 220, 350 and 480. The icon is
        // placed 24 left of the heading and the description 32 below it.
        headingLocation.x = 480f - rowFromBottom * 12f - (achievementNameTextWidth * 0.5f) + shiftBackFromCenter;
        iconLocation.x = headingLocation.x - distBetweenIconAndHeading;
        iconLocation.y = starty + (rowFromBottom * 130);
        headingLocation.y = iconLocation.y;
        infoLocation.x = 480f + infoShiftBackBy - rowFromBottom * 12f;
        infoLocation.y = iconLocation.y - 32f;

        float ratio = GameConstants.COLOR_MULTIPLIER;
        Color textColor = new Color(241 * ratio, 155 * ratio, 0 * ratio);
        achievementGO.Heading = new Text(achievementName, FontName.HUD_FONT, headingLocation.x, headingLocation.y, 81, textColor, gtTextAlignment.Left);
        achievementGO.Info = new DynamicText(FontName.HUD_SMALL_FONT, Color.white);
        achievementGO.Info.Write(achievementDesc, infoLocation.x, infoLocation.y, 81, gtTextAlignment.Center, 1f);
        achievementGO.Icon.SetPos(iconLocation);
    }

    /// <summary>
    /// Hiding turns every entry off. Showing instead resets to page 0 and lets UpdateAchievements
    /// reveal that page. The page label always follows show.
    /// </summary>
    private void ShowAchievements(bool show)
    {
        foreach (AchievementDisplayGO info in m_achievementsGOList)
        {
			if(!show)
			{
                info.Show(show);
			}
        }

        if (show)
        {
            m_currentPage = 0;
			m_swipe.ResetExistenceTime();
            UpdateAchievements();
        }

        //Show Text Label
        m_textLabel.Show(show);
    }
	
    /// <summary>
    /// Rebuilding before showing picks up achievements unlocked since the screen was last open.
    /// </summary>
    public override void Appear()
    {
        m_butBack.SetHidden(false, true);
        m_butMainMenu.SetHidden(false, true);
        GetAchievements();
        ShowAchievements(true);
    }

    public override void Disappear()
    {
        m_butBack.SetHidden(true);
        m_butMainMenu.SetHidden(true);

        ShowAchievements(false);
    }

    /// <summary>
    /// Shows the current page's entries, hides the previous ones and refreshes their unlock looks.
    /// Example for page 11: start is 33 and end 36 is past 35, so the page has 2 entries, end
    /// becomes 35, and index 35 ends the loop.
    /// </summary>
    private void UpdateAchievements()
    {
        int startIndex = m_currentPage * MAX_ACHIEVEMENTS_PER_PAGE;
        int endIndex = (m_currentPage + 1) * MAX_ACHIEVEMENTS_PER_PAGE;

        int maxAchievements = 0;
        if (endIndex >= m_maxAchievements)
        {
            maxAchievements = m_maxAchievements - startIndex;
        }
        else if (endIndex < m_maxAchievements)
        {
            maxAchievements = MAX_ACHIEVEMENTS_PER_PAGE;
        }
        endIndex = maxAchievements + startIndex;

        //Hide the previously displayed Achievements
        foreach (AchievementDisplayGO displayGO in m_currentDisplayArray)
        {
            displayGO.Show(false);
        }
        m_currentDisplayArray.Clear();

        //Show selected Achievements
        for (int i = startIndex; i < startIndex + MAX_ACHIEVEMENTS_PER_PAGE; i++)
        {
            // On the short last page this stops before indexing past the list.
            if (i >= m_maxAchievements) break;
            if (i >= endIndex)
            {
                m_achievementsGOList[i].Show(false);
            }
            else
            {
                m_achievementsGOList[i].Show(true);
                m_currentDisplayArray.Add(m_achievementsGOList[i]);
                bool unlocked = AchievementsManager.CurrentAchievementsInfo.IsAchievementMade((Achievement)i);

                m_achievementsGOList[i].SetUnlockState(unlocked);
            }
        }

        //Update the page counter
        if (m_textLabel != null)
        {
            string labelText = GameTextManager.GetLocalizedString("page") + " " + (m_currentPage + 1);
            // With more than one page the label reads as page n/m, for example 3/12.
            if (m_maxPages > 1)
            {
                labelText += "/" + m_maxPages;
            }
            m_textLabel.UpdateText(labelText);
        }
    }

    public override void Update(ScreenManager scrMgr)
    {
		// Scroll runs every frame, before the transition check and the input handling.
		Scroll();
		
        UpdateTransition(scrMgr);

        if (currentTransition != TransitionState.TransNone)
            return;

        if (m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
        {
            // Go back
            NextSubScreen(SubScreenID.Extras, true);
        }
        else if (m_butMainMenu.Update())
        {
            NextSubScreen(SubScreenID.MainMenu, true);
        }
        else if (m_swipe.Update() || m_SwipeTime > 0 )
        {
            #region Changes for swipe a page
            //Get Horizontal moves
			if (m_swipe.m_swipeHandled && m_SwipeTime <= 0 ) {
                // A new swipe is taken only when no slide is running. Left moves forward and right
                // moves back; page 12 wraps to 1 and page 1 wraps to 12.
                Swipe.SwipeDirection dir = m_swipe.GetHorizontalSwipe();
				if (dir == Swipe.SwipeDirection.LEFT) {
					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					
					if (m_currentPage == m_maxPages - 1)
					{
						// Wrap
						m_currentPage = 0;
					}
					else
					{
						// Next Page
						m_currentPage ++;
					}
					
					// The page index has already changed, but the displayed entries swap only
					// halfway through this 0.4 second slide, in Scroll.
					m_SwipeTime = m_swipeMaxTime = 0.4f;
					isNext = true;
					
					return;	//Dont care the other case
				} 
				else if (dir == Swipe.SwipeDirection.RIGHT)
				{
					AudioManager.PlaySfx(SfxFile.LEVEL_SELECTION_SWIPE);
					
					if (m_currentPage == 0)
					{
						// Wrap
						m_currentPage = m_maxPages - 1;
					}
					else
					{
						// Previous Page
						m_currentPage --;
					}
					
					m_SwipeTime = m_swipeMaxTime = 0.4f;
					isNext = false;
					return;  //Dont care the other case
				}
				
			}
			
			#endregion
		
        }
    }
	
	#region Changes for swipe a page

	/// <summary>
	/// At 2330 units per second, 0.2 seconds moves about 466 horizontally, and 200 per second moves
	/// 40 vertically. These match the 466 swap threshold and the (466, 40) start position of the
	/// incoming entries.
	/// </summary>
	private void Scroll()
	{
		float t = Time.deltaTime;
		
		if(m_SwipeTime > 0)
		{	
			if (m_currentDisplayArray.Count == 0)
			{
				// nothing displayed to scroll
				return;
			}
			
			float x = Mathf.Abs(m_currentDisplayArray[0].AchievementGO.transform.localPosition.x);
			
			// In the second half of the timer, once the first entry is more than 466 from centre,
			// the new page replaces the old. Its entries are placed on the opposite side so they
			// slide in along the same direction.
			if(m_SwipeTime < m_swipeMaxTime/2 && x > 466)
			{
				//Update new page icons
				UpdateAchievements();
				
				//Move the icons out of screen
				if(isNext)
				{
					foreach(AchievementDisplayGO go in m_currentDisplayArray)
					{
						Vector3 pos = go.AchievementGO.transform.localPosition;
						go.AchievementGO.transform.localPosition = new Vector3(466, 40, pos.z);
					}
				}
				else
				{
					foreach(AchievementDisplayGO go in m_currentDisplayArray)
					{
						Vector3 pos = go.AchievementGO.transform.localPosition;
						go.AchievementGO.transform.localPosition = new Vector3(-466, -40, pos.z);
					}
				}
			}
			
			m_SwipeTime -= t;
			
			float scrollSpeed = 0;
			float scrollSpeedVertical = 0;
			
			if(isNext)
			{
				scrollSpeed = -2330;
				scrollSpeedVertical = -200;
			}
			else
			{
				scrollSpeed = 2330;
				scrollSpeedVertical = 200;
			}
		
			Vector3 temp = Vector3.zero;
			foreach(AchievementDisplayGO go in m_currentDisplayArray)
			{
				temp = go.AchievementGO.transform.localPosition;
				go.AchievementGO.transform.localPosition = new Vector3(temp.x + scrollSpeed * t, temp.y+scrollSpeedVertical* t, temp.z);
			}
			
			//Hack for smooth scrolling; without this we have jerky movement for last second or so
			if(Mathf.Abs (temp.x) < 10 && m_SwipeTime < m_swipeMaxTime*0.2f)
			{
				// Ends the slide when the last entry is within 10 of centre during the final 20
				// percent of the time. The idle branch then snaps every entry to zero.
				m_SwipeTime = 0;
			}
		}
		else
		{
			// When no slide is running, the entries are pinned to their local origin every frame.
			foreach(AchievementDisplayGO go in m_currentDisplayArray)
			{
				go.AchievementGO.transform.localPosition = Vector3.zero;
			}
		}
	}
	#endregion	
}
