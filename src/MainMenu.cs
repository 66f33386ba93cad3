/*
 * Runs an animated main menu screen. Init builds every sprite, button and the quit dialog once;
 * Appear and Disappear show or hide them each time the screen is entered or left; Update runs
 * every frame. Update advances the transition and, only while this is the current screen, plays
 * the ambient effects: drifting fog, wandering monster shadows, lightning, blinking lights and
 * bats. It then handles the quit dialog, the camera zoom and the button clicks. Pressing Play
 * first walks a character up the stairs, then starts a one-second camera zoom, and a third of the
 * way in NextSubScreen loads m_screenToLoad. The flags m_showingQuitMenu, m_playClicked,
 * m_walkCompleted, m_zoomCameraIn and m_startFadeIn decide which branch Update takes, and Init
 * must run before Appear because Appear uses the objects Init creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : BaseScreen
{   
    /// <summary>
    /// Length of the camera zoom in seconds; Update divides the elapsed time by it to get a 0..1
    /// fraction and starts the next screen once a third of it has passed.
    /// </summary>
    private const float TOTAL_ZOOM_TIME = 1f;
	
	private gtSprite m_background;    
	private gtSprite m_midground;
	private gtSprite[] m_fog_background;
	private gtSprite[] m_fog_foreground;
    private gtSprite m_topLight;
    private gtSprite m_downLeftLight;
    private gtSprite[] m_downRightLights;
	private gtSprite m_bottomWindowOverlay;
	private gtSprite m_topWindowOverlay;
	private gtSprite m_lineFillerStrip;
	private gtSprite m_lightningOverlay;
	/// <summary>
	/// Countdown in seconds to the next lightning flash; LightningEffect reloads it with a random
	/// value from 0.2 to 1.6.
	/// </summary>
	private float m_lightningTimer;
	/// <summary>
	/// Six extra lit overlays that flash together with m_lightningOverlay.
	/// </summary>
	private gtSprite[] m_otherLightningOverlays;
	/// <summary>
	/// Pool of six shadow sprites indexed as in GetMonsterShadowFile; only the two currently
	/// assigned to a shadow are visible, and ChangeMonster treats a hidden entry as free to use.
	/// </summary>
	private gtSprite[] m_shadowMonster;
    private AnimatingSpritebyAngle m_bottomMonsterShadow;
    private AnimatingSpritebyAngle m_topMonsterShadow; 
    private gtAnimatedSprite m_harryShadowAnim;
    private gtAnimatedSprite m_harryStairWalkAnim;
	/// <summary>
	/// Degrees, kept in 0..359, for the sine sway in HarryWalkAnimation; it grows by one every
	/// frame.
	/// </summary>
	private float m_harryWalkAngle;    
    /// <summary>
    /// Two bats that loop through the states LEFT, RIGHT, FRONT and back to LEFT.
    /// </summary>
    private BatAnimation[] m_batAnim;
    /// <summary>
    /// A bat that flies right across the screen and wraps back to the left edge at a random height.
    /// </summary>
    private BatAnimation m_randomlyFlyBat;
    /// <summary>
    /// Passed by ref to MonsterAnimationMovement, which flips it at the bounds; true means moving
    /// left.
    /// </summary>
    private bool m_bottomShadowDirLeft = true;
    private bool m_topShadowDirLeft = true;
    /// <summary>
    /// Set by the Play button; while true, Update only walks the character and then starts the
    /// zoom.
    /// </summary>
    private bool m_playClicked;	
    /// <summary>
    /// Countdown timers handed by ref to BlinkEffect, one for each light group.
    /// </summary>
    private float m_toplightTimer;
    private float m_leftlightTimer;
    private float m_rightlightTimer;
    /// <summary>
    /// Added to the 300-unit spacing of the foreground fog, giving 260 by default; FogAnimation
    /// uses the same spacing when it wraps fog pieces.
    /// </summary>
    public float m_offset = -40f;
    private gtSprite m_logoBright;  
    private MessageDialogBox m_confirmQuit;
    private bool m_showingQuitMenu;	 
    private Button m_butPlay;
    private Button m_butExtras;
    private Button m_butMusicMuteStatus;
    private Button m_butSfxMuteStatus;    
    private Button m_butStore;     
	/// <summary>
	/// True while the camera zoom runs; Update advances it every frame until TOTAL_ZOOM_TIME is
	/// reached.
	/// </summary>
	private bool m_zoomCameraIn;
	private float m_zoomCameraTimeElapsed;
	/// <summary>
	/// Keeps NextSubScreen from being called more than once during a single zoom.
	/// </summary>
	private bool m_startFadeIn;
	private Color m_fontColor;
	/// <summary>
	/// Screen handed to NextSubScreen during the zoom; Play, Extras and Store each set it.
	/// </summary>
	SubScreenID m_screenToLoad;
    /// <summary>
    /// Cleared and then refilled by ref on every Appear.
    /// </summary>
    List<Achievement> m_achievementsNotificationToBeShown = new List<Achievement>();
    /// <summary>
    /// Set once the walking character rises above y 210, which lets Update start the zoom.
    /// </summary>
    private bool m_walkCompleted;
    /// <summary>
    /// Seconds counted by UserTimer since the player confirmed quitting.
    /// </summary>
    private float m_tempTimer;
    /// <summary>
    /// Set when the quit dialog is answered yes; from then on Update calls UserTimer every frame.
    /// </summary>
    private bool m_quit = false;
	
	/// <summary>
	/// Puts the camera back to its default ortho size, centred at (480, 320) with its z unchanged,
	/// and clears the zoom flags. A pending quest or survival update flag is cleared on its own,
	/// with quest checked first; only when neither is set are the current mode and sub-mode
	/// emptied.
	/// </summary>
	void ResetScreenParameters()
	{
		Camera.mainCamera.orthographicSize = SceneManager.ORTHO_SIZE;
		Camera.mainCamera.transform.position = new Vector3(480f, 320f, Camera.mainCamera.transform.position.z);
		m_zoomCameraIn = false;
		m_zoomCameraTimeElapsed = 0f;
		m_startFadeIn =  false;
		
		//Remove update flags if not reset before coming to this screen /restting update flags
		if(GamePlayerInfo.UpdateQuestModeToBeSelected)
		{
			GamePlayerInfo.UpdateQuestModeToBeSelected = false;
		}
		else if(GamePlayerInfo.UpdateSurvivalModeToBeSelected)
		{
			GamePlayerInfo.UpdateSurvivalModeToBeSelected = false;
		}
		else
		{
			GamePlayerInfo.CurrentModeSelected = string.Empty;
			GamePlayerInfo.CurrentSubModeSelected = string.Empty;   
		}
	}
	
	
	
	/// <summary>
	/// Shows the static layers, fog, logo, buttons and curtain. The lightning and lights stay
	/// hidden until their timers show them, and the paired bats stay hidden until BatAnim shows the
	/// view for their state. The random bat is shown with its front view stopped.
	/// </summary>
	public override void Appear()
	{
		// Set background image to show
		m_background.hidden=false;
		
		m_midground.hidden=false;
		m_bottomMonsterShadow.Sprite.hidden = false;
        m_topMonsterShadow.Sprite.hidden = false;
		m_lineFillerStrip.hidden=false;
		m_bottomWindowOverlay.hidden=false;
		m_topWindowOverlay.hidden=false;
		m_lightningOverlay.hidden=true;
		for(int i=0;i<m_otherLightningOverlays.Length;i++)
		{
			m_otherLightningOverlays[i].hidden=true;
		}		
        m_topLight.hidden = true;
        m_downLeftLight.hidden = true;
        for (int i = 0; i < m_downRightLights.Length; i++)
        {
            m_downRightLights[i].hidden = true;
        }
		for(int i=0;i<m_fog_background.Length;i++)
		{
			m_fog_background[i].hidden=false;
		}
		for(int i=0;i<m_fog_foreground.Length;i++)
		{
			m_fog_foreground[i].hidden = false;
		}
		
		m_logoBright.hidden = false;
		
		m_butPlay.SetHidden(false, true);
		m_butExtras.SetHidden(false, true);
		m_butMusicMuteStatus.SetHidden(false, true);
		m_butSfxMuteStatus.SetHidden(false, true);
		m_butStore.SetHidden(false, true);
		
		ScreenManager._instance.sprCurtain.hidden = false;
		
		m_harryShadowAnim.Hide(true);
		m_harryStairWalkAnim.Hide(true);
		
        for (int idx = 0; idx < m_batAnim.Length; ++idx)
        {
            m_batAnim[idx].Hide(true);
        }

        m_randomlyFlyBat.Hide(false);
        m_randomlyFlyBat.FrontView.Stop();
		
		
		// Runs after the visibility changes so every entry starts with the camera unzoomed and the
		// fade flag cleared.
		ResetScreenParameters();
		
		// The toggle buttons take the saved mute states so their look matches the current audio
		// settings.
		m_butMusicMuteStatus.CurrentToggleState = GamePlayerInfo.MusicMuteStatus;
		m_butSfxMuteStatus.CurrentToggleState = GamePlayerInfo.SfxMuteStatus;
		// Play later sets this target again; Extras and Store replace it.
		m_screenToLoad = SubScreenID.ModeSelection;
		
		m_playClicked = false;
        m_walkCompleted = false;

		//Update all rating related info
		GameRatingManager.UpdateAllGameRatingInfo();

		//Check for all achievements notifications to be shown
		m_achievementsNotificationToBeShown.Clear();
		// The list is emptied first, then filled through the ref argument.
		AchievementsManager.CurrentAchievementsInfo.CheckForAchievementNotificationsToBeShown(ref m_achievementsNotificationToBeShown);

        m_confirmQuit.Show(false);
	}
	
	
	/// <summary>
	/// Hides everything Appear shows, plus the lights and overlays that the effects may have turned
	/// on, and closes the quit dialog.
	/// </summary>
	public override void Disappear()
	{
		// Hide all sprites and buttons of this screen.
		m_background.hidden = true;
		m_midground.hidden=true;
		m_lineFillerStrip.hidden=true;
		for(int i=0;i<m_fog_background.Length;i++)
		{
			m_fog_background[i].hidden=true;
		}
		for(int i=0;i<m_fog_foreground.Length;i++)
		{
			m_fog_foreground[i].hidden=true;
		}
		m_bottomMonsterShadow.Sprite.hidden=true;
		m_topMonsterShadow.Sprite.hidden=true;
		m_bottomWindowOverlay.hidden=true;
		m_topWindowOverlay.hidden=true;
		m_lightningOverlay.hidden=true;
        m_topLight.hidden = true;
        m_downLeftLight.hidden = true;
        for (int i = 0; i < m_downRightLights.Length; i++)
        {
            m_downRightLights[i].hidden = true;
        }
		for(int i=0;i<m_otherLightningOverlays.Length;i++)
		{
			m_otherLightningOverlays[i].hidden=true;
		}
		
		m_logoBright.hidden = true;
		
		m_butPlay.SetHidden(true);
		m_butExtras.SetHidden(true);
		m_butMusicMuteStatus.SetHidden(true);
		m_butSfxMuteStatus.SetHidden(true);
		m_butStore.SetHidden(true);
		
		m_harryShadowAnim.Hide(true);
		m_harryStairWalkAnim.Hide(true);
		
        for (int idx = 0; idx < m_batAnim.Length; ++idx)
        {
            m_batAnim[idx].Hide(true);
        }

        m_randomlyFlyBat.Hide(true);
		
		ScreenManager._instance.sprCurtain.hidden = true;

        m_confirmQuit.Show(false);
	}
	
	//id to monster shadow file map
	public string GetMonsterShadowFile(int index)
	{
		string monSprFile = string.Empty;
		switch(index)
		{
		    case 0:
			    monSprFile = "frankenstien_shadow";
			    break;
		    case 1:
			    monSprFile = "scarecrow_shadow";
			    break;
		    case 2:
			    monSprFile = "mummy_shadow";
			    break;
		    case 3:
			    monSprFile = "vampire_shadow";
			    break;
		    case 4:
			    monSprFile = "zombie_shadow";
			    break;
            case 5:
			    monSprFile = "werewolf_shadow";
			    break;
			default:
				break;
		}
		return monSprFile;
	}
	
	
	/// <summary>
	/// Creates every sprite, button and the dialog and places them at fixed coordinates around the
	/// camera centre (480, 320). The last argument of AddSprite varies by layer, from -20 for the
	/// background to 88 for the foreground fog.
	/// </summary>
	public override void Init(ScreenManager scrMgr)
	{
		ScreenBenchmark.Instance.DisplayBenchmarkInfo();
		
		ResetScreenParameters();
		
		float fConst = GameConstants.COLOR_MULTIPLIER;
		// Font colour built from 0–255 channel values scaled by COLOR_MULTIPLIER.
		this.m_fontColor = new Color(76*fConst, 236*fConst, 255*fConst);
		
		m_background = gtSpriteManager.AddSprite((int)SpriteSheet.MAINMENU_1, "mainmenu_background", -20);
		m_midground = gtSpriteManager.AddSprite((int)SpriteSheet.MAINMENU_1, "mainmenu_midground", -18);
		m_lineFillerStrip = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "line_overlay", -17);
		// Five background fog pieces share one image; the placement loop below spaces them 300
		// units apart and FogAnimation scrolls them.
		m_fog_background = new gtSprite[5];
		for(int i=0;i<m_fog_background.Length;i++)
		{
			m_fog_background[i] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "fog", -19);
			m_fog_background[i].name = "Fog - "+i;
	 	}
		// Foreground fog uses the same image on layer 88; its pieces reuse the same names as the
		// background fog.
		m_fog_foreground = new gtSprite[5];
		for(int i=0;i<m_fog_foreground.Length;i++)
		{
			m_fog_foreground[i] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "fog", 88);
			m_fog_foreground[i].name = "Fog - "+i;
	 	}
		
		m_bottomWindowOverlay = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "bottom_windows", -13);
		m_topWindowOverlay = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "top_windows", -13);
		
		//Lightening   
		m_lightningOverlay = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lightening_mask", -11);
		// Six overlays at fixed indices, each positioned on its own below.
		m_otherLightningOverlays = new gtSprite[6];
		m_otherLightningOverlays[0] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lightening_skull", -10);
		m_otherLightningOverlays[1] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "light_on_stone1", -12);
		m_otherLightningOverlays[2] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "light_on_stone2", -12);
		m_otherLightningOverlays[3] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lightening_wood1", -10);
		m_otherLightningOverlays[4] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lightening_wood2", -12);
		m_otherLightningOverlays[5] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lightening_wood3", -12);
		
		//lights
		m_topLight = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lights_menu/light_topmost", -12);
        m_downLeftLight = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, "lights_menu/light_down_left", -12);
        m_downRightLights = new gtSprite[4];
        for (int i = 0; i < m_downRightLights.Length; ++i)
        {
            // Loads light_right_1 to light_right_4, hence i+1.
            m_downRightLights[i] = gtSpriteManager.AddSprite((int) SpriteSheet.ANIMATIONS, "lights_menu/light_right_" + (i+1), -12);
        }

        m_bottomMonsterShadow = new AnimatingSpritebyAngle();
        m_topMonsterShadow = new AnimatingSpritebyAngle();
        
        //Set sprite pos for non animated sprites
        //sprite position x, y relations to scren
		m_background.SetPos(480f, 400f);
		m_midground.SetPos(480f, 320f); 
		m_lineFillerStrip.SetPos(570.5f, 256.5f);
		
		m_bottomWindowOverlay.SetPos(353.5f, 324.5f); 
		m_topWindowOverlay.SetPos(156f, 482.5f);
		
        Vector2 temp = Vector2.zero;
        temp.x = 248f;
        // Aligns the top edge of the lightning overlay to y 640: its centre sits half its height
        // lower, so a height of 200 gives y 540.
        temp.y  = 640f - (m_lightningOverlay.height
                    * 0.5f);           

		m_lightningOverlay.SetPos(temp);
		
		//lights
        m_topLight.SetPos(176.5f, 573.5f);
        m_downLeftLight.SetPos(97.5f, 380.5f);

		m_otherLightningOverlays[0].SetPos(683, 416); 
		m_otherLightningOverlays[1].SetPos(455.5f, 193); 
		m_otherLightningOverlays[2].SetPos(606.5f, 208.5f); 
		m_otherLightningOverlays[3].SetPos(711f, 606f); 
		m_otherLightningOverlays[4].SetPos(551.5f, 598.5f); 
		m_otherLightningOverlays[5].SetPos(830, 481); 
		
		m_downRightLights[0].SetPos(298f, 422.5f);
        m_downRightLights[1].SetPos(330f, 424f);
        m_downRightLights[2].SetPos(362f, 426.5f);
        m_downRightLights[3].SetPos(395f, 438.5f);

		for(int i=0;i<m_fog_background.Length;i++)
		{
			// Background fog at x 0, 300, 600, 900 and 1200, at y 402.
			m_fog_background[i].SetPos(0 + (i * 300), 402f);
		}
		
		for(int i=0;i<m_fog_foreground.Length;i++)
		{
			// With the default m_offset of -40 the foreground fog sits at x 0, 260, 520, 780 and
			// 1040, at y 40. m_offset is public, so changing it also changes the wrap distance in
			// FogAnimation.
			m_fog_foreground[i].SetPos(0f + (i * (300f + m_offset)), 40f);
		}
	
		// Init monster shadow array    
        m_shadowMonster = new gtSprite[6];
        for (int idx = 0; idx < m_shadowMonster.Length; ++idx)
        {
            m_shadowMonster[idx] = gtSpriteManager.AddSprite((int)SpriteSheet.ANIMATIONS, GetMonsterShadowFile(idx), -15);
			m_shadowMonster[idx].hidden = true;
        }
        
		// The top shadow starts with pool entry 0 and the bottom one with entry 1.
		m_topMonsterShadow.Sprite = m_shadowMonster[0];
		m_bottomMonsterShadow.Sprite = m_shadowMonster[1];
		m_topMonsterShadow.Sprite.hidden = false;
		m_bottomMonsterShadow.Sprite.hidden = false;
		
		m_bottomMonsterShadow.Sprite.SetPos(430f, 328f);
		m_topMonsterShadow.Sprite.SetPos(222f, 470f);
		
		// Both walking animations use the same frame set and differ only in the fourth argument
		// (18 vs 6). The stair animation gets no position here because HarryWalkAnimation copies
		// the shadow animation's position onto it every frame.
		m_harryShadowAnim = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.ANIMATIONS_HARRY_MOVE, "harry_walk_mainmenu/harry_walk_", -15, 18f, 1, false);
		m_harryShadowAnim.SetPos(192f, 150f);
        m_harryStairWalkAnim = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.ANIMATIONS_HARRY_MOVE, "harry_walk_mainmenu/harry_walk_", -15, 6f, 1, false);
		
		//Bats
        this.InitBats();
		
		m_logoBright = gtSpriteManager.AddSprite((int)SpriteSheet.ALPHA_1, "ui/Others/game_logo", 80);			
		m_logoBright.SetScale(0.9f);	
		m_logoBright.SetPos(710f, 545f);
		
		m_butPlay = new Button(GameTextManager.GetLocalizedString("play"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1, 766f, 180f, 
                FontName.BUTTON_FONT, m_fontColor);
        m_butExtras = new Button(GameTextManager.GetLocalizedString("extras"), "ui/Buttons/button_textured_rotated", SpriteSheet.ALPHA_1, 776f, 85f, 
                FontName.BUTTON_FONT, m_fontColor);
		
		// Text is rotated 7 degrees to match the rotated button texture.
		m_butPlay.SetTextRotation(7.0f);
		m_butExtras.SetTextRotation(7.0f);
        // Shifts the left-column buttons on some devices: an iPhone 5 reference running on a WXGA
        // device gets -80, any other iPhone 5 or unknown/new iOS reference gets -88, and every
        // other device gets 0. The x positions are therefore 10, 2 or 90.
        float commonXoffset = 0;

        if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
        {
            commonXoffset = -80;
        }
        else if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5  ||
                    DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW  )
        {
            commonXoffset = -88;
        }
		
		m_butMusicMuteStatus = new Button(string.Empty, "ui/Buttons/music", SpriteSheet.ALPHA_1, (90f + commonXoffset), 50f, 
                FontName.BUTTON_FONT, Color.clear);
        m_butSfxMuteStatus = new Button(string.Empty, "ui/Buttons/fx", SpriteSheet.ALPHA_1, (90f + commonXoffset), 150f, 
                FontName.BUTTON_FONT, Color.clear);
		
		// These two buttons keep an on/off state in CurrentToggleState, which Update copies to the
		// player settings.
		m_butMusicMuteStatus.SetToggleButton(true);
		m_butSfxMuteStatus.SetToggleButton(true);
		
		m_butSfxMuteStatus.SetScale(0.72f, 0.72f);
	    m_butMusicMuteStatus.SetScale(0.72f, 0.72f);
		
		m_butStore = new Button(string.Empty, "ui/Buttons/cart_button", SpriteSheet.ALPHA_1, (90f + commonXoffset), 250f, 
                FontName.BUTTON_FONT, Color.clear);
		
		m_butStore.SetScale(0.72f, 0.72f);
		
		// Created hidden; its message is set only when Escape is pressed.
		m_confirmQuit = new MessageDialogBox(120, true);
		m_confirmQuit.Show(false);
		m_showingQuitMenu = false;
        
        // Music starts only if that track is not already playing, so re-entering the menu does not
        // restart it.
        if (!AudioManager.IsPlayingThis(MusicFile.MAIN_MENU_BG))
        {
            AudioManager.PlayMusic(MusicFile.MAIN_MENU_BG, true);
        }
    }
    
    /// <summary>
    /// Two bats stacked 24 units apart in y, with the second side view 50 units further right; for
    /// example, bat 1's side view starts at (500, 554) and its front view at (503, 572). The bounds
    /// drive the state cycle in the Bat*Movement methods. The random bat starts at x -30 and a
    /// random y from 300 to 459, and flies right until x 1000.
    /// </summary>
    void InitBats()
    {
        m_batAnim = new BatAnimation[2];

        for (int idx = 0; idx < m_batAnim.Length; ++idx)
        {
            m_batAnim[idx] = new BatAnimation();
            m_batAnim[idx].state = BatAnimation.State.LEFT;
            float currentYoffset = (idx * 24);
            float currentXoffset = (idx * 50);
            m_batAnim[idx].SideView.SetPos(450 + currentXoffset, 530 + currentYoffset);
            m_batAnim[idx].FrontView.SetPos(503, 548 + currentYoffset);
            m_batAnim[idx].FrontBoundX = 440;
            m_batAnim[idx].FrontInitialPos = new Vector2(503, 548 + currentYoffset);
            m_batAnim[idx].LeftBoundX = -120;
            m_batAnim[idx].LeftInitialPos = new Vector2(438, 556 + currentYoffset);
            m_batAnim[idx].RightBoundX = 500;
            m_batAnim[idx].RightInitialPos = new Vector2(452, 530 + currentYoffset);
        }
        
        m_randomlyFlyBat = new BatAnimation();
        m_randomlyFlyBat.state = BatAnimation.State.RIGHT;
        int randYoff = UnityEngine.Random.Range(300, 460);
        m_randomlyFlyBat.SideView.SetPos(-30, randYoff);
        m_randomlyFlyBat.RightBoundX = 1000;
        m_randomlyFlyBat.FrontView.Stop();
    }
    
    /// <summary>
    /// Called each frame after Play until the walk is complete. When the first animation finishes,
    /// the stair animation takes over. Before the switch, x moves right 32 units/s plus a sine sway
    /// of amplitude 15 units/s and y rises 100 units/s. After it, x only sways with amplitude 5 and
    /// y rises 60 units/s. Both animations share one position so the switch does not jump.
    /// </summary>
    private void HarryWalkAnimation()
    {
    	m_harryWalkAngle += 1f;

        // The check on the stair animation's object being inactive makes the switch run only while
        // the stair animation is not yet active.
        if (m_harryShadowAnim.IsAnimationCompleted() && !m_harryStairWalkAnim.gameObject.active)
        {
			m_harryShadowAnim.Hide(true);
			m_harryStairWalkAnim.PlayAnim();
			m_harryStairWalkAnim.loopCycles = 1;
        }

        Vector3 position = m_harryShadowAnim.transform.position;
		
		if(m_harryWalkAngle >= 360f)
		{
			m_harryWalkAngle = 0f;
		}
		
    	float angleToRad = m_harryWalkAngle * Mathf.Deg2Rad;
        float xOffset = (15f) * Time.deltaTime * Mathf.Sin(angleToRad) + (Time.deltaTime * 32f);
        float yOffset = 120f;
        if (m_harryStairWalkAnim.gameObject.active)
        {
            position.x = position.x + (5f) * Time.deltaTime * Mathf.Sin(angleToRad);
            yOffset = 60;
        }
        else
        {
            position.x += xOffset;
            yOffset = 100;
        }

        position.y = position.y + (Time.deltaTime * yOffset);
        m_harryShadowAnim.transform.position = position;
        m_harryStairWalkAnim.transform.position = position;
        
        // Finishes the walk once y passes 210; from the start at y 150 that takes about 0.6 s at
        // 100 units/s.
        if (position.y > 210)
        {
            m_walkCompleted = true;
            m_harryStairWalkAnim.PauseAnim(true);
			m_harryShadowAnim.PauseAnim(true);            
        }
    }
    
    /// <summary>
    /// Adds the frame time until it reaches the limit, then quits the application. Update passes
    /// 0.2, so quitting follows about 0.2 s after the player confirms.
    /// </summary>
    void UserTimer(float timer)
    {
        if ( this.m_tempTimer < timer)
        {
            this.m_tempTimer += Time.deltaTime;
        }
        else
        {
            Application.Quit();
        }
    }
	
	/// <summary>
	/// Order matters: the transition advances first, the ambient animations play only while this is
	/// the current screen, and the quit dialog blocks everything below it. The zoom then
	/// progresses, and input is read only when no transition is running.
	/// </summary>
	public override void Update(ScreenManager scrMgr)
	{
        UpdateTransition(scrMgr);
		
		if(scrMgr.currentScreen.ScreenId == SubScreenID.MainMenu)
		{
			PlayAnimations();
		}

        if ( this.m_quit )
        {
            UserTimer(0.2f);
        }
		
		// While the dialog is open, Update returns early so no zoom step or button runs; the
		// answer is read only on a frame when the dialog's Update returns true.
		if(m_showingQuitMenu)
		{
			if((m_confirmQuit != null)
				&& (m_confirmQuit.CurrentButton == MessageDialogBox.DisplayBtn.YESORNO)
				&& (m_confirmQuit.Update()))
			{
				if(m_confirmQuit.FindYesOrNo == true)
				{
                    this.m_quit = true;
				}
				else
				{
					m_showingQuitMenu = false;
					m_confirmQuit.Show(false);
				}
			}
			
			return;
		}
		
		// With f = elapsed / 1 s, the ortho size shrinks as 320 - 70f and x moves as 480 + 105f,
		// while y and z stay the same. At 0.5 s that gives size 285 and x 532.5, and at the end
		// size 250 and x 585.
		if(m_zoomCameraIn)
		{
			m_zoomCameraTimeElapsed += Time.deltaTime;
			
			if(m_zoomCameraTimeElapsed <= MainMenu.TOTAL_ZOOM_TIME)
			{
				float fZoomInFract = m_zoomCameraTimeElapsed / MainMenu.TOTAL_ZOOM_TIME;
	
				Vector3 cameraPosition = Camera.mainCamera.transform.position;
				GameObject camera = GameObject.Find("Main Camera");
        		Camera gCamera = (Camera)camera.GetComponent("Camera");
				
				gCamera.orthographicSize = 320f - 70f * fZoomInFract;
        		gCamera.transform.position = new Vector3(480f + 105f * fZoomInFract, cameraPosition.y, cameraPosition.z);			
				
				//Check to start fade in for next screen
				if(!m_startFadeIn && ((m_zoomCameraTimeElapsed * 3f) >= MainMenu.TOTAL_ZOOM_TIME))
				{
					m_startFadeIn = true;
					NextSubScreen(m_screenToLoad, true);
				}
			}
			else
			{
				//Reset all flags
				m_zoomCameraTimeElapsed = 0f;
				m_zoomCameraIn = false;
				
				//Reset all sprites
				m_lightningOverlay.hidden = true;
				for(int i=0;i<m_otherLightningOverlays.Length;i++)
				{
					m_otherLightningOverlays[i].hidden=true;
				}
				
				//lights
				m_topLight.hidden = true;
        		m_downLeftLight.hidden = true;
        		for(int i = 0; i < m_downRightLights.Length; i++)
        		{
            		m_downRightLights[i].hidden = true;
        		}
			}
		}
		
		//Check for transition state
        if ( currentTransition != TransitionState.TransNone )
		{
			return;
		}

        //Listen for back button
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			m_showingQuitMenu = true;
			
			m_confirmQuit.SetMessage("Attention!", GameTextManager.GetLocalizedString("quit_confirm"), MessageDialogBox.DisplayBtn.YESORNO);
			m_confirmQuit.Show(true);
			
			return;
		}
		
		if(GamePlayerInfo.ShowMoreGames)
		{
			// The flag is consumed before the call so the request fires only once.
			GamePlayerInfo.ShowMoreGames = false;
			MarketingManager.ShowMoreGames(true,LevelOrientation.HORIZONTAL);
			return;
		}
		
		// After Play, every frame either advances the walk or, once it is complete, requests the
		// zoom toward ModeSelection; the zoom block above then runs it in the following frames.
		if(m_playClicked)
		{
            if (this.m_walkCompleted)
            {
                m_harryShadowAnim.Stop();
                m_harryStairWalkAnim.PauseAnim(true);
                if (!m_zoomCameraIn)
                {
                    m_zoomCameraIn = true;
                }
                m_screenToLoad = SubScreenID.ModeSelection;
            }
            else
			{
				HarryWalkAnimation();
			}
			
			return;
		}
		
		// While idle, the walking shadow is put back at its start and played every frame, so it is
		// in place when Play is pressed.
		m_harryShadowAnim.SetPos(192f, 150f);
		m_harryShadowAnim.PlayAnim();
		m_harryShadowAnim.gameObject.active = true;
		
		// Check if a button on the screen has been clicked		
		if (m_butPlay.Update()) 
		{	
			m_playClicked = true;
			m_harryShadowAnim.PlayAnim();
			// The shadow walk gets 0 loop cycles and the stair walk 2; the sway angle restarts at
			// 0.
			m_harryShadowAnim.loopCycles = 0;
			m_harryStairWalkAnim.loopCycles = 2;
			
			this.m_harryWalkAngle = 0;
			return;
		}
		else if(m_butExtras.Update())
		{
			if(!m_zoomCameraIn)
			{
				m_zoomCameraIn = true;
			}
			
			m_screenToLoad = SubScreenID.Extras;
		}
		else if(m_butMusicMuteStatus.Update())
		{
			// Flips the button, saves the new state, then applies it to the audio.
			m_butMusicMuteStatus.ToggleButtonState();
			
			GamePlayerInfo.MusicMuteStatus = m_butMusicMuteStatus.CurrentToggleState;
			
    		AudioManager.MuteMusic(GamePlayerInfo.MusicMuteStatus);
		}	
		else if(m_butSfxMuteStatus.Update())
		{
			m_butSfxMuteStatus.ToggleButtonState();
			
			GamePlayerInfo.SfxMuteStatus = m_butSfxMuteStatus.CurrentToggleState;
			
    		AudioManager.MuteSfx(GamePlayerInfo.SfxMuteStatus);
		}
		
		if(m_butStore.Update())
		{
			if(!m_zoomCameraIn)
			{
				m_zoomCameraIn = true;
			}
			
			m_screenToLoad = SubScreenID.Store;
		}
	}
	
    /// <summary>
    /// Waits waitTime seconds and quits; it only runs if started as a coroutine.
    /// </summary>
    private IEnumerator QuitApplication(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Application.Quit();
    }
    
	/// <summary>
	/// Foreground fog moves left 80 units/s and background fog 30. When a piece's position before
	/// this frame's step is below x -160, it jumps right by five spacings plus a random amount:
	/// with the default 260 spacing that is 1300 plus 0–199 for foreground fog or 0–119 for
	/// background fog. It also gets a random rotation from 0 to 360 degrees. The jump starts from
	/// the old position, so that frame's leftward step is dropped.
	/// </summary>
	private void FogAnimation()	
	{
		float offset = Time.deltaTime * 80f;
		for(int idx=0; idx < m_fog_foreground.Length; ++idx)
		{
			Vector3 position = m_fog_foreground[idx].transform.position;
			m_fog_foreground[idx].transform.position = position + ( (Vector3.left) * offset );
			if(position.x < -160)
			{
				int randRangeX = UnityEngine.Random.Range(0, 200);
				m_fog_foreground[idx].transform.position = position + ( Vector3.right * ( (300f + m_offset) * 5f + randRangeX));
				m_fog_foreground[idx].transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 361));
			}
		}		
		
		offset = Time.deltaTime * 30f;
		for(int i=0;i<m_fog_background.Length;i++)
		{
			Vector3 position = m_fog_background[i].transform.position;
			m_fog_background[i].transform.position = position + ( (Vector3.left) * offset );
			if(position.x < -160)
			{
				int randRangeX = UnityEngine.Random.Range(0, 120);
				m_fog_background[i].transform.position = position + ( Vector3.right * ( (300f + m_offset) * 5f + randRangeX));
				m_fog_background[i].transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 361));
			}
		}
	}
    
    /// <summary>
    /// Picks a random pool index from 0 to 5. Only a hidden entry, meaning one used by neither
    /// shadow, replaces the current sprite; otherwise the shadow keeps its sprite for another pass.
    /// </summary>
    private void ChangeMonster(AnimatingSpritebyAngle monster)
    {
        int newRandIdx = UnityEngine.Random.Range(0, 6);
        if (this.m_shadowMonster[newRandIdx].hidden)
        {
            monster.Sprite.hidden = true;
            monster.Sprite = this.m_shadowMonster[newRandIdx];
			monster.Sprite.hidden = false;
        }
    }
    
    /// <summary>
    /// Walks a shadow back and forth between the bounds at speedConst units/s. Moving left, the
    /// step is (-1, yMoveFactor) times the offset; moving right, the sign flips. Below leftBound
    /// the sprite turns right and is mirrored by a 180° y rotation; above rightBound it turns left,
    /// may swap sprite and has its rotation reset. A bob then adds 12 × fixedDeltaTime ×
    /// sin(Angle), with Angle growing 6° per frame; with fixedDeltaTime 0.02 at 90° the bob adds
    /// 0.24.
    /// </summary>
    private void MonsterAnimationMovement(AnimatingSpritebyAngle monster, 
															float leftBound, float rightBound, float speedConst, float yMoveFactor, ref bool isLeftDir)
	{
		float offset = 0f;
        Vector3 position = monster.Sprite.transform.position;
        if (position.x < leftBound)
        {
            isLeftDir = false;
            monster.Sprite.gameObject.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
        else if (position.x > rightBound)
        {
            isLeftDir = true;
            this.ChangeMonster(monster);
            // The new sprite takes the old one's position so the shadow carries on from the same
            // spot.
            monster.Sprite.SetPos(position);
            monster.Sprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

		if(isLeftDir == true)
		{
			offset = Time.deltaTime * speedConst;
		}
		else
		{
			offset = - Time.deltaTime * speedConst;
		}

        position += ((new Vector3(-1, yMoveFactor, 0))) * offset;
        monster.Sprite.transform.position = position;

        monster.Angle += 6.0f;
        Vector2 movementOffset = monster.MovementOffset;
        if (monster.Angle >= 360f)
        {
			movementOffset.y = 0f;
            monster.Angle = 0;
        }
        float angleToRad = monster.Angle * Mathf.Deg2Rad;
        movementOffset.y = (12) * Time.fixedDeltaTime * Mathf.Sin(angleToRad);
        if (null != monster.Sprite) 
		{
            position = new Vector3 (position.x + movementOffset.x, 
				position.y + movementOffset.y,
				position.z);
            monster.Sprite.transform.position = position;
        }
    }
    
    /// <summary>
    /// When the timer runs out, every overlay is shown and the timer reloads with 0.2 to 1.6 s.
    /// From the next frame on the overlays are hidden as soon as the timer is below 1. So a reload
    /// of 1.5 gives a flash of about 0.5 s, while a reload under 1 lasts only one frame. The
    /// overlays then stay dark until the timer reaches 0.
    /// </summary>
    void LightningEffect()
	{
		if(m_lightningOverlay.hidden == false && m_lightningTimer < 1)
		{
			for(int i=0;i<m_otherLightningOverlays.Length;i++)
			{
				m_otherLightningOverlays[i].hidden=true;
			}
			
			m_lightningOverlay.hidden = true;
		}

		m_lightningTimer -= Time.deltaTime;
        if (this.m_lightningTimer <= 0f)
        {
			
            this.m_lightningTimer = UnityEngine.Random.Range(0.2f, 1.6f);
			
			
			m_lightningOverlay.hidden = false;
			for(int i=0;i<m_otherLightningOverlays.Length;i++)
			{
				m_otherLightningOverlays[i].hidden=false;
			}
        }
    }
    
    void LightsBlinkAnimation()
    {
        // The two single lights blink on their own timers, while the four right lights share one
        // timer.
        BlinkEffect(m_topLight, ref m_toplightTimer, true);
        BlinkEffect(m_downLeftLight, ref m_leftlightTimer, true);
        BlinkEffect(m_downRightLights, ref m_rightlightTimer);
    }
    
    /// <summary>
    /// With isLight true the threshold is 1.4 and reloads range from 0.2 to 5.0. The sprite lights
    /// when the timer reaches 0 and goes dark once the timer falls below the threshold. A reload of
    /// 3.0, for example, stays lit 1.6 s and then dark 1.4 s. With isLight false the threshold is 0
    /// and reloads range from 0.2 to 3.6.
    /// </summary>
    private void BlinkEffect(gtSprite blinkingSprite, ref float timer, bool isLight)
    {
        float checkTimerMax = 0f;
        if (isLight)
        {
            checkTimerMax = 1.400f;
        }

        if (blinkingSprite.hidden == false && timer < checkTimerMax)
        {
            blinkingSprite.hidden = true;
        }
        
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            timer = UnityEngine.Random.Range(0.2f, 3.6f + checkTimerMax);
            blinkingSprite.hidden = false;
        }
    }
    
    /// <summary>
    /// Acts on the four right lights. While the timer is below 1.4 all four are lit; when it
    /// reaches 0 it reloads with 2.6 and one random light goes dark for 1.2 s. The timer starts at
    /// 0, so on the first frame all four light and one goes dark at once.
    /// </summary>
    private void BlinkEffect(gtSprite[] blinkingSprite, ref float timer)
    {
        if (timer < 1.4f)
        {
            for(int i = 0; i < m_downRightLights.Length; i++)
            {
                m_downRightLights[i].hidden = false;
            }
        }
        
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            timer = 2.6f;
            int chooseRandBlink = UnityEngine.Random.Range(0,4);
            for(int i = 0; i < m_downRightLights.Length; i++)
            {
                if(chooseRandBlink == i)
                {
                    m_downRightLights[i].hidden = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Speed grows cumulatively: bat 0 flies at 200 units/s, bat 1 at 220, and the random bat uses
    /// the final 220. Each bat's state decides whether its side or front view is shown.
    /// </summary>
    private void BatAnim()
    {
        float speedOffset = 200f;
        for (int i = 0; i < this.m_batAnim.Length; ++i)
        {
            speedOffset += (i * 20);
            if (this.m_batAnim[i].state == BatAnimation.State.LEFT)
            {
                this.m_batAnim[i].SideView.Hide(false);
                this.m_batAnim[i].FrontView.Hide(true);
                this.BatLeftMovement(this.m_batAnim[i], speedOffset);
            }
            else if (this.m_batAnim[i].state == BatAnimation.State.RIGHT)
            {
                this.m_batAnim[i].SideView.Hide(false);
                this.m_batAnim[i].FrontView.Hide(true);
                this.BatRightMovement(this.m_batAnim[i], speedOffset);
            }
            else if (this.m_batAnim[i].state == BatAnimation.State.FRONT)
            {
                this.m_batAnim[i].SideView.Hide(true);
                this.m_batAnim[i].FrontView.Hide(false);
                this.BatFrontMovement(this.m_batAnim[i], speedOffset);
            }
        }
        
        this.BatRandomMovement(this.m_randomlyFlyBat, speedOffset);
    }
    
    private void BatRandomMovement(BatAnimation batAnimation, float speedConst)
    {
        gtAnimatedSprite animView = batAnimation.SideView;
        float offset = Time.deltaTime * speedConst;
        Vector3 position = animView.transform.position;
        float rightBound = batAnimation.RightBoundX;

        // Once past x 500, the bat's z moves from 1.1 or less to 1.9; the wrap below resets z to
        // 0.
        if (position.x > 500f && position.z <= 1.1f)
        {
            position.z = 1.9f;
        }

        if (position.x > rightBound) 
        {
            position.x = -90;
            position.y = UnityEngine.Random.Range(300, 460);
            position.z = 0;
        }

        // Zigzag: (int)x / 40 % 4 splits x into 40-unit bands, and bands 0 and 3 climb 0.2 per
        // unit of x while bands 1 and 2 descend. So x 130 climbs and x 90 descends. C# truncates
        // negative values toward zero, so x -30 gives 0 and climbs, while x -50 gives -1 and
        // descends.
        int index = (((int)position.x) / 40) % 4;
        float yOffsetFactor = -0.2f;
        if (index == 0 || index == 3)
        {
            yOffsetFactor = 0.2f;
        }
        position += ((new Vector3(1, yOffsetFactor, 0))) * offset;
        animView.transform.position = position;
    }

    /// <summary>
    /// Front view flies left with the same zigzag. Past FrontBoundX it switches to LEFT and its
    /// front view is put back at FrontInitialPos. The side view resumes from LeftInitialPos, where
    /// BatRightMovement left it, and the next BatAnim call shows it.
    /// </summary>
    private void BatFrontMovement(BatAnimation batAnimation, float speedConst)
    {
        gtAnimatedSprite animView = batAnimation.FrontView;
        float offset = Time.deltaTime * speedConst;
        Vector3 position = animView.transform.position;
        float leftBound = batAnimation.FrontBoundX;

        if (position.x < leftBound) 
        {
            batAnimation.state = BatAnimation.State.LEFT;
            batAnimation.Hide(true);
            position = batAnimation.FrontInitialPos;
        }

        int index = (((int)position.x) / 40) % 4;
        float yOffsetFactor = -0.2f;
        if (index == 0 || index == 3)
        {
            yOffsetFactor = 0.2f;
        }
        position += ((new Vector3(-1, yOffsetFactor, 0))) * offset;
        animView.transform.position = position;
    }

    /// <summary>
    /// Side view flies right; past RightBoundX the state becomes FRONT and the side view is parked
    /// at LeftInitialPos for the later LEFT phase.
    /// </summary>
    private void BatRightMovement(BatAnimation batAnimation, float speedConst)
    {
        gtAnimatedSprite animView = batAnimation.SideView;
        float offset = Time.deltaTime * speedConst;
        Vector3 position = animView.transform.position;
        float rightBound = batAnimation.RightBoundX;

        if (position.x > rightBound) 
        {
            batAnimation.state = BatAnimation.State.FRONT;
            batAnimation.Hide(true);
            position = batAnimation.LeftInitialPos;
        }

        int index = (((int)position.x) / 40) % 4;
        float yOffsetFactor = -0.2f;
        if (index == 0 || index == 3)
        {
            yOffsetFactor = 0.2f;
        }
        position += ((new Vector3(1, yOffsetFactor, 0))) * offset;
        animView.transform.position = position;
    }

    /// <summary>
    /// Side view flies left with the zigzag inverted; past LeftBoundX the state becomes RIGHT and
    /// it restarts from RightInitialPos.
    /// </summary>
    private void BatLeftMovement(BatAnimation batAnimation, float speedConst)
    {
        gtAnimatedSprite animView = batAnimation.SideView;
        float offset = Time.deltaTime * speedConst;
        Vector3 position = animView.transform.position;
        float leftBound = batAnimation.LeftBoundX;

        if (position.x < leftBound) 
        {
            batAnimation.state = BatAnimation.State.RIGHT;
            batAnimation.Hide(true);
            position = batAnimation.RightInitialPos;
        }

        int index = (((int)position.x) / 40) % 4;
        float yOffsetFactor = 0.2f;
        if (index == 0 || index == 3)
        {
            yOffsetFactor = -0.2f;
        }
        position += ((new Vector3(-1, yOffsetFactor, 0))) * offset;
        animView.transform.position = position;
    }
    
    /// <summary>
    /// The bottom shadow roams x 250–450 and drifts down while moving left; the top shadow roams x
    /// 62–250 and drifts slightly up. Both move at 34 units/s.
    /// </summary>
    void PlayAnimations()
    {
        FogAnimation();
        MonsterAnimationMovement(m_bottomMonsterShadow, 250f, 450f, 34f, -0.2f, ref m_bottomShadowDirLeft);
        MonsterAnimationMovement(m_topMonsterShadow, 62f, 250f, 34f, 0.04f, ref m_topShadowDirLeft);
        
        LightningEffect();
        LightsBlinkAnimation();
        
        BatAnim();
    }
}
