/*
 * Runs a looping scrolling credits screen: Init builds the background, back button, text blocks
 * and sprites, Appear shows them and resets the scroll, and Update moves one shared vertical
 * offset that is applied to every text and image. Each cycle holds the game name for a few
 * seconds, scrolls up to an end offset, wraps to a negative offset below the start, and once it
 * climbs back to zero begins the hold again. The scroll phase lives in m_offsetY, m_shownGameName,
 * m_restartedAgainFromBottom and m_delayTimeElapsed. Disappear hides everything, and the back
 * button or Escape goes to the Extras sub-screen.
 */
using UnityEngine;
using System;

public class Credits : BaseScreen
{
	// ***** CONSTANTS *****
	private const float DELAY_TIME 					= 3.0f;
	private const float CREDITS_END_OFFSET			= 3300.0f; // 3200 + some buffer offset so that the last character is visible completely and not in middle
	/// <summary>
	/// Units per second; at 120, a full scroll from 0 to CREDITS_END_OFFSET takes 3300 / 120 = 27.5
	/// seconds.
	/// </summary>
	private const float SPEED_TO_MOVE				= 120.0f;
	private const string CREDITS_GAME_NAME 			= "SPOOKY TREATS";
	private const string CREDITS_COPYRIGHT 			= "©" + "2012" + "\n" + "QUALENEX DIGITAL ENTERTAINMENT PVT. LTD." + "\n" + "ALL RIGHTS RESERVED.";
	/// <summary>
	/// The blank lines here are padding so that each heading lines up with the first name of its
	/// group in CREDITS_INFORMATION, which is drawn from the same start position with the same
	/// font.
	/// </summary>
	private const string CREDITS_HEADINGS 			= "ART" + "\n\n" + "\n\n\n" + "DESIGN" + "\n\n" + "\n\n" + "PROGRAMMING" + "\n\n" + "\n\n" + "\n\n" + "\n\n" + "TESTING" + "\n\n" + "\n" + "PRODUCER" + "\n\n" + "\n" + "BACKGROUND MUSIC" + "\n\n" + "\n\n" + "\n" + "SPECIAL THANKS";
	private const string CREDITS_INFORMATION 		= "\n" + "DANA REEVES" + "\n" + "OWEN PARKER" + "\n" + "LENA HOLT" + "\n\n" + "\n" + "MARCUS WEBB" + "\n" + "TARA QUINN" + "\n\n" + "\n" + "ERIC LANE" + "\n" + "NINA FOSTER" + "\n" + "PAUL DIXON" + "\n" + "IVY CARTER" + "\n" + "SAM BROOKS" + "\n" + "ZOE ELLIS" + "\n\n" + "\n" + "VICTOR HALE" + "\n\n" + "\n" + "GRACE MILLER" + "\n\n" + "\n" + "PROFESSOR AND THE PLANT" + "\n" + "AMAZING PLAN" + "\n" + "BY KEVIN MACLEOD INCOMPETECH.COM" + "\n\n" + "\n" + "HENRY COLE" + "\n" + "RUTH DAWSON";
	private const string THANKS_INFORMATION 		= "THANKS FOR PLAYING!  "; //the spaces in the end are added intensionally after testing the text on iPhone 4
	
	// ***** MEMBERS *****
	private gtSprite		m_bg;
	private Button 			m_butBack;
	
	// Credits animated text
	private Text 			m_creditGameName;
	private Text 			m_creditCopyright;
	private Text			m_creditHeadings;
	private Text 			m_creditInfo;
	private Text 			m_thanksInfo;
	private Text			m_versionText;

	// Credits animated images that follow animated text
	private gtSprite 		m_harry;
	private gtSprite[] 		m_monsters;
	
	/// <summary>
	/// Base positions before scrolling, indexed by the MonsterType value; the current offset is
	/// added to y every frame and never stored back.
	/// </summary>
	private Vector2[] 		m_monsterPositions;
	/// <summary>
	/// Large negative y values keep these below the other items, so they reach the screen only late
	/// in the scroll as m_offsetY grows.
	/// </summary>
	private Vector2 		m_harryPosition 				= new Vector2(480,-2100);
	private Vector2 		m_thanksPosition 				= new Vector2(480,-2350);

