using UnityEngine;

public partial class Game : MonoBehaviour
{
	private void LoadResources()
	{
		//blank sprites (fill in for missing orientation image)
		m_fillerBgHorizontal = gtSpriteManager.AddSprite( (int)SpriteSheet.BACKGROUND_ASSETS, "filler_bg_h", -20 );
		m_fillerBgVertical = gtSpriteManager.AddSprite( (int)SpriteSheet.BACKGROUND_ASSETS, "filler_bg_v", -20 );

		m_fillerBgHorizontal.hidden = true;
		m_fillerBgVertical.hidden = true;

		/// sub-menu background (gui level)
		m_blackBarLeft = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "sub_menu_bg", -200 + 320 );
		m_blackBarLeft.hidden = false;
		m_blackBarRight = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "sub_menu_bg", -200 + 320 );
		m_blackBarRight.hidden = false;

		m_fillerRoofHorizontal = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "filler_roof_h", 72 );
		m_fillerRoofVertical = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "filler_roof_v", 72 );

		m_fillerRoofHorizontal.hidden = true;
		m_fillerRoofVertical.hidden = true;


		//Floor overlays
		m_floorOverlays = new gtSprite[3];
		m_floorOverlays[0] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		m_floorOverlays[1] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		m_floorOverlays[2] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		
		m_floorOverlays[0].SetColor( Color.black );
		m_floorOverlays[1].SetColor( Color.black );
		m_floorOverlays[2].SetColor( Color.black );

		// The overlays are hidden straight after creation, so none show until requested.
		HideAllFloorOverlays();

		//ui
		m_spriteHudBg = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "hud_bg", 100 - 24);
		// Stretches the HUD background to the screen width. For example, a 480-wide sprite with
		// SCREEN_SCALE_X at 960 gives an x scale of 2.0, while the height stays at 1.0.
		m_spriteHudBg.SetScale( (float)SCREEN_SCALE_X / (float)m_spriteHudBg.width, 1.0f );

		m_spriteHudCandyIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/candy", 100 - 22);
		m_spriteHudTimeIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/clock", 100 - 22);

		m_spriteHudTimeFreezeIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/clock_frozen", 100 - 22);

		m_bestTrophyIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/trophy", 100 - 22);
		m_bestTrophyIcon.SetScale(0.86f);

		//text
		float scaleToConvert255 = 1.0f / 255.0f;
		Color textColour = new Color( 98 * scaleToConvert255, 188 * scaleToConvert255, 230 * scaleToConvert255 );
		Color textColourBestInfo = new Color( 93 * scaleToConvert255, 143 * scaleToConvert255, 166 * scaleToConvert255);

		m_dynTextCandiesCollected = new DynamicText( FontName.HUD_FONT, textColour );
		m_dynTextLevelTime = new DynamicText( FontName.HUD_FONT, textColour );

		m_dynTextLevelTimeBestInfo = new DynamicText(FontName.HUD_FONT, textColourBestInfo);

		//Mini game
		m_dynTextLevelInfo = new DynamicText(FontName.HELP_FONT, Color.white);
		
		m_dynTextSurvivalBestScore = new DynamicText(FontName.HUD_FONT, textColourBestInfo);
		
		m_spriteLightningIcon = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "Hud/lightning", 100 - 22);
		m_spriteLightningIcon.hidden = true;

		//lives
		m_sprLives = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "lives", 100 - 22);
		
		m_dynLivesText = new DynamicText(FontName.HUD_FONT_70, textColour);

		//door highlight
		m_sprDoorHighlight = new gtSprite[2];
		for (int i = 0; i < 2; i++)
		{
			m_sprDoorHighlight[i] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "door_highlight", -1 );
			m_sprDoorHighlight[i].hidden = true;
		}

		//floor glows
		m_sprFloorHeroPresentGlow = new gtSprite[2];
		for (int i = 0; i < 2; i++)
		{
			m_sprFloorHeroPresentGlow[ i ] = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "floor_glow", 100 - 27 );
			float xScale = (float)SCREEN_SCALE_X / (float)m_sprFloorHeroPresentGlow[ i ].width;
			
			float yFlip = 1.0f;
			// The first glow is flipped vertically so the two glows mirror each other. Both are
			// stretched to the screen width.
			if( i == 0 )
			{
				yFlip = -1.0f;
			}
			m_sprFloorHeroPresentGlow[ 	i ].SetScale( xScale, yFlip );
		}
		
		//butttons
		m_butPause = new Button(string.Empty, "Hud/pause", SpriteSheet.GAME_ASSETS, 0,0, FontName.BUTTON_FONT, Color.white);
		m_butPause.SetClickSound( SfxFile.BUTTON_STONE_CLICK_SMALL );
		
		m_tapBG = gtSpriteManager.AddSprite((int)SpriteSheet.UI_ASSETS, "ui/Dialog/dialog_box_small", 100 - 20);
		m_tapBG.hidden = true;
		string tapText = GameTextManager.GetLocalizedString("tap_to_continue");

		m_tapText = new Text(tapText, FontName.HUD_SMALL_FONT, 0, 0, 100 - 16, textColour);
		m_tapText.Show(false);

		m_heroWinLevelAnim = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.GAME_ASSETS, "Hero/Harry/collected_all_candies/harry_collected_all_candies_", 50, 8.0f, 1, false);
		m_heroWinLevelAnim.Hide( true );
		
		m_survivalRoundEndOverlay = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "Door/door_overlay", 100 - 26 + 1 );
		m_survivalRoundEndOverlay.hidden = true;

		m_rotateAlertBG = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "sub_menu_bg", 100 - 19 );

		m_rotateAlertBG.SetScale((float)SCREEN_SCALE_X / (float)m_rotateAlertBG.width, (float)SCREEN_SCALE_X / (float)m_rotateAlertBG.height);
		m_rotateAlertBG.SetPos( 480, 480f );
		m_rotateAlertBG.hidden = true;

		m_rotateAlertImage = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "rotate_device", 100 - 18 );
		m_rotateAlertImage.hidden = true;

		//Teleportation hat
		int numOfHatElements = m_storeManager.GetMaxUpgradeLevel( PowerupType.TELEPORTATION_HAT );
		// Indices 0 to 2 are filled by hand and the hide loop walks the whole array, so this
		// relies on the maximum upgrade level being three.
		m_sprTeleportationHat = new gtSprite[numOfHatElements];
		
		m_sprTeleportationHat[0] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat", 100 - 59 );
		m_sprTeleportationHat[1] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat_1", 100 - 59 );
		m_sprTeleportationHat[2] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat_2", 100 - 59 );
		
		for(int g=0;g<numOfHatElements;g++)
		{
			m_sprTeleportationHat[ g ].hidden = true;
		}
		
		m_dynTextTeleportationHatRemainingTimer = new DynamicText( FontName.HUD_FONT, textColour );

		m_lifeLostAnim = new LifeAnimation();
	}
	/// <summary>
	/// Every state in this list freezes gameplay updates before its own case runs. STARTED resumes
	/// them, and INITIALISING, WON_GAME and NONE leave them as they were.
	/// </summary>
	private void SetState( GameState state )
	{
		m_gameState = state;
		
		if( m_gameState == GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT ||
			m_gameState == GameState.HANDLE_TAP_TO_CONTINUE ||
			m_gameState == GameState.PAUSED ||
			m_gameState == GameState.LOST_LEVEL ||
			m_gameState == GameState.LOST_MINI_GAME_1 ||
			m_gameState == GameState.WON_LEVEL ||
			m_gameState == GameState.FINISHED_SURVIVAL_ROUND ||
			m_gameState == GameState.FINISHED_SURVIVAL_GAME ||
			m_gameState == GameState.FINISHED_SUB_MODE_IN_GAME ||
			m_gameState == GameState.HELP ||
			m_gameState == GameState.LIVES_STORE ||
			m_gameState == GameState.ROTATE_DEVICE_ALERT)
		{
			StopAllGameRelatedUpdates( true );
		}
	
		// Entering any paused or end state through this switch keeps updates stopped until
		// SetState(STARTED) is called again.
		switch( m_gameState )
		{
		case GameState.INITIALISING:
			{
			}
			break;
		case GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT:
			{
				m_floorHighlightState = FloorHighlightState.NONE;
				m_rotateAlertBG.hidden = true;
				NotificationManager.Instance.PauseNotificationDisplay(false);
			}
			break;
		case GameState.HANDLE_TAP_TO_CONTINUE:
			{
				StopAllGameRelatedUpdates( true );
				UpdateHandleToTapResources( true );
			}
			break;
		case GameState.STARTED:
			{
				// The game is updated once before updates resume, so the first frame after a pause
				// or tap already reflects current state.
				UpdateGame();
				StopAllGameRelatedUpdates( false );
			}
			break;
		case GameState.PAUSED:
			{
			}
			break;
		case GameState.LOST_LEVEL:
			{
				// Only survival mode records a lost round's time here. The two survival finish
				// states below record it in any mode, so each finished or lost round adds one
				// entry.
				if( m_gameMode == GameMode.SURVIVAL &&
					m_survivalRoundsTime != null )
				{
					m_survivalRoundsTime.Add(m_survivalRoundTimeElapsed);
				}
			}
			break;
		case GameState.LOST_MINI_GAME_1:
			{
				AudioManager.SetMusicVolume( 0.3f );
				AudioManager.PlaySfx( SfxFile.TIME_UP_MINIGAMES );
			}
			break;
		case GameState.WON_LEVEL:
			{
			}
			break;
		case GameState.FINISHED_SURVIVAL_ROUND:
			{
				if( null != m_survivalRoundEndOverlay )
				{
					m_survivalRoundEndOverlay.hidden = false;
				}

				if( m_survivalTransition != null )
				{
					m_survivalTransition.Setup( m_levelInfo.levelOrientation, m_screenBounds, ref m_timedTextPrefab );
				}
			
				if( m_survivalRoundsTime != null )
				{
					m_survivalRoundsTime.Add(m_survivalRoundTimeElapsed);
				}
			}
			break;
			
		case GameState.FINISHED_SURVIVAL_GAME:
			{
				if( m_survivalRoundsTime != null )
				{
					m_survivalRoundsTime.Add(m_survivalRoundTimeElapsed);
				}
			}
			break;
		case GameState.FINISHED_SUB_MODE_IN_GAME:
			{
			}
			break;
		case GameState.WON_GAME:
			{
			}
			break;
		case GameState.HELP:
			{
				HelpInfo();
			}
			break;
		
		case GameState.LIVES_STORE:
			{
				if( m_livesStorePopup != null)
				{
					Vector2 pos = Vector2.zero;
					// Horizontal levels use a fixed popup centre. Vertical levels centre on the
					// current screen bounds, e.g. a 640x960 bounds gives (320, 480).
					if( m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL )
					{
						pos.x = 480;
						pos.y = 320;	
					}
					else
					{
						pos.x = m_screenBounds.width * 0.5f;
						pos.y = m_screenBounds.height * 0.5f;
					}
					
					
					m_livesStorePopup.SetPosition( pos );
					
					m_livesStorePopup.Show( true, m_levelInfo.levelOrientation );
					
					GameRatingManager.UpdateAllGameRatingInfo();
				}
			}
			break;

		case GameState.ROTATE_DEVICE_ALERT:
			{
				// Notifications stay paused until SHOWING_CHARACTER_FLOOR_HIGHLIGHT unpauses them
				// and hides the rotate background.
				NotificationManager.Instance.PauseNotificationDisplay(true);
				ShowRotateAlert( true );
			}
			break;
		}
	}
	/// <summary>
	/// Replays the current level in place. Lives, orientation count and the lives popup are kept,
	/// and hero, monsters, doors and hiding spots are restarted rather than reloaded.
	/// </summary>
	private void RestartGame()
	{
		if( null != m_heroWinLevelAnim )
		{
			m_heroWinLevelAnim.Reset();
			m_heroWinLevelAnim.Stop();
		}
		
		m_levelTimeElapsed = 0.0f;
		
		// The timer starts from SURVIVAL_MODE_TIME whatever the game mode.
		m_levelTimer = SURVIVAL_MODE_TIME;
		
		m_levelWarningTimeElapsed = 0.0f;
		
		HandleLoopingGameAudio( true, false );
		
		
		m_timeScaleUp = true;
		m_timeIconCurrentScaleValue = 1.0f;

		// Night mode is re-read from the level info. ResetLevel only resets its state, since
		// LoadLevel follows it.
		SetNightModeEnabled( m_levelInfo.nightMode );
		SetNightModeState( NightModeState.INITIALISE );
		
		ResetAllDoorWarnings();
		
		m_collectibleItemManager.RestartLevel();

		if (null != m_tutorials)
		{
			m_tutorials.RestartTutorial();
		}

		if( null != m_heroCharacter )
		{
			m_heroCharacter.RestartLevel();
		}
		
		if( m_monsterAssetList != null )
		{
			// Only non-null, enabled monsters are restarted. Disabled entries keep whatever state
			// they had.
			foreach( MonsterAsset monster in m_monsterAssetList )
			{
				if( monster != null &&
					monster.Enabled )
				{
					Character character = monster.Character;
					character.RestartLevel();
				}
			}
		}

		RestoreDoorStates();
		
		m_currentHidingSpot = null;
		m_timeInHidingSpot = 0.0f;
		
		if( m_hidingSpotAssetList != null )
		{
			for(int t=0;t<m_hidingSpotAssetList.Count;t++)
			{
				HidingSpotAsset hidingSpotAsset = m_hidingSpotAssetList[ t ];
				
				int hidingSpotAddCount = hidingSpotAsset.CurrentAddedCount;
				// Only slots below CurrentAddedCount are visited, and null or disabled spots are
				// skipped.
				for(int h=0;h<hidingSpotAddCount;h++)
				{
					HidingSpotInfo hidingSpotInfo = hidingSpotAsset.GetHidingSpotInfo( h );
					if( hidingSpotInfo != null &&
						hidingSpotInfo.Enabled )
					{
						HidingSpot hidingSpot = hidingSpotInfo.HidingSpot;
						hidingSpot.RestartLevel();
					}
				}
			}
		}
		
		ShowDoorHighlight( false, Vector2.zero, Vector2.zero );

		UpdateHeroPresentGlowPosition();
		
		m_gotBestTimeThisLevel = false;
		m_bShowTouchIndicator = false;
		m_beatenHighScoreThisLevel = false;
		
		m_survivalRoundsCompleted = 0;
		
		m_shownHeroLevelWinAnim = false;
		m_shownHeroLevelWinAnimCount = 0;
		m_completedShowingLevelWinAnimation = true;
		
		m_survivalRoundTimeElapsed = 0.0f;
		
		m_scoredInSurvivalWithoutPowerups = 0;
		
		// Mini-game levels restart with the sugar rush effect started again, and this reads
		// m_heroCharacter without the null check used above.
		if(m_isMiniGameLevel)
		{
			StartPowerupEffect(true,PowerupType.SUGAR_RUSH,EffectType.SUGAR_RUSH_POWERUP_COLLECTED,true,true,m_heroCharacter.m_position);
			
			m_heroCharacter.UpdatePowerupEffect(false);
		}
		
		m_miniGameState = MiniGameState.IN_PROGRESS;
		
		// The state changes here, which stops gameplay updates, before the remaining flags below
		// are cleared. None of the later resets depend on the new state.
		SetState( GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT );
		
		m_hidInHidingSpotInThisQuestLevel = false;
		m_frozenMonstersInLevel = false;
		
		m_teleportationHatEnabled = false;
		m_inTeleportationHatTimeElapsed = 0.0f;
		
		ResetMonsterColor();
		
		m_showTeleportationHat = false;
		
		m_stopGameTimer = false;
		m_gameTimerStoppedTimeElapsed = 0.0f;
		
		if( null != m_spriteHudTimeIcon )
		{
			m_spriteHudTimeIcon.hidden = false;
		}
		
		if( null != m_spriteHudTimeFreezeIcon )
		{
			m_spriteHudTimeFreezeIcon.hidden = true;
		}
		
		ResetAllFreezeEffects();
		
		////starting teleports
		m_currentTeleportsAvailable = 0;

		UsedTeleportationHat();
		DisableTelePortAnimation();
		
		m_prevGameState = GameState.NONE;
	}
	/// <summary>
	/// Full reset before loading a fresh level. Unlike a survival round reset it also clears lives,
	/// the mini-game flag, the level timer and the orientation change count.
	/// </summary>
	private void ResetLevel()
	{
		if( null != m_heroWinLevelAnim )
		{
			m_heroWinLevelAnim.Reset();
			m_heroWinLevelAnim.Stop();
		}
		
		m_levelTimeElapsed = 0.0f;
		
		m_levelTimer = SURVIVAL_MODE_TIME;
		
		m_levelWarningTimeElapsed = 0.0f;
		
		m_playingWarningTimerSound = false;
		// Looping sounds are stopped directly here, while RestartGame goes through
		// HandleLoopingGameAudio instead.
		AudioManager.StopLoopingSfx();
		
		m_timeScaleUp = true;
		m_timeIconCurrentScaleValue = 1.0f;

		SetNightModeState( NightModeState.INITIALISE );
		
		ResetAllDoorWarnings();

		if (null != m_tutorials)
		{
			m_tutorials.ResetTutorial();
		}

		m_collectibleItemManager.ResetLevel();
		
		m_currentHidingSpot = null;
		m_timeInHidingSpot = 0.0f;
		
		m_gotBestTimeThisLevel = false;
		m_beatenHighScoreThisLevel = false;
		m_isMiniGameLevel = false;
		
		m_survivalRoundsCompleted = 0;
		
		m_miniGameState = MiniGameState.NONE;

		ShowDoorHighlight( false, Vector2.zero, Vector2.zero );
		
		m_collectibleItemManager.StartUpdate = false;
		
		m_bShowTouchIndicator = false;
		
		m_shownHeroLevelWinAnim = false;
		m_shownHeroLevelWinAnimCount = 0;
		m_completedShowingLevelWinAnimation = true;
		
		m_survivalRoundTimeElapsed = 0.0f;
		
		m_scoredInSurvivalWithoutPowerups = 0;
		
		m_hidInHidingSpotInThisQuestLevel = false;
		m_frozenMonstersInLevel = false;
		
		m_teleportationHatEnabled = false;
		m_inTeleportationHatTimeElapsed = 0.0f;
		
		ResetMonsterColor();
		
		m_showTeleportationHat = false;
		
		m_stopGameTimer = false;
		m_gameTimerStoppedTimeElapsed = 0.0f;

		if( null != m_spriteHudTimeIcon )
		{
			m_spriteHudTimeIcon.hidden = false;
		}
		
		if( null != m_spriteHudTimeFreezeIcon )
		{
			m_spriteHudTimeFreezeIcon.hidden = true;
		}
		ResetAllFreezeEffects();
		
		////starting teleports
		m_currentTeleportsAvailable = 0;

		UsedTeleportationHat();
		
		
		ResetLives();

		m_monsterCaughtType = MonsterType.NONE;
		
		m_pausedAllMonsterAnimation = false;
		m_pausedHeroAnimation =false;
		
		m_invincibilityEnabled =false;
		m_invincibilityTimeElapsed = 0.0f;
		
		m_pauseGameTime = false;

		if( null != m_heroCharacter )
		{
			m_heroCharacter.StartBlinking( false );
		}
		
		m_orientationChangeCount = 0;

		DisableTelePortAnimation();

		m_prevGameState = GameState.NONE;
		
		if( m_lifeLostAnim != null)
		{
			m_lifeLostAnim.ResetAll();
		}
		
		if( m_livesStorePopup != null )
		{
			m_livesStorePopup.Show( false, LevelOrientation.NONE );
		}
	}
	/// <summary>
	/// resetAll true performs the full ResetLevel. resetAll false is the reset between survival
	/// rounds.
	/// </summary>
	private void ResetSurvivalLevel( bool resetAll )
	{
		// In the false branch, lives, m_survivalRoundsCompleted, the recorded round times,
		// m_levelTimer and m_levelTimeElapsed all carry over to the next round.
		if( resetAll )
		{
			ResetLevel();
		}
		else
		{
			if( null != m_heroWinLevelAnim )
			{
				m_heroWinLevelAnim.Reset();
				m_heroWinLevelAnim.Stop();
			}
			
			m_playingWarningTimerSound = false;
			AudioManager.StopLoopingSfx();

			SetNightModeState( NightModeState.INITIALISE );
			
			ResetAllDoorWarnings();
			
			// resetAll is always false on this path.
			m_collectibleItemManager.ResetSurvivalLevel( resetAll );
			
			m_currentHidingSpot = null;
			m_timeInHidingSpot = 0.0f;
	
			ShowDoorHighlight( false, Vector2.zero, Vector2.zero );
			
			m_collectibleItemManager.StartUpdate = false;
			
			m_bShowTouchIndicator = false;
			
			m_shownHeroLevelWinAnim = false;
			m_shownHeroLevelWinAnimCount = 0;
			m_completedShowingLevelWinAnimation = true;
			
			m_survivalRoundTimeElapsed = 0.0f;
			
			m_hidInHidingSpotInThisQuestLevel = false;
			m_frozenMonstersInLevel = false;
			
			m_teleportationHatEnabled = false;
			m_inTeleportationHatTimeElapsed = 0.0f;
			
			ResetMonsterColor();
			
			m_showTeleportationHat = false;
			
			m_stopGameTimer = false;
			m_gameTimerStoppedTimeElapsed = 0.0f;
			
			if( null != m_spriteHudTimeIcon )
			{
				m_spriteHudTimeIcon.hidden = false;
			}
			
			if( null != m_spriteHudTimeFreezeIcon )
			{
				m_spriteHudTimeFreezeIcon.hidden = true;
			}
			
			ResetAllFreezeEffects();
			
			m_currentTeleportsAvailable = 0;
			
			UsedTeleportationHat();
			
			m_monsterCaughtType = MonsterType.NONE;
			
			m_pausedAllMonsterAnimation = false;
			m_pausedHeroAnimation =false;
			
			m_invincibilityEnabled = false;
			m_invincibilityTimeElapsed = 0.0f;
			
			m_pauseGameTime = false;
			
			if( null != m_heroCharacter )
			{
				m_heroCharacter.StartBlinking( false );
			}
			
			DisableTelePortAnimation();
			
			m_prevGameState = GameState.NONE;
			
			// Lives bought are counted per round, so both counters start again at zero for every
			// round.
			m_currentRoundLivesBought = 0;
			
			m_storeManager.LivesForRound = 0;
		}
		
		// Done in both branches. After ResetLevel this repeats the same reset, with the same
		// result.
		if( m_lifeLostAnim != null)
		{
			m_lifeLostAnim.ResetAll();
		}
		
		if( m_livesStorePopup != null )
		{
			m_livesStorePopup.Show( false, LevelOrientation.NONE );
		}
	}
	
	/// <summary>
	/// The reset runs before the state and the load so that LoadLevel starts from cleared flags.
	/// INITIALISING leaves gameplay updates as they were.
	/// </summary>
	private void LoadNextLevel()
	{
		ResetLevel();
		
		SetState( GameState.INITIALISING );
		
		LoadLevel();
	}
	private void LoadSurvivalGame()
	{
		// Orientation is read before the level info is cleared, so the next survival round keeps
		// the current orientation.
		LevelOrientation levelOrientation = m_levelInfo.levelOrientation;
		ResetSurvivalLevel( false );
		
		if( m_levelInfo != null )
		{
			m_levelInfo.RemoveAllInfo();
		}
		
		// This restores the orientation after RemoveAllInfo, which LoadLevel then uses.
		m_levelInfo.levelOrientation = levelOrientation;
		SetState( GameState.INITIALISING );
		
		LoadLevel();
	}
	/// <summary>
	/// Starts a whole new survival run. Everything is reset, per-round times are dropped and a new
	/// tracking session begins before the first level loads.
	/// </summary>
	private void LoadNewSurvivalGame()
	{
		ResetLevel();
		if( m_levelInfo != null )
		{
			m_levelInfo.RemoveAllInfo();
		}
		
		// Without this, round times from the previous run would count towards the new one.
		if( m_survivalRoundsTime != null )
		{
			m_survivalRoundsTime.Clear();
		}

		m_currentSessionLevelInfo.ResetValues();
		
		// The session is added and started before LoadLevel, so anything logged during loading
		// belongs to the new session.
		GameTrackingManager.AddSession();
		GameTrackingManager.CurrentSession.StartSession(); 

		SetState( GameState.INITIALISING );
		
		LoadLevel();		
	}
}
