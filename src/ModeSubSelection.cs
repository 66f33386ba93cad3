/*
 * Runs the menu screen where the player picks the day or night sub mode, after a mode has already
 * been chosen on the mode screen. A sub-mode press records the choice, then routes on the stored
 * mode: quest goes to level selection, anything else goes straight to the game. Back returns to
 * the mode screen and clears only the mode. Home returns to the main menu and clears both choices.
 * Init, Appear and Disappear build, show and hide the four buttons and the shared curtain.
 */
using UnityEngine;

public class ModeSubSelection : BaseScreen {
	
	Button m_butDayMode;
	Button m_butNightMode;
	Button m_butBack;
	Button m_butMainMenu;
	
	Color m_fontColor;
    public override void Init(ScreenManager scrMgr)
    {
		float scale = GameConstants.COLOR_MULTIPLIER;		

		m_fontColor = new Color(76.0f*scale, 236.0f*scale, 255f*scale);
		
        m_butDayMode = new Button( GameTextManager.GetLocalizedString("day_sub_mode"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 520.0f, 430.0f, FontName.BUTTON_FONT, m_fontColor);
        
        m_butNightMode = new Button( GameTextManager.GetLocalizedString("night_sub_mode"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 538.0f, 248.0f, FontName.BUTTON_FONT, m_fontColor);
								 
        m_butBack = new Button( "", "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 390.0f, 72f, 
								FontName.BUTTON_FONT, Color.white);
								
        m_butMainMenu = new Button( "", "ui/Dialog/button_home",  SpriteSheet.ALPHA_1, 710f, 106f, 
									FontName.BUTTON_FONT, Color.white);								
									
        m_butMainMenu.SetScale(0.72f, 0.72f);
        m_butBack.SetScale(0.72f, 0.72f);
		
        m_butDayMode.SetTextRotation(7);
        m_butNightMode.SetTextRotation(7);
        m_butMainMenu.SetTextRotation(7);
        m_butBack.SetRotation(7);
        m_butMainMenu.SetRotation(7);
		
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butMainMenu.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
    }

    public override void Appear()
    {
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320f, Camera.mainCamera.transform.position.z);
	
		m_butDayMode.SetHidden(false, true);
		m_butNightMode.SetHidden(false, true);
		m_butBack.SetHidden(false, true);
		m_butMainMenu.SetHidden(false, true);
		
		ScreenManager._instance.sprCurtain.hidden = false;
    }

    public override void Disappear()
    {
		m_butDayMode.SetHidden(true);
		m_butNightMode.SetHidden(true);
		m_butBack.SetHidden(true);
		m_butMainMenu.SetHidden(true);
	
		ScreenManager._instance.sprCurtain.hidden = true;
    }

    public override void Update(ScreenManager scrMgr)
    {
		UpdateTransition(scrMgr);
		
		// Input is ignored while a transition runs.
		if (TransitionState.TransNone != currentTransition)
			return;
		
		// Both sub-mode buttons set this flag, so they share one routing step below.
		bool startGame = false;
		
		if(m_butDayMode.Update())
		{
			startGame = true;
			GamePlayerInfo.CurrentSubModeSelected = GamePlayerInfo.DAY_SUB_MODE;
		}
		else if(m_butNightMode.Update())
		{
			startGame = true;
			GamePlayerInfo.CurrentSubModeSelected = GamePlayerInfo.NIGHT_SUB_MODE;
		}
		
		if(startGame)
		{
			// Compares against the mode that ModeSelection stored; a stored survival mode sends a
			// day or night pick to SubScreenID.Game.
			if(GamePlayerInfo.QUEST_MODE == GamePlayerInfo.CurrentModeSelected)
				NextSubScreen(SubScreenID.LevelSelection, true);
			else
				NextSubScreen(SubScreenID.Game, true);
			
			// Returning here keeps back and home from being polled in the same frame as a sub-mode
			// press.
			return;
		}
		
		if(m_butBack.Update())
		{
			// The sub mode is left as it was; only the mode choice is cleared.
			GamePlayerInfo.CurrentModeSelected = "";
			NextSubScreen(SubScreenID.ModeSelection, true);
		}
		else if(m_butMainMenu.Update())
		{
			GamePlayerInfo.CurrentModeSelected = "";
			// Home clears both choices, so the main menu starts from an empty selection.
			GamePlayerInfo.CurrentSubModeSelected = "";
			NextSubScreen(SubScreenID.MainMenu, true);
		}
	}
}