	// State variables
	private bool			m_shownGameName;
	/// <summary>
	/// Set when the offset has wrapped past the end; while true, reaching offset 0 ends the scroll
	/// and restarts the game name hold.
	/// </summary>
	private bool 			m_restartedAgainFromBottom;
	
	private	float			m_delayTimeElapsed;
	private float 			m_offsetY;
	
	public override void Init(ScreenManager scrMgr)
	{	
		// Background screen
		m_bg = gtSpriteManager.AddSprite ( SpriteSheet.ALPHA_1, "splash_bg_overlay", -20 );
		m_bg.SetScale(1280/m_bg.width, 1280/m_bg.height);
		m_bg.SetPos(480, 320);
		m_bg.SetAlpha(0.3f);
			
		// Back button
		m_butBack = new Button("", "ui/Buttons/ui_back", SpriteSheet.ALPHA_1, 850, 50,FontName.BUTTON_FONT, Color.white);
		// Shifts the back button right on some device setups; the two narrow IPHONE_5 cases must
		// come before the general IPHONE_5 case or they would never be reached, and other devices
		// keep x = 850.
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
		{
			m_butBack.SetPosition(950,50);
		}
		else if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
		{
			m_butBack.SetPosition(960,50);
		}
		else if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
		{
			m_butBack.SetPosition(980,50);
		}
		m_butBack.SetScale(0.72f,0.72f);
		m_butBack.SetClickSound(SfxFile.BUTTON_STONE_CLICK_SMALL);
		
		// Animating Text
		m_creditGameName 		= new Text(CREDITS_GAME_NAME,		FontName.DIALOG_FONT,	480,380,-19, Color.green);
		m_creditCopyright		= new Text(CREDITS_COPYRIGHT,		FontName.HELP_FONT,		480,280,-19, Color.white);
		m_creditHeadings		= new Text(CREDITS_HEADINGS, 		FontName.HUD_FONT, 		480,-30f,	-19, Color.yellow);
		m_creditInfo			= new Text(CREDITS_INFORMATION,		FontName.HUD_FONT, 		480,-30f, 	-19, Color.white);
		m_thanksInfo			= new Text(THANKS_INFORMATION, 		FontName.HUD_FONT, m_thanksPosition.x, m_thanksPosition.y, 	-19, Color.yellow);
		
		// Animating Images
		m_harry = gtSpriteManager.AddSprite ( SpriteSheet.ALPHA_1, "harry_win", 30);
		m_harry.SetPos(m_harryPosition);
		m_harry.SetScale(0.75f);
		
		// Initialize Monster Positions
		m_monsterPositions = new Vector2[10];
		m_monsters = new gtSprite[10];
		MonsterType monsterType = MonsterType.NONE;
		string sprFile = string.Empty;
		for (int i = 0; i < 10; i++) 
		{
			monsterType = (MonsterType)i;
			sprFile = GetMonsterSpriteFile(monsterType);
			
			// Add position of monster
			m_monsterPositions[i] = GetMonsterPosition(monsterType);
			
			// Add the sprite if it exists otherwise skip this monster
			if (string.Empty != sprFile) 
			{
				m_monsters[i] = gtSpriteManager.AddSprite ( SpriteSheet.INTRO, sprFile, 30);
				if (null != m_monsters[i])
				{
					m_monsters[i].SetPos(m_monsterPositions[i]);
					if (monsterType == MonsterType.WITCH)
					{
						// A negative x scale mirrors the witch horizontally.
						m_monsters[i].SetScale(-0.9f, 0.9f);
					}
				}
			}
		}
		
		// Version text
		m_versionText			= new Text("v1.1",					FontName.HELP_FONT,		100,20,90, Color.gray);
		// Same device branches as the back button, moving the version text along x on those
		// setups.
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
		{
			m_versionText.SetPosition(-10,20);
		}
		else if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
		{
			m_versionText.SetPosition(-50,20);
		}
		else if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 || DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW)
		{
			m_versionText.SetPosition(-25,20);
		}
		m_versionText.TextGameObject.transform.localScale=new Vector3(0.7f,0.7f,1f);
		
