/*
 * Runs a menu screen of six buttons, sending each click to another sub-screen, a new scene or a
 * marketing call. Init creates and styles the buttons once, Appear recentres the camera and shows
 * them with the curtain sprite, Disappear hides them all, and Update polls them each frame but
 * takes no input while a transition runs or a marketing screen is up.
 */
using UnityEngine;

public class Extras : BaseScreen
{
	private Button m_butBack;
	private Button m_butStory;
	private Button m_butCredits;
	private Button m_butAchievements;
	private Button m_butRateGame;
	private Button m_butLikeGame;
	private Color m_fontColor;

	public Extras() : base()
	{

	}

	public override void Init(ScreenManager scrMgr)
	{
		// Every button but Back (white) and Like (yellow) uses this colour.
		float colVal = GameConstants.COLOR_MULTIPLIER;
		m_fontColor = new Color(76 * colVal, 236 * colVal, 255 * colVal);
		m_butBack = new Button(string.Empty, "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 350, 80, FontName.BUTTON_FONT, Color.white);
		m_butAchievements = new Button(string.Empty, "ui/Buttons/trophy", SpriteSheet.ALPHA_1, 483, 96, FontName.BUTTON_FONT, m_fontColor); 
		m_butRateGame = new Button(string.Empty, "ui/Buttons/rate", SpriteSheet.ALPHA_1, 617, 112, FontName.BUTTON_FONT, m_fontColor); 
		m_butLikeGame = new Button(string.Empty, "ui/Buttons/like", SpriteSheet.ALPHA_1, 750, 128, FontName.BUTTON_FONT, Color.yellow);
		m_butStory = new Button(GameTextManager.GetLocalizedString("story"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1, 500, 400, FontName.BUTTON_FONT, m_fontColor); 
		m_butCredits = new Button(GameTextManager.GetLocalizedString("credits"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1, 520, 260, FontName.BUTTON_FONT, m_fontColor);

		// Only the four icon buttons are scaled, rotated and given the small click sound; Story
		// and Credits only have their label turned by the same angle.
		float rot = 5.29f;
		float scaleFactor = 0.65f;
		
		m_butBack.SetScale(scaleFactor, scaleFactor);
		m_butAchievements.SetScale(scaleFactor, scaleFactor);
		m_butRateGame.SetScale(scaleFactor, scaleFactor);
		m_butLikeGame.SetScale(scaleFactor, scaleFactor);
		
		m_butStory.SetTextRotation(rot);
		m_butCredits.SetTextRotation(rot);
		
		m_butBack.SetRotation(rot);
		m_butAchievements.SetRotation(rot);
		m_butRateGame.SetRotation(rot);
		m_butLikeGame.SetRotation(rot);
		
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butAchievements.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butRateGame.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		m_butLikeGame.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
	}

	public override void Appear()
	{
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		// z is copied from the current camera so only x and y change.
		Camera.mainCamera.transform.position = new Vector3(480f, 320.0f, Camera.mainCamera.transform.position.z);
		
		//// The order in which these buttons are added is important
		m_butBack.SetHidden(false, true);
		m_butStory.SetHidden(false, true);
		m_butCredits.SetHidden(false, true);
		m_butAchievements.SetHidden(false, true);
		m_butRateGame.SetHidden(false, true);
		m_butLikeGame.SetHidden(false, true);
		
		ScreenManager._instance.sprCurtain.hidden = false;
	}

	public override void Disappear()
	{
		m_butBack.SetHidden(true);
		m_butStory.SetHidden(true);
		m_butCredits.SetHidden(true);
		m_butAchievements.SetHidden(true);
		m_butRateGame.SetHidden(true);
		m_butLikeGame.SetHidden(true);
		
		ScreenManager._instance.sprCurtain.hidden = true;
	}

	public override void Update(ScreenManager scrMgr)
	{
		UpdateTransition(scrMgr);
		if (currentTransition != TransitionState.TransNone)
			return;
		
		if (MarketingManager.IsShowingMarketingScreen)
			return;
		
		// Escape works as Back, so a device back key also returns to the main menu.
		if (m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			NextSubScreen(SubScreenID.MainMenu, true);
		}
		
		if (m_butStory.Update())
		{
			// Both looping sound channels are stopped before the scene is replaced, and
			// SceneToLoad is set to the scene being loaded, the same field LoadingScreen reads.
			AudioManager.StopLoopingSfx();
			AudioManager.StopLoopingSfx2();
			
			GamePlayerInfo.SceneToLoad = "Cutscene";
			Application.LoadLevel("Cutscene");
		}
		
		if (m_butCredits.Update())
		{
			NextSubScreen(SubScreenID.Credits, true);
		}
		
		if (m_butAchievements.Update())
		{
			NextSubScreen(SubScreenID.AchievementsScreen, true);
		}
		
		if (m_butRateGame.Update())
		{
			// Rate game request
			MarketingManager.ShowRatingAlertTwoButtons();
			// The button is shown again after the alert with the same call Appear uses.
			m_butRateGame.SetHidden(false, true);
		}
		
		if (m_butLikeGame.Update())
		{
			// Like game request
			MarketingManager.OpenFacebookLikeURL();
			// The achievement update follows every click, not only the first.
			m_butLikeGame.SetHidden(false, true);
			
			// Update achievement info for liking game
			AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(Achievement.LIKED_GAME_IN_FACEBOOK);
		}
	}
	
	/// <summary>
	/// Re-shows the six buttons in the same order as Appear, leaving the camera and curtain alone.
	/// </summary>
	private void ResetButtonsInScreen()
	{
		m_butBack.SetHidden(false, true);
		m_butStory.SetHidden(false, true);
		m_butCredits.SetHidden(false, true);
		m_butAchievements.SetHidden(false, true);
		m_butRateGame.SetHidden(false, true);
		m_butLikeGame.SetHidden(false, true);
	}
}
