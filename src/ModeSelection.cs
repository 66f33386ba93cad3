/*
 * Runs the menu screen where the player picks quest or survival mode, and gates survival behind
 * quest progress. Init builds the buttons and two labels once. Appear re-checks whether survival
 * is unlocked and shows either the lock message and icon or the best score. Update waits for any
 * running transition to finish, then turns at most one button press per frame into a
 * GamePlayerInfo selection and a NextSubScreen request. Disappear hides everything, so Init must
 * run before either Appear or Disappear.
 */
using UnityEngine;

public class ModeSelection : BaseScreen {
	
	Button m_butQuest;
	Button m_butSurvival;
	Button m_butBack;
	
	Text m_textSurvivalModeLocked;
	Text m_textSurvivalHighScore;
    gtSprite m_lockedIcon;
	
	/// <summary>
	/// Recomputed in Init, Appear and Disappear; Update reads it to decide whether the survival
	/// button is polled at all.
	/// </summary>
	bool m_survivalModeUnlocked;
	
	/// <summary>
	/// Label colour for the two big buttons: the three channel values times the shared multiplier.
	/// </summary>
	Color m_fontColor;
    public override void Init(ScreenManager scrMgr)
    {
		float scale = GameConstants.COLOR_MULTIPLIER;

		m_fontColor = new Color(76.0f*scale, 236.0f*scale, 255f*scale);
		
        m_butQuest = new Button( GameTextManager.GetLocalizedString("quest_mode"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 520.0f, 430.0f, FontName.BUTTON_FONT, m_fontColor);
        
        m_butSurvival = new Button( GameTextManager.GetLocalizedString("survival_mode"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 538.0f, 248.0f, FontName.BUTTON_FONT, m_fontColor);
								 
        m_butBack = new Button( "", "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 340.0f, 63.0f, 
								FontName.BUTTON_FONT, Color.white);
		m_butBack.SetDepth(83);

		// Joins the "complete" string, the unlock count and the "survival_locked" string with
		// spaces; an unlock count of 5 gives "<complete> 5 <survival_locked>".
		string text = GameTextManager.GetLocalizedString("complete") + " " + GamePlayerInfo.SurvivalModeUnlockAfter + " " + GameTextManager.GetLocalizedString("survival_locked");
		m_textSurvivalModeLocked = new Text( text, FontName.HUD_SMALL_FONT, 540.0f, 160.0f, 80, Color.white);

		// A score of zero or less shows "---"; a score of 1200 gives "Best: 1200". The text is set
		// only here, and Appear only toggles whether it shows.
		string highScore = "---";
		if(GamePlayerInfo.SurvivalScore > 0)
		{
			highScore = "" + GamePlayerInfo.SurvivalScore;
		}		
		text = "Best: " + highScore;
		m_textSurvivalHighScore = new Text( text, FontName.HUD_SMALL_FONT, 540.0f, 150.0f, 80, Color.white);

        m_butBack.SetScale(0.72f, 0.72f);
		
        m_lockedIcon = gtSpriteManager.AddSprite(5, "locked", 83);
        m_lockedIcon.SetPos(420f, 235f);
		
        m_butQuest.SetTextRotation(7);
        m_butSurvival.SetTextRotation(7);
        m_butBack.SetRotation(7);
		
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		
		// Both labels are hidden just below; Appear decides which one shows.
		UpdateSurvivalModeUnlockStatus();
		
		m_textSurvivalModeLocked.SetTextRotation(5);
		m_textSurvivalModeLocked.Show(false);
		
		m_textSurvivalHighScore.SetTextRotation(5);
		m_textSurvivalHighScore.Show(false);
    }

    public override void Appear()
    {
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320f, Camera.mainCamera.transform.position.z);
	
		m_butQuest.SetHidden(false, true);
		m_butSurvival.SetHidden(false, true);
		m_butBack.SetHidden(false, true);
		
		UpdateSurvivalModeUnlockStatus();
		
		// Lock message and icon show only while survival is locked, and the best score only while
		// it is unlocked, so exactly one of the two is visible.
		m_textSurvivalModeLocked.Show(!m_survivalModeUnlocked);
        m_lockedIcon.hidden = m_survivalModeUnlocked;
		
		m_textSurvivalHighScore.Show(m_survivalModeUnlocked);
		
		// The curtain must be visible for ScreenManager to fade it during this screen's
		// transition.
		ScreenManager._instance.sprCurtain.hidden = false;
    }

    public override void Disappear()
    {
		m_butQuest.SetHidden(true);
		m_butSurvival.SetHidden(true);
		m_butBack.SetHidden(true);
		
		UpdateSurvivalModeUnlockStatus();
		m_textSurvivalModeLocked.Show(false);
        m_lockedIcon.hidden = true;
		
		m_textSurvivalHighScore.Show(false);
		ScreenManager._instance.sprCurtain.hidden = true;
	
    }

    public override void Update(ScreenManager scrMgr)
    {
		UpdateTransition(scrMgr);
		
		// Button presses are ignored until the fade finishes, so a click mid-transition cannot
		// start a second screen change.
		if (TransitionState.TransNone != currentTransition)
			return;
			
		if(m_butQuest.Update())
		{
			GamePlayerInfo.CurrentModeSelected = GamePlayerInfo.QUEST_MODE;
			NextSubScreen(SubScreenID.LevelSelection, true);
		}
		else if(m_survivalModeUnlocked && m_butSurvival.Update())
		{
			GamePlayerInfo.CurrentModeSelected = GamePlayerInfo.SURVIVAL_MODE;
			
			// Survival goes straight to the game with the day sub mode fixed, skipping the
			// sub-mode screen.
			GamePlayerInfo.CurrentSubModeSelected = GamePlayerInfo.DAY_SUB_MODE;
			NextSubScreen(SubScreenID.Game, true);
		}
		else if(m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			GamePlayerInfo.CurrentModeSelected = "";
			NextSubScreen(SubScreenID.MainMenu, true);
		}
	}
	
	void UpdateSurvivalModeUnlockStatus()
	{
		// UnlockAllLevels overrides quest progress entirely.
		if(GamePlayerInfo.UnlockAllLevels)
		{
			m_survivalModeUnlocked = true;			
		}
		else
		{
			// QuestLevelsCompleted holds the next level to win, one past the levels won, so with an
			// unlock value of 5 it reads 6 once 5 levels are won, unless quest mode is completed.
			m_survivalModeUnlocked = GamePlayerInfo.QuestModeCompleted || (GamePlayerInfo.QuestLevelsCompleted > GamePlayerInfo.SurvivalModeUnlockAfter);
		}
	}
}