		// Initialize the state variables for animating credits
		ResetCreditsInfo();		
	}
	
	public override void Appear()
	{	
		//Show screen
		m_bg.hidden = false;
		//	Show Back button
		m_butBack.SetHidden(false);
		m_creditGameName.Show(true);
		m_creditCopyright.Show(true);
		m_creditHeadings.Show(true);
		m_creditInfo.Show(true);
		m_thanksInfo.Show(true);
		
		m_harry.hidden = false;
		for (int i = 0; i < 10; i++) {
			if(null != m_monsters[i])
			{
				m_monsters[i].hidden = false;
			}
		}
		
		m_versionText.Show(true);
		
		// Initialize the state variables for animating credits
		ResetCreditsInfo();
		
		// Init positions
		InitPositions();
	}
	
	public override void Disappear()
	{
		//Hide screen
		m_bg.hidden = true;
		//	Hide Back button
		m_butBack.SetHidden(true);
		m_creditGameName.Show(false);
		m_creditCopyright.Show(false);
		m_creditHeadings.Show(false);
		m_creditInfo.Show(false);
		m_thanksInfo.Show(false);
		
		m_harry.hidden = true;
		for (int i = 0; i < 10; i++) {
			if(null != m_monsters[i])
			{
				m_monsters[i].hidden = true;
			}
		}
		
		m_versionText.Show(false);
	}
	
	/// <summary>
	/// Only resets the state; nothing moves until InitPositions or Update applies m_offsetY.
	/// </summary>
	private void ResetCreditsInfo()
	{
		m_delayTimeElapsed 				= 0;
		m_offsetY 						= 0;
		m_shownGameName 				= false;
		m_restartedAgainFromBottom 		= false;
	}
	
	/// <summary>
	/// Restores every item to its base position and then applies the current offset.
	/// </summary>
	private void InitPositions()
	{
		m_creditGameName.SetPosition(480,380);
		m_creditCopyright.SetPosition(480,280);
		m_creditHeadings.SetPosition(480,-30f);
		m_creditInfo.SetPosition(480,-30f);
		m_thanksInfo.SetPosition(m_thanksPosition.x, m_thanksPosition.y);
		
		m_harry.SetPos(m_harryPosition);
		for (int i = 0; i < 10; i++) {
			if(null != m_monsters[i])
			{
				m_monsters[i].SetPos(m_monsterPositions[i]);
			}
		}
		
		UpdateTextAndImageOffsets();
	}
	
	public override void Update(ScreenManager scrMgr)
	{
		UpdateTransition(scrMgr);
		
		// During a screen transition there is no scrolling and no back input.
		if 	(currentTransition != TransitionState.TransNone)
			return;
			
		// First create delay - Show only game name on the whole screen and nothing else
		if(!m_shownGameName)
		{
			m_delayTimeElapsed += Time.deltaTime;		
			if(m_delayTimeElapsed >= DELAY_TIME)
			{
				m_delayTimeElapsed = 0;
				m_shownGameName = true;
			}
		}
		else 
		{
			// Move Y Offset 
			float moveBy = Time.deltaTime * SPEED_TO_MOVE;
			// Scroll phase: if the next step would pass the end, the offset jumps to -410 instead.
			// Example: offset 3299 plus a step of 2 gives 3301, over 3300, so it becomes -410 and
			// the game name re-enters from below.
			if(m_offsetY + moveBy <= CREDITS_END_OFFSET)
			{
				m_offsetY += moveBy;
			}
			else
			{
				m_offsetY = -410.0f;
				m_restartedAgainFromBottom = true;
			}
			
			
			// After a wrap, the climb from -410 to 0 takes about 3.4 seconds at 120 per second;
			// the overshoot is clamped to 0 so the game name stops at its base position before the
			// hold restarts.
			if(m_shownGameName && m_restartedAgainFromBottom)
			{
				if(m_offsetY >= 0)
				{
					m_offsetY = 0.0f;
					m_shownGameName = false;
					m_restartedAgainFromBottom = false;
				}
			}
			
			// update the offset for all text and images
			UpdateTextAndImageOffsets();
		}
		
		// Checked every frame after the transition, in either phase.
		if(m_butBack.Update() || Input.GetKeyUp(KeyCode.Escape))
		{
			NextSubScreen(SubScreenID.Extras, true);
		}
	}
	
	/// <summary>
	/// Texts get the offset through SetTextOffset, while sprites are placed from their stored base
	/// position plus the offset, so neither drifts over repeated frames.
	/// </summary>
	private void UpdateTextAndImageOffsets()
	{
		// Add Text Offsets
		m_creditGameName.SetTextOffset(0, m_offsetY);
		m_creditCopyright.SetTextOffset(0, m_offsetY);
		m_creditHeadings.SetTextOffset(0, m_offsetY);
		m_creditInfo.SetTextOffset(0, m_offsetY);
		m_thanksInfo.SetTextOffset(0, m_offsetY);
		
		// Add Image Offsets
		m_harry.SetPos(m_harryPosition.x, m_harryPosition.y + m_offsetY);
		for (int i = 0; i < 10; i++) {
			if(null != m_monsters[i])
			{
				m_monsters[i].SetPos(m_monsterPositions[i].x, m_monsterPositions[i].y + m_offsetY);
			}
		}
	}
	
	/// <summary>
	/// Types without a case get an empty string, which Init treats as having no sprite.
	/// </summary>
	private string GetMonsterSpriteFile(MonsterType type)
	{
		string sprFile = string.Empty;
		switch(type)
		{
		case MonsterType.FRANKENSTEIN:
			sprFile = "intro_frankenstein";
			break;
		case MonsterType.GHOST:
			sprFile = "intro_ghost";
			break;
		case MonsterType.GRIM_REAPER:
			sprFile = "intro_grimreaper";
			break;
		case MonsterType.MUMMY:
			sprFile = "intro_mummy";
			break;
		case MonsterType.SCARECROW:
			sprFile = "intro_scarecrow";
			break;
		case MonsterType.VAMPIRE:
			sprFile = "intro_vampire";
			break;
		case MonsterType.WEREWOLF:
			sprFile = "intro_werewolf";
			break;
		case MonsterType.WITCH:
			sprFile = "intro_witch";
			break;
		case MonsterType.ZOMBIE:
			sprFile = "intro_zombie";
			break;
		}
		
		return sprFile;
	}
	
	/// <summary>
	/// Returns the pre-scroll base position; types without a case get Vector2.zero, and GRIM_REAPER
	/// sits further left on iPad reference devices.
	/// </summary>
	private Vector2 GetMonsterPosition(MonsterType type) 
	{
		Vector2 pos = Vector2.zero;
		switch(type)
		{
		case MonsterType.FRANKENSTEIN:
			pos.x = 222.0f;
			pos.y = -108.0f;
			break;
		case MonsterType.GHOST:
			pos.x = 768.0f;
			pos.y = -290.0f;
			break;
		case MonsterType.GRIM_REAPER:
			if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD)
			{
				pos.x = 786.0f;
				pos.y = -640.0f;
			}
			else
			{
				pos.x = 820.0f;
				pos.y = -640.0f;
			}
			break;
		case MonsterType.JACK_O_LANTERN:
			pos.x = 480.0f;
			pos.y = 75.0f;
			break;
		case MonsterType.MUMMY:
			pos.x = 105.0f;
			pos.y = -785.0f;
			break;
		case MonsterType.SCARECROW:
			pos.x = 860.0f;
			pos.y = -1136.0f;
			break;
		case MonsterType.VAMPIRE:
			pos.x = 480.0f;
			pos.y = -1562.0f;
			break;
		case MonsterType.WEREWOLF:
			pos.x = 160.0f;
			pos.y = -1080.0f;
			break;
		case MonsterType.WITCH:
			pos.x = 450.0f;
			pos.y = 510.0f;
			break;
		case MonsterType.ZOMBIE:
			pos.x = 200.0f;
			pos.y = -453.0f;
			break;
		}
		
		return pos;
	}
}
