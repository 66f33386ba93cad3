/*
 * Runs the menu screen where the player picks horizontal or vertical orientation. Either pick
 * records the orientation in GamePlayerInfo and always starts the game, whatever mode is stored.
 * Back goes to the sub-mode screen and clears the stored mode. Home goes to the main menu and
 * clears both mode and sub mode. Init, Appear and Disappear build, show and hide the four buttons
 * and the shared curtain.
 */
using UnityEngine;

public class OrientationSelection : BaseScreen {
	
	Button m_butHorizontal;
	Button m_butVertical;
	Button m_butBack;
	Button m_butHome;
	
	Color m_fontColor;
    public override void Init(ScreenManager scrMgr)
    {
		float scale = GameConstants.COLOR_MULTIPLIER;		

		m_fontColor = new Color(76.0f*scale, 236.0f*scale, 255f*scale);
		
        m_butHorizontal = new Button( GameTextManager.GetLocalizedString("horizontal"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 520.0f, 430.0f, FontName.BUTTON_FONT, m_fontColor);
        
        m_butVertical = new Button( GameTextManager.GetLocalizedString("vertical"), "ui/Buttons/button_big_rotated", 
								 SpriteSheet.ALPHA_1, 538.0f, 248.0f, FontName.BUTTON_FONT, m_fontColor);
								 
        m_butBack = new Button( "", "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 390.0f, 72f, 
								FontName.BUTTON_FONT, Color.white);
								
        m_butHome = new Button( "", "ui/Dialog/button_home",  SpriteSheet.ALPHA_1, 710f, 106f, 
									FontName.BUTTON_FONT, Color.white);								
									
        m_butHome.SetScale(0.72f, 0.72f);
        m_butBack.SetScale(0.72f, 0.72f);
		
        m_butHorizontal.SetTextRotation(7);
        m_butVertical.SetTextRotation(7);
        m_butBack.SetRotation(7);
        m_butHome.SetRotation(7);
		
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butHome.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
    }

    public override void Appear()
    {
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320f, Camera.mainCamera.transform.position.z);
	
		m_butHorizontal.SetHidden(false, true);
		m_butVertical.SetHidden(false, true);
		m_butBack.SetHidden(false, true);
		m_butHome.SetHidden(false, true);
		
		ScreenManager._instance.sprCurtain.hidden = false;
    }

    public override void Disappear()
    {
		m_butHorizontal.SetHidden(true);
		m_butVertical.SetHidden(true);
		m_butBack.SetHidden(true);
		m_butHome.SetHidden(true);
	
		ScreenManager._instance.sprCurtain.hidden = true;
    }

    public override void Update(ScreenManager scrMgr)
    {
		UpdateTransition(scrMgr);
		
		// Input is ignored until the current transition finishes.
		if (TransitionState.TransNone != currentTransition)
			return;
		
		// Set by either orientation button, so both share the single jump to the game below.
		bool startGame = false;
		
		if(m_butHorizontal.Update())
		{
			startGame = true;
			GamePlayerInfo.CurrentOrientationSelected = GamePlayerInfo.HORIZONTAL_ORIENTATION;
		}
		else if(m_butVertical.Update())
		{
			startGame = true;
			GamePlayerInfo.CurrentOrientationSelected = GamePlayerInfo.VERTICAL_ORIENTATION;
		}
		
		if(startGame)
		{
			NextSubScreen(SubScreenID.Game, true);
			// Returning here keeps back and home from being polled in the same frame as an
			// orientation press.
			return;
		}
		
		if(m_butBack.Update())
		{
			// Only the mode is cleared here; the stored orientation is not touched.
			GamePlayerInfo.CurrentModeSelected = "";
			NextSubScreen(SubScreenID.ModeSubSelection, true);
		}
		else if(m_butHome.Update())
		{
			// Home clears mode and sub mode together before the main menu.
			GamePlayerInfo.CurrentModeSelected = "";
			GamePlayerInfo.CurrentSubModeSelected = "";
			NextSubScreen(SubScreenID.MainMenu, true);
		}
	}
}
