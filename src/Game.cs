/*
 * Runs the game scene: Start finds the scene services, builds the pools and HUD sprites, sets the
 * starting values and loads the first level, and Update then drives a per-frame state machine over
 * m_gameState. State changes mostly go through SetState, which stops game updates for every
 * non-play state and does each state's setup, such as recording a survival round's time or showing
 * the lives store. While a dialog is open Update only refreshes scores and session info. Once the
 * dialog closes, a restart, next-level or new-survival-game request stops the tracking session
 * with its consequence and then reloads. RestartGame, ResetLevel and ResetSurvivalLevel each put a
 * different share of this shared state back before the next play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Screen kinds MoreGames picks its layout by.
	/// </summary>
	public enum ScreenType
	{
		NONE,
		NORMAL_DISPLAY,
		RETINA_DISPLAY,
		IPAD_DISPLAY,
		IPAD_RETINA_DISPLAY
	}

	#region Constants
	// HUD, overlay and divider sprites are stretched to this width whatever the orientation.
	private const float SCREEN_SCALE_X = 1280.0f;
	// Floors are 120 units apart.
	private const float FLOOR_HEIGHT = 120.0f;
	// Survival clock start and cap. Layout reads it as 60 too (seconds per minute, half a floor
	// height, the stopwatch x), so it stays 60.
	private const float SURVIVAL_MODE_TIME = 60.0f;
	// The survival clock warns (sound, flashing time) from this many seconds left.
	private const float SURVIVAL_WARNING_TIME = 10.0f;
	// Time given back for each survival round completed; SurvivalTransition announces it.
	public const float SURVIVAL_MODE_ROUND_COMPLETE_TIME_TO_ADD = 10.0f;
	// Night mode flicker steps; the flicker relies on 1 < 2 < 0.3 < 4.
	private const float FLICKER_TIME_1 = 0.1f;
	private const float FLICKER_TIME_2 = 0.2f;
	private const float FLICKER_TIME_4 = 0.4f;
	private const float FLICKER_TIME_6 = 0.6f;
	private const float FLICKER_TIME_7 = 0.7f;
	// After the hero's floor, the other floors fade in over this time.
	private const float SHOW_OTHER_FLOORS_TIME = 1.0f;
	// Grace period after a survival catch.
	private const float INVINCIBILITY_TIME = 3.0f;
	// A survival orientation is kept for this many rounds plus one, then flipped.
	private const int MAX_TIMES_IN_ONE_ORIENTATION = 2;
	// The rotate-device alert stays for 2.5 s, as in MatchGame.
	private const float ROTATE_ALERT_TIME = 2.5f;
	// Night mode: the lights stay on for one of these times, then go off for one of the others.
	private static readonly float[] NIGHT_MODE_LIGHT_ON_TIME = { 4.0f, 5.0f, 6.0f };
	private static readonly float[] NIGHT_MODE_LIGHT_OFF_TIME = { 2.0f, 3.0f };
	// Door x slots: three across a horizontal floor, two across a vertical one, clear of the hiding
	// spots (320, 640) and the monster slots.
	private static float[] m_horizontalDoorX = { 160.0f, 480.0f, 800.0f };
	private static float[] m_verticalDoorX = { 120.0f, 520.0f };
	// The hero starts the unfreeze shake this long before a freeze ends (Character.Update).
	private const float UNFREEZE_SHAKE_TIME = 2.0f;
	// The teleport shrinks the hero away and grows him back at this many scale units a second.
	private const float TELEPORTATION_SCALE_SPEED = 3.0f;
	// Memory mini-game levels are lost when this time has elapsed before all candies are taken.
	private const float MINI_GAME_1_TIME_LIMIT = 60.0f;
	// A result dialog waits this long so the end of the level can be seen.
	private const float RESULT_DIALOG_DELAY = 1.0f;
	#endregion

	#region Fields
	// Prefabs the scene fills.
	public GameObject m_characterPrefab;
	public GameObject m_doorPrefab;
	public GameObject m_hidingSpotPrefab;
	/// <summary>
	/// Handed by ref, together with the EffectManager made in Start, to
	/// CollectibleItemManager.SetEffectManager.
	/// </summary>
	public GameObject m_effectPrefab;
	/// <summary>
	/// Handed by ref to SurvivalTransition.Setup each time SetState enters FINISHED_SURVIVAL_ROUND.
	/// </summary>
	public GameObject m_timedTextPrefab;

	// Services
	private GameObject m_cameraMain;
	/// <summary>
	/// Found by object name in Start. Its DialogList makes Update return early, and its
	/// LevelRestart and LoadNextLevel flags are cleared by Update once acted on.
	/// </summary>
	private DialogManager m_dialogManager;
	private StoreManager m_storeManager;
	private AchievementsInfo m_achievementsInfo;
	/// <summary>
	/// One record per attempt: ResetValues is called on it before each new tracking session, it is
	/// refreshed every frame, and it is passed by ref to StopSession.
	/// </summary>
	private SessionLevelInfo m_currentSessionLevelInfo;
	private CollectibleItemManager m_collectibleItemManager;
	private EffectManager m_effectManager;
	private LevelParser m_levelParser;
	private LevelInfo m_levelInfo;
	private InGameTutorials m_tutorials;
	private HelpInGame m_helpInGame;
	/// <summary>
	/// Created hidden in Start. UpdateSurvivalRoundTransition moves it from NONE to STARTED, and
	/// sets it back to NONE once it reports FINISHED.
	/// </summary>
	private SurvivalTransition m_survivalTransition;
	/// <summary>
	/// Draws the hero during a teleport; built with the store's highest teleportation hat level.
	/// </summary>
	private TelePortationAnim m_telePortAnim;
	private LivesStorePopup m_livesStorePopup;
	private TouchFloorInfo m_touchFloorInfo;
	/// <summary>
	/// Plays the lost-life heart from the hero to the lives HUD while the hero is paused.
	/// </summary>
	private LifeAnimation m_lifeLostAnim;
	/// <summary>
	/// Holds "floor" (an int) and "position" (a Vector2) for the teleport in progress. The floor is
	/// passed unchanged to MoveToFloor but as floor - 1 to GetFloorPosition.
	/// </summary>
	private Hashtable m_telePortInformationHash;

	// Characters and pools
	private HeroAsset m_heroAsset;
	private Character m_heroCharacter;
	private HidingSpot m_currentHidingSpot;
	private List<MonsterAsset> m_monsterAssetList;
	private List<HidingSpotAsset> m_hidingSpotAssetList;
	private List<DoorPair> m_doorPairsList;
	private List<FloorSprite> m_floorSpriteList;
	private List<FloorDividerSprite> m_floorDividerList;
	private List<FloorFillersSprite> m_floorFillersList;
	private List<FloorFillersSprite> m_floorFillers2List;
	private List<NightModeOverlaySprite> m_nightModeOverlayList;
	private List<FloorPillarsSprite> m_floorPillarsList;
	private List<FloorRect> m_floorRectList;
	/// <summary>
	/// One count per floor, kept alongside the hiding spot pools.
	/// </summary>
	private int[] m_hidingSpotCountInFloors;
	/// <summary>
	/// Holds one entry per survival round that ended, appended by SetState on
	/// FINISHED_SURVIVAL_ROUND, FINISHED_SURVIVAL_GAME and a survival LOST_LEVEL. Only
	/// LoadNewSurvivalGame clears it, so a Count of 0 marks the first round of a run.
	/// </summary>
	private List<float> m_survivalRoundsTime;

	// Sprites and texts
	private gtSprite[] m_floorOverlays;
	/// <summary>
	/// Two highlight sprites at depth -1, hidden until ShowDoorHighlight uses them.
	/// </summary>
	private gtSprite[] m_sprDoorHighlight;
	/// <summary>
	/// Two glow sprites stretched to SCREEN_SCALE_X; element 0 is flipped vertically.
	/// </summary>
	private gtSprite[] m_sprFloorHeroPresentGlow;
	/// <summary>
	/// Sized by the store's highest teleportation hat level; every element starts hidden.
	/// </summary>
	private gtSprite[] m_sprTeleportationHat;
	private gtSprite m_sprTeleportationHatToUse;
	private gtSprite m_fillerBgHorizontal;
	private gtSprite m_fillerBgVertical;
	private gtSprite m_fillerRoofHorizontal;
	private gtSprite m_fillerRoofVertical;
	private gtSprite m_blackBarLeft;
	private gtSprite m_blackBarRight;
	private gtSprite m_spriteHudBg;
	private gtSprite m_spriteHudCandyIcon;
	private gtSprite m_spriteHudTimeIcon;
	private gtSprite m_spriteHudTimeFreezeIcon;
	private gtSprite m_bestTrophyIcon;
	private gtSprite m_spriteLightningIcon;
	private gtSprite m_sprLives;
	private gtSprite m_tapBG;
	private gtSprite m_survivalRoundEndOverlay;
	/// <summary>
	/// The backdrop is scaled to 1280 on both axes, so it covers the screen in either orientation.
	/// </summary>
	private gtSprite m_rotateAlertBG;
	private gtSprite m_rotateAlertImage;
	private gtAnimatedSprite m_heroWinLevelAnim;
	private DynamicText m_dynTextCandiesCollected;
	private DynamicText m_dynTextLevelTime;
	private DynamicText m_dynTextLevelTimeBestInfo;
	private DynamicText m_dynTextLevelInfo;
	private DynamicText m_dynTextSurvivalBestScore;
	private DynamicText m_dynLivesText;
	private DynamicText m_dynTextTeleportationHatRemainingTimer;
	private Text m_tapText;
	/// <summary>
	/// Its Update returns true on a press, which pauses the game. CheckTap ignores taps inside its
	/// bounds.
	/// </summary>
	private Button m_butPause;

	// Layout
	private Rect m_screenBounds;
	private Rect m_characterAndFillerBounds;
	private Vector2 m_hudLifePositionHorizontal;
	private Vector2 m_hudLifePositionVertical;
	private string m_doorsInFloorInfo;

	// State
	private GameMode m_gameMode;
	private GameState m_gameState;
	/// <summary>
	/// Holds the state that was active when PauseGame ran. ResumeGame restores it and sets this
	/// back to NONE.
	/// </summary>
	private GameState m_prevGameState;
	private MiniGameState m_miniGameState;
	private FloorHighlightState m_floorHighlightState;
	private NightModeState m_nightModeState;
	private NightModeState m_nightModeStateBeforeFlicker;
	private MonsterType m_monsterCaughtType;
	private LevelOrientation m_previousLevelOrientation;

	/// <summary>
	/// Counts up through a level. Memory levels are lost once it reaches MINI_GAME_1_TIME_LIMIT.
	/// </summary>
	private float m_levelTimeElapsed;
	/// <summary>
	/// The survival clock. RestartGame and ResetLevel set it back to SURVIVAL_MODE_TIME, but a
	/// round-to-round ResetSurvivalLevel(false) keeps it, so the remaining time carries into the
	/// next round.
	/// </summary>
	private float m_levelTimer;
	private float m_levelWarningTimeElapsed;
	private float m_timeIconCurrentScaleValue;
	private float m_timeInHidingSpot;
	/// <summary>
	/// The current survival round's time. It is appended to m_survivalRoundsTime when a round or
	/// game ends and zeroed by every reset.
	/// </summary>
	private float m_survivalRoundTimeElapsed;
	private float m_inTeleportationHatTimeElapsed;
	private float m_gameTimerStoppedTimeElapsed;
	private float m_invincibilityTimeElapsed;
	private float m_floorHighlightTimeElapsed;
	private float m_nightModeEffectTimeElapsed;
	private float m_nightModeWaitTime;
	private float m_nightModeFadeTimeElapsed;
	private float m_nightModeFlickerTimeElapsed;
	private float m_nightModeOverlayAlpha;
	private float m_rotateAlertTimer;
	/// <summary>
	/// Runs from 1 to 0 and back to 1 during a teleport. At TELEPORTATION_SCALE_SPEED 3 each half
	/// takes about a third of a second.
	/// </summary>
	private float m_heroCharacterScale;
	/// <summary>
	/// Counts down in the result states and is refilled to RESULT_DIALOG_DELAY when the result
	/// dialog is shown.
	/// </summary>
	private float m_resultDialogDelay;

	/// <summary>
	/// Starts at the store's lives level and grows by each purchase in the lives store popup.
	/// </summary>
	private int m_currentLives;
	/// <summary>
	/// Lives bought during the current survival round. It is zeroed by ResetLives and between
	/// rounds.
	/// </summary>
	private int m_currentRoundLivesBought;
	private int m_currentTeleportsAvailable;
	private int m_survivalRoundsCompleted;
	private int m_scoredInSurvivalWithoutPowerups;
	private int m_shownHeroLevelWinAnimCount;
	/// <summary>
	/// Zeroed by ResetLevel but kept across survival rounds.
	/// </summary>
	private int m_orientationChangeCount;
	private int m_nightModeStateIndex;

	private bool m_bMovingCharacter;
	private bool m_bShowTouchIndicator;
	private bool m_beatenHighScoreThisLevel;
	private bool m_gotBestTimeThisLevel;
	private bool m_completedShowingLevelWinAnimation;
	private bool m_shownHeroLevelWinAnim;
	private bool m_isMiniGameLevel;
	private bool m_timeScaleUp;
	private bool m_playingWarningTimerSound;
	private bool m_teleportationHatEnabled;
	private bool m_showTeleportationHat;
	private bool m_telePortationAnimationEnabled;
	private bool m_telePortAppearing;
	private bool m_stopGameTimer;
	private bool m_pauseGameTime;
	private bool m_invincibilityEnabled;
	private bool m_pausedAllMonsterAnimation;
	private bool m_pausedHeroAnimation;
	private bool m_hidInHidingSpotInThisQuestLevel;
	private bool m_frozenMonstersInLevel;
	private bool m_nightModeFlickerEffectDone;
	/// <summary>
	/// Checked by Update only after dialogs have closed. It is cleared before a new survival run is
	/// loaded.
	/// </summary>
	private bool m_loadNewSurvivalGame;
	/// <summary>
	/// Set only when Start picks survival mode. It is cleared once every help card has been shown,
	/// so later rounds skip the survival help.
	/// </summary>
	private bool m_showSurvivalHelp;
	#endregion

	/// <summary>
	/// The services come first (the store before LoadResources, which asks it for the hat levels),
	/// then the pools, then the first level. LoadLevel is called directly: ResetLevel needs a hero.
	/// </summary>
	void Start()
	{
		m_cameraMain = GameObject.FindGameObjectWithTag("MainCamera");

		GameObject dialogManager = GameObject.Find("DialogManagerObject");
		// The component is looked up by its type name string and cast.
		m_dialogManager = (DialogManager)dialogManager.GetComponent("DialogManager");

		m_storeManager = StoreManager.Instance;
		m_achievementsInfo = AchievementsManager.CurrentAchievementsInfo;
		m_currentSessionLevelInfo = GameTrackingManager.CurrentSessionLevelInfo;

		GameObject collectibleItemManager = GameObject.Find("CollectibleItemManager");
		m_collectibleItemManager = (CollectibleItemManager)collectibleItemManager.GetComponent("CollectibleItemManager");

		m_effectManager = new EffectManager();
		// The collectible manager receives the same EffectManager instance and prefab the game
		// holds.
		m_collectibleItemManager.SetEffectManager(ref m_effectManager, ref m_effectPrefab);

		m_levelParser = new LevelParser();
		m_levelInfo = new LevelInfo();
		m_tutorials = new InGameTutorials(this);
		m_helpInGame = new HelpInGame();
		m_survivalTransition = new SurvivalTransition();
		m_survivalTransition.HideAll();
		// The animation is given the maximum hat upgrade level, the same count LoadResources uses
		// to size m_sprTeleportationHat.
		m_telePortAnim = new TelePortationAnim("Hero/harry_front", m_storeManager.GetMaxUpgradeLevel(PowerupType.TELEPORTATION_HAT));
		m_livesStorePopup = new LivesStorePopup(m_storeManager);
		m_touchFloorInfo = new TouchFloorInfo();

		m_monsterAssetList = new List<MonsterAsset>();
		m_hidingSpotAssetList = new List<HidingSpotAsset>();
		m_doorPairsList = new List<DoorPair>();
		m_floorSpriteList = new List<FloorSprite>();
		m_floorDividerList = new List<FloorDividerSprite>();
		m_floorFillersList = new List<FloorFillersSprite>();
		m_floorFillers2List = new List<FloorFillersSprite>();
		m_nightModeOverlayList = new List<NightModeOverlaySprite>();
		m_floorPillarsList = new List<FloorPillarsSprite>();
		m_floorRectList = new List<FloorRect>();
		m_survivalRoundsTime = new List<float>();

		// The mode is read once here. Every later restart and reload keeps m_gameMode.
		if (GamePlayerInfo.SURVIVAL_MODE == GamePlayerInfo.CurrentModeSelected)
		{
			m_gameMode = GameMode.SURVIVAL;
			m_showSurvivalHelp = true;
		}
		else
		{
			m_gameMode = GameMode.QUEST;
		}

		LoadResources();

		// The start values ResetLevel gives every later level.
		m_levelTimer = SURVIVAL_MODE_TIME;
		m_timeScaleUp = true;
		m_timeIconCurrentScaleValue = 1.0f;
		m_completedShowingLevelWinAnimation = true;
		m_monsterCaughtType = MonsterType.NONE;
		m_prevGameState = GameState.NONE;
		m_resultDialogDelay = RESULT_DIALOG_DELAY;
		// Lives come from the store's current lives level, and the round's purchases are zeroed.
		ResetLives();

		// LoadLevel starts a tracking session for quest levels only; a survival run starts its own,
		// as LoadNewSurvivalGame does.
		if (m_gameMode == GameMode.SURVIVAL)
		{
			m_currentSessionLevelInfo.ResetValues();
			GameTrackingManager.AddSession();
			GameTrackingManager.CurrentSession.StartSession();
		}

		// Update returns at once in INITIALISING, so no frame runs game logic until LoadLevel has
		// set another state.
		SetState(GameState.INITIALISING);
		LoadLevel();
	}

	/// <summary>
	/// The scene's state machine, as MatchGame.Update runs its own. While a dialog is open the game
	/// waits; its results (restart, next level, new survival game) are acted on once it closes.
	/// </summary>
	void Update()
	{
		// No level is built yet, or the scene is being left for the match game.
		if (m_gameState == GameState.NONE || m_gameState == GameState.INITIALISING)
		{
			return;
		}

		// These three calls run every frame even while a dialog is open, because the early return
		// for dialogs comes after them.
		UpdateScreenOrientation();
		UpdateGameScores();
		// The attempt's level info is kept live, so one closed by Home or by quitting is written as it stands.
		UpdateCurrentSessionInfo();

		// A null or empty DialogList lets play continue. Any open dialog stops the rest of Update
		// for this frame.
		if (null != m_dialogManager.DialogList && m_dialogManager.DialogList.Count != 0)
		{
			// A dialog opened over play (OnApplicationPause) pauses it as the pause button does.
			if (m_gameState == GameState.STARTED)
			{
				PauseGame();
			}
			return;
		}

		if (m_dialogManager.LevelRestart)
		{
			m_dialogManager.LevelRestart = false;
			// The session is stopped before the reload, so its consequence and final values belong
			// to the attempt that just ended.
			StopCurrentSession(SessionResultTypeConsequence.RESTART);
			AudioManager.SetMusicVolume(1.0f);

			if (m_gameMode == GameMode.SURVIVAL)
			{
				// LoadNewSurvivalGame starts its own tracking session, so none is added here.
				LoadNewSurvivalGame();
			}
			else
			{
				// RestartGame replays the current level in place and finishes in
				// SHOWING_CHARACTER_FLOOR_HIGHLIGHT.
				RestartGame();

				// The replay is a new attempt, tracked as LoadLevel tracks one.
				m_currentSessionLevelInfo.ResetValues();
				GameTrackingManager.AddSession();
				GameTrackingManager.CurrentSession.StartSession();
			}
			return;
		}

		if (m_dialogManager.LoadNextLevel)
		{
			// The dialog has already moved GamePlayerInfo.CurrentLevelSelected on.
			m_dialogManager.LoadNextLevel = false;
			// The NEXT consequence is recorded before LoadNextLevel resets the level.
			StopCurrentSession(SessionResultTypeConsequence.NEXT);
			AudioManager.SetMusicVolume(1.0f);
			LoadNextLevel();
			return;
		}

		if (m_loadNewSurvivalGame)
		{
			m_loadNewSurvivalGame = false;
			StopCurrentSession(SessionResultTypeConsequence.RESTART);
			AudioManager.SetMusicVolume(1.0f);
			LoadNewSurvivalGame();
			return;
		}

		// The pause dialog has closed: play goes on from where it stopped.
		if (m_gameState == GameState.PAUSED)
		{
			// Resuming does not return, so the same frame goes on to the pause button and the
			// switch in the restored state.
			ResumeGame();
		}

		// After this press the pause dialog is open, so the next frame stops at the dialog check.
		if (m_butPause.Update())
		{
			PauseGame();
			ShowDialog(Dialog.Type.PAUSE);
			return;
		}

		switch (m_gameState)
		{
		case GameState.ROTATE_DEVICE_ALERT:
			{
				// The alert closes one frame after the timer goes below zero. A timer of 1.0 with
				// 0.5 s frames reads 0.5, 0.0 and -0.5, and the alert closes on the fourth frame.
				if (m_rotateAlertTimer >= 0.0f)
				{
					m_rotateAlertTimer -= Time.deltaTime;
				}
				else
				{
					ShowRotateAlert(false);
					SetState(GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT);
				}
			}
			break;
		case GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT:
			{
				HandleFloorHighlight();
			}
			break;
		case GameState.HELP:
			{
				// A tap counts only on the frame the first touch ends outside the pause button.
				if (CheckTap())
				{
					m_helpInGame.ShowHelp(false);

					// Levels 3 and 8 have a second card.
					if (!m_helpInGame.AllHelpShowed)
					{
						HelpInfo();
					}
					else
					{
						m_showSurvivalHelp = false;
						m_helpInGame.SurvivalHelp = false;

						// From here on as HandleFloorHighlight goes on for a level without help.
						if (m_gameMode == GameMode.QUEST && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel))
						{
							SetState(GameState.STARTED);
						}
						else if (m_gameMode == GameMode.SURVIVAL && m_survivalRoundsTime.Count == 0)
						{
							SetState(GameState.LIVES_STORE);
						}
						else
						{
							SetState(GameState.HANDLE_TAP_TO_CONTINUE);
						}
					}
				}
			}
			break;
		case GameState.HANDLE_TAP_TO_CONTINUE:
			{
				if (CheckTap())
				{
					UpdateHandleToTapResources(false);
					SetState(GameState.STARTED);
				}
			}
			break;
		case GameState.LIVES_STORE:
			{
				if (m_livesStorePopup.Update())
				{
					// The popup reports how many lives were bought. They are added both to the
					// running total and to this round's count.
					int livesBought = m_livesStorePopup.LivesBought;
					m_currentLives += livesBought;
					m_currentRoundLivesBought += livesBought;

					m_livesStorePopup.Show(false, LevelOrientation.NONE);
					SetState(GameState.STARTED);
				}
			}
			break;
		case GameState.STARTED:
			{
				// The teleport animation advances before input, so a tap in the same frame sees
				// the flag as it stands.
				if (m_telePortationAnimationEnabled)
				{
					UpdateTelePortationAnimation();
				}

				m_tutorials.Update();

				// Monsters wait while a tutorial instruction waits for the player; HandleTutorialTap
				// lets them go once it is being performed.
				if (IsTutorialLevel() && !m_tutorials.TutorialFinished && !m_tutorials.isStarted)
				{
					StopAllMonsterUpdates(true);
				}

				// Input is taken before UpdateGame so a move takes effect in the same frame, and
				// the mini-game check sees the updated elapsed time.
				HandleInput();
				UpdateGame();
				UpdateMiniGameState();
			}
			break;
		case GameState.FINISHED_SURVIVAL_ROUND:
			{
				UpdateSurvivalRoundTransition();
			}
			break;
		case GameState.WON_LEVEL:
		case GameState.LOST_LEVEL:
		case GameState.LOST_MINI_GAME_1:
		case GameState.FINISHED_SURVIVAL_GAME:
		case GameState.FINISHED_SUB_MODE_IN_GAME:
			{
				// With RESULT_DIALOG_DELAY 1.0 at 60 frames a second, the dialog opens after about
				// 60 frames in the result state.
				if (m_resultDialogDelay > 0.0f)
				{
					m_resultDialogDelay -= Time.deltaTime;
				}
				else
				{
					// The session is stopped by the dialog's answer: restart or next level here, the
					// way back to the menus in the dialog.
					m_resultDialogDelay = RESULT_DIALOG_DELAY;
					// The session info is refreshed once more so the dialog reads the final
					// values.
					UpdateCurrentSessionInfo();
					ShowDialog(GetResultDialogType());
				}
			}
			break;
		}
	}

	private void PauseGame()
	{
		// The current state is saved before SetState overwrites m_gameState with PAUSED. SetState
		// also stops all game updates for PAUSED.
		m_prevGameState = m_gameState;
		SetState(GameState.PAUSED);
		HandleLoopingGameAudio(false, true);
		AudioManager.SetMusicVolume(0.3f);
	}

	/// <summary>
	/// Only play itself is set up again; every other state keeps what it shows, with updates still
	/// stopped as they were.
	/// </summary>
	private void ResumeGame()
	{
		// The saved state is consumed here, so a second resume without a new pause would find
		// NONE.
		GameState state = m_prevGameState;
		m_prevGameState = GameState.NONE;

		HandleLoopingGameAudio(false, false);
		// Music is turned back up unless the game was paused on a result screen, which keeps it
		// low.
		if (!IsResultState(state))
		{
			AudioManager.SetMusicVolume(1.0f);
		}

		// Only STARTED goes back through SetState, which runs UpdateGame and restarts updates.
		// Other states are assigned directly so their setup, such as appending a survival round
		// time or reopening the lives store, does not run a second time.
		if (state == GameState.STARTED)
		{
			SetState(GameState.STARTED);
		}
		else
		{
			m_gameState = state;
		}
	}

	private bool IsResultState(GameState state)
	{
		// These five states are the ones that wait on the result dialog in Update.
		return (state == GameState.WON_LEVEL ||
		        state == GameState.LOST_LEVEL ||
		        state == GameState.LOST_MINI_GAME_1 ||
		        state == GameState.FINISHED_SURVIVAL_GAME ||
		        state == GameState.FINISHED_SUB_MODE_IN_GAME);
	}

	private Dialog.Type GetResultDialogType()
	{
		Dialog.Type dialogType = Dialog.Type.NONE;
		// Any state without a case here yields Dialog.Type.NONE.
		switch (m_gameState)
		{
		case GameState.WON_LEVEL:
		case GameState.FINISHED_SUB_MODE_IN_GAME:
			dialogType = Dialog.Type.WON_LEVEL;
			break;
		case GameState.LOST_LEVEL:
			// A survival run that is lost shows the survival result, not the quest lose dialog.
			dialogType = (m_gameMode == GameMode.SURVIVAL) ? Dialog.Type.SURVIVAL_RESULT : Dialog.Type.LOSE_LEVEL;
			break;
		case GameState.LOST_MINI_GAME_1:
			dialogType = Dialog.Type.LOSE_MINI_GAME;
			break;
		case GameState.FINISHED_SURVIVAL_GAME:
			dialogType = Dialog.Type.SURVIVAL_RESULT;
			break;
		}
		return dialogType;
	}

	/// <summary>
	/// A hidden dialog of this type is shown again; otherwise a new one is added on top (depth 120).
	/// </summary>
	private void ShowDialog(Dialog.Type dialogType)
	{
		// A return of -1 means no hidden dialog of this type exists.
		int hiddenIndex = m_dialogManager.GetHiddenDialogIndex(dialogType);

		// A level with neither orientation opens the dialog with Orientation.NONE.
		Dialog.Orientation orientation = Dialog.Orientation.NONE;
		if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
		{
			orientation = Dialog.Orientation.HORIZONTAL;
		}
		else if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
		{
			orientation = Dialog.Orientation.VERTICAL;
		}

		if (hiddenIndex == -1)
		{
			m_dialogManager.AddDialog(dialogType, orientation, this, 120);
		}
		else
		{
			m_dialogManager.DisplayDialog(hiddenIndex, orientation);
		}
	}

	private void StopCurrentSession(SessionResultTypeConsequence consequence)
	{
		// The consequence is stored first so that the update and StopSession both carry it.
		m_currentSessionLevelInfo.m_resultTypeConsequence = consequence;
		UpdateCurrentSessionInfo();
		GameTrackingManager.CurrentSession.StopSession(ref m_currentSessionLevelInfo);
	}

	/// <summary>
	/// A tap that ends on the pause button does not count, so pausing does not also go on.
	/// </summary>
	private bool CheckTap()
	{
		bool isTap = false;
		Vector3 actualPosition = Vector3.zero;

		// Only the first touch is checked, and only in its Ended phase, so a held finger counts
		// once, on release.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Ended)
			{
				// The touch is converted to world coordinates, where the button's BoundingRect is
				// compared.
				actualPosition = m_cameraMain.camera.ScreenToWorldPoint(touch.position);
				isTap = true;
			}
		}
		if (isTap)
		{
			if (m_butPause.BoundingRect.Contains(actualPosition))
			{
				isTap = false;
			}
		}
		return isTap;
	}

	/// <summary>
	/// Round won: the transition starts (and the round's bonus time is given), and once it has run
	/// the next round is built.
	/// </summary>
	private void UpdateSurvivalRoundTransition()
	{
		// The NONE check makes AddTime run once per round, on the first frame of
		// FINISHED_SURVIVAL_ROUND.
		if (m_survivalTransition.CurrentState == SurvivalTransition.State.NONE)
		{
			AddTime(SURVIVAL_MODE_ROUND_COMPLETE_TIME_TO_ADD);
			m_survivalTransition.SetState(SurvivalTransition.State.STARTED);
		}

		m_survivalTransition.Update();

		if (m_survivalTransition.CurrentState == SurvivalTransition.State.FINISHED)
		{
			// The transition is set back to NONE before the next round is built, so the following
			// round's bonus and transition start fresh.
			m_survivalTransition.SetState(SurvivalTransition.State.NONE);
			LoadSurvivalGame();
		}
	}

	/// <summary>
	/// Memory levels: taking every candy wins as on any level; running out of time loses.
	/// </summary>
	private void UpdateMiniGameState()
	{
		// Normal levels, and memory levels already decided, skip this check.
		if (!m_isMiniGameLevel || m_miniGameState != MiniGameState.IN_PROGRESS)
		{
			return;
		}

		// Winning is tested first, so a last candy taken on the frame the limit is reached counts
		// as won.
		if (m_collectibleItemManager.LevelWon)
		{
			// Only the mini-game state changes here. The level win itself goes through the same
			// path as any other level.
			m_miniGameState = MiniGameState.WON;
		}
		else if (m_levelTimeElapsed >= MINI_GAME_1_TIME_LIMIT)
		{
			m_miniGameState = MiniGameState.LOST;

			// The looping audio is stopped before the LOST_MINI_GAME_1 state lowers the music and
			// plays the time-up sound.
			HandleLoopingGameAudio(true, false);
			m_currentSessionLevelInfo.m_resultType = SessionResultType.TIME_UP;
			UpdateCurrentSessionInfo();

			SetState(GameState.LOST_MINI_GAME_1);
		}
	}

	bool CheckMatchGame()
	{
		if (m_gameMode == GameMode.QUEST)
		{
			// This is a linear scan of the match levels. Survival mode never matches.
			for (int index = 0; index < GameConstants.MATCH_GAME_LEVELS.Length; ++index)
			{
				if (GameConstants.MATCH_GAME_LEVELS[index] == GamePlayerInfo.CurrentLevelSelected)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The match scene uses the same sprite sheets, so it is loaded directly; it comes back to
	/// "Game" for the level after it.
	/// </summary>
	void LoadMatchGame()
	{
		Application.LoadLevel("MatchingGame");
	}

	void ResetLives()
	{
		// Any lives bought earlier are dropped, and the store's per-round count is zeroed too.
		m_currentLives = m_storeManager.GetCurrentLivesLevel();
		m_currentRoundLivesBought = 0;
		m_storeManager.LivesForRound = 0;
	}

	void HelpInfo()
	{
		// Survival help is requested only in survival mode while m_showSurvivalHelp is still set.
		m_helpInGame.SurvivalHelp = (m_gameMode == GameMode.SURVIVAL && m_showSurvivalHelp);
		m_helpInGame.GetHelpInfo(m_levelInfo.levelOrientation);
	}

	void StopGameTimer(bool stop)
	{
		m_stopGameTimer = stop;
		// Each call restarts the stopped-time count, whether the timer is being stopped or
		// released.
		m_gameTimerStoppedTimeElapsed = 0.0f;

		// The plain clock and the frozen clock are swapped so that exactly one of them shows.
		m_spriteHudTimeIcon.hidden = stop;
		m_spriteHudTimeFreezeIcon.hidden = !stop;
	}

	/// <summary>
	/// Pausing after a survival catch also plays the lost life, from the hero up to the lives HUD;
	/// UpdateGame resumes once it has ended.
	/// </summary>
	void PauseHeroAnimation(bool pause)
	{
		m_pausedHeroAnimation = pause;

		if (null != m_heroCharacter)
		{
			m_heroCharacter.PauseAllAnimation(pause);
			m_heroCharacter.StartUpdate = !pause;
		}

		if (pause)
		{
			// Pausing needs a hero, since the heart starts from the hero's position and flies to
			// the lives sprite.
			m_lifeLostAnim.SetPosition(m_heroCharacter.m_position);
			m_lifeLostAnim.SetHeartHudPosition(m_sprLives.GetPos());
			m_lifeLostAnim.PlayAnim();
		}
		else
		{
			m_lifeLostAnim.ResetAnimationState();
		}
	}

	void PauseAllMonsterAnimation(bool pause)
	{
		m_pausedAllMonsterAnimation = pause;
		// The flag records the pause, and monster updates follow it.
		StopAllMonsterUpdates(pause);
	}

	private void ShowRotateAlert(bool show)
	{
		if (show)
		{
			// Calculate the rotate alert position on screen
			Vector2 rotateAlertPosition = Vector2.zero;
			float rotateDeviceRotation = 0.0f;
			// Vertical levels centre the image at (320, 480) and horizontal levels at (480, 320).
			// The image turns -90 or 90 degrees according to the device's current orientation.
			if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
			{
				rotateAlertPosition.x = 320.0f;
				rotateAlertPosition.y = 480.0f;

				if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					rotateDeviceRotation = -90;
				}
				else
				{
					rotateDeviceRotation = 90;
				}
			}
			else if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
			{
				rotateAlertPosition.x = 480.0f;
				rotateAlertPosition.y = 320.0f;

				if (Input.deviceOrientation == DeviceOrientation.Portrait)
				{
					rotateDeviceRotation = 90;
				}
				else
				{
					rotateDeviceRotation = -90;
				}
			}

			m_rotateAlertImage.SetPos(rotateAlertPosition);
			m_rotateAlertImage.transform.localEulerAngles = new Vector3(0, 0, rotateDeviceRotation);
		}

		// Both sprites are hidden or shown together. A level with neither orientation shows the
		// image at the origin without rotation.
		m_rotateAlertBG.hidden = !show;
		m_rotateAlertImage.hidden = !show;
	}

	public StoreManager StoreManager
	{
		get
		{
			return m_storeManager;
		}
	}

	/// <summary>
	/// Called by the hero UNFREEZE_SHAKE_TIME before a freeze ends: the frozen monsters shake until
	/// they move again.
	/// </summary>
	public void StartUnfreezeShakeAnimationForMonsters()
	{
		// Only enabled monsters shake. Each shake lasts UNFREEZE_SHAKE_TIME and then calls
		// PostMonsterFreezeShake with that monster.
		foreach (MonsterAsset ma in m_monsterAssetList)
		{
			if (ma.Enabled)
			{
				Character character = ma.Character;
				iTween.ShakePosition
				(character.gameObject, iTween.Hash
					("name", "Monster_Shake",
					"x", 3,
					"y", 3,
					"time", UNFREEZE_SHAKE_TIME,
					"oncompletetarget", gameObject,
					"oncomplete", "PostMonsterFreezeShake",
					"oncompleteparams", character)
				);
			}
		}
	}

	/// <summary>
	/// After a shake the monster is put back exactly where it stood.
	/// </summary>
	void PostMonsterFreezeShake(Character character)
	{
		// The shake moves the transform, so the monster is set back to its stored position
		// afterwards.
		character.SetPosition(character.m_position);
	}

	/// <summary>
	/// The teleport: the hero (drawn by m_telePortAnim) shrinks away, moves to the tapped floor and
	/// point kept in m_telePortInformationHash, and grows back there.
	/// </summary>
	private void UpdateTelePortationAnimation()
	{
		if (!m_telePortAppearing)
		{
			// Shrinking from 1.0 at 3 units a second reaches 0 after about 0.33 s. Growing back
			// takes as long, so a teleport takes about 0.67 s.
			m_heroCharacterScale -= Time.deltaTime * TELEPORTATION_SCALE_SPEED;
			if (m_heroCharacterScale <= 0.0f)
			{
				m_heroCharacterScale = 0.0f;

				// The hero stands 15 below his floor's centre, as LoadLevel places him.
				int floor = (int)m_telePortInformationHash["floor"];
				Vector2 position = (Vector2)m_telePortInformationHash["position"];
				// Only y is replaced. The tapped x from the hash is kept.
				position.y = GetFloorPosition(floor - 1).y - 15.0f;
				m_telePortAnim.SetPosition(position);

				m_telePortAppearing = true;
			}
		}
		else
		{
			m_heroCharacterScale += Time.deltaTime * TELEPORTATION_SCALE_SPEED;
			if (m_heroCharacterScale >= 1.0f)
			{
				m_heroCharacterScale = 1.0f;
				EndTelePortationAnimation();
				// The return skips the SetScale below, since EndTelePortationAnimation has already
				// set the scale to 1.
				return;
			}
		}

		m_telePortAnim.SetScale(m_heroCharacterScale);
	}

	private void EndTelePortationAnimation()
	{
		m_telePortAnim.SetScale(1.0f);
		DisableTelePortAnimation();

		// The move flag is cleared before the hero is moved to the stored floor and shown.
		m_bMovingCharacter = false;
		m_heroCharacter.MoveToFloor((int)m_telePortInformationHash["floor"], (Vector2)m_telePortInformationHash["position"]);
		m_heroCharacter.Show(true, false);

		// The hat is spent only after the move, and the floor glow then follows the hero to the
		// new floor.
		UsedTeleportationHat();
		UpdateHeroPresentGlowPosition();
	}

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
		// Three black overlays at depth 74, hidden right after creation.
		m_floorOverlays[0] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		m_floorOverlays[1] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		m_floorOverlays[2] = gtSpriteManager.AddSprite( (int)SpriteSheet.GUI_ASSETS, "flat", 100 - 26 );
		
		m_floorOverlays[0].SetColor( Color.black );
		m_floorOverlays[1].SetColor( Color.black );
		m_floorOverlays[2].SetColor( Color.black );

		HideAllFloorOverlays();

		//ui
		m_spriteHudBg = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "hud_bg", 100 - 24);
		// The HUD bar is stretched to SCREEN_SCALE_X. A 640-wide sprite gets an x scale of 2.
		m_spriteHudBg.SetScale( SCREEN_SCALE_X / m_spriteHudBg.width, 1.0f );

		m_spriteHudCandyIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/candy", 100 - 22);
		m_spriteHudTimeIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/clock", 100 - 22);

		m_spriteHudTimeFreezeIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/clock_frozen", 100 - 22);

		m_bestTrophyIcon = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Hud/trophy", 100 - 22);
		m_bestTrophyIcon.SetScale(0.86f);

		//text
		float scaleToConvert255 = GameConstants.COLOR_MULTIPLIER;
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
			float xScale = SCREEN_SCALE_X / m_sprFloorHeroPresentGlow[ i ].width;
			
			// Flipping element 0 makes the two glows mirror each other vertically.
			float yFlip = 1.0f;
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

		// The backdrop covers 1280 by 1280 around (480, 480), which spans both a horizontal and a
		// vertical layout.
		m_rotateAlertBG.SetScale(SCREEN_SCALE_X / m_rotateAlertBG.width, SCREEN_SCALE_X / m_rotateAlertBG.height);
		m_rotateAlertBG.SetPos( 480, 480f );
		m_rotateAlertBG.hidden = true;

		m_rotateAlertImage = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "rotate_device", 100 - 18 );
		m_rotateAlertImage.hidden = true;

		//Teleportation hat
		int numOfHatElements = m_storeManager.GetMaxUpgradeLevel( PowerupType.TELEPORTATION_HAT );
		m_sprTeleportationHat = new gtSprite[numOfHatElements];
		
		m_sprTeleportationHat[0] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat", 100 - 59 );
		m_sprTeleportationHat[1] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat_1", 100 - 59 );
		m_sprTeleportationHat[2] = gtSpriteManager.AddSprite( (int)SpriteSheet.GAME_ASSETS, "powerup_teleportation_hat_2", 100 - 59 );
		
		// Every hat sprite in the array starts hidden.
		for(int g=0;g<numOfHatElements;g++)
		{
			m_sprTeleportationHat[ g ].hidden = true;
		}
		
		m_dynTextTeleportationHatRemainingTimer = new DynamicText( FontName.HUD_FONT, textColour );

		m_lifeLostAnim = new LifeAnimation();
	}
	private void SetState( GameState state )
	{
		m_gameState = state;
		
		// Every non-play state listed here stops the game's updates. STARTED re-enables them,
		// while NONE, INITIALISING and WON_GAME leave them as they are.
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
	
		switch( m_gameState )
		{
		case GameState.INITIALISING:
			{
			}
			break;
		case GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT:
			{
				// The highlight sub-state restarts, so HandleFloorHighlight runs from its
				// beginning. Notifications paused by the rotate alert are let through again.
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
				// UpdateGame runs once before updates are re-enabled.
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
				// A survival loss still records the final round's time, as the finished states do.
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
					// The transition is laid out for the current orientation and screen bounds
					// each time a round ends.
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
					// Horizontal levels use a fixed centre of (480, 320). Vertical levels use half
					// the screen bounds, so a 640 by 960 bound gives (320, 480).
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
					
					// The rating info is refreshed each time the lives store opens.
					GameRatingManager.UpdateAllGameRatingInfo();
				}
			}
			break;

		case GameState.ROTATE_DEVICE_ALERT:
			{
				// Notifications are held back while the alert is shown, and resumed when the floor
				// highlight starts.
				NotificationManager.Instance.PauseNotificationDisplay(true);
				ShowRotateAlert( true );
			}
			break;
		}
	}
	/// <summary>
	/// Replays the loaded level in place. Lives, the orientation change count and the level layout
	/// are kept, while timers, characters, doors, hiding spots, power-ups and scores go back to
	/// their start values.
	/// </summary>
	private void RestartGame()
	{
		if( null != m_heroWinLevelAnim )
		{
			m_heroWinLevelAnim.Reset();
			m_heroWinLevelAnim.Stop();
		}
		
		m_levelTimeElapsed = 0.0f;
		
		m_levelTimer = SURVIVAL_MODE_TIME;
		
		m_levelWarningTimeElapsed = 0.0f;
		
		HandleLoopingGameAudio( true, false );
		
		
		m_timeScaleUp = true;
		m_timeIconCurrentScaleValue = 1.0f;

		// Night mode is enabled again from the level info before its state is initialised.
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
		
		// Only enabled monsters are restarted; null entries are skipped.
		if( m_monsterAssetList != null )
		{
			foreach( MonsterAsset monster in m_monsterAssetList )
			{
				if( monster != null &&
					monster.Enabled )
				{
					monster.Character.RestartLevel();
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
				
				// Only the spots added so far are walked, and only the enabled ones restart.
				int hidingSpotAddCount = hidingSpotAsset.CurrentAddedCount;
				for(int h=0;h<hidingSpotAddCount;h++)
				{
					HidingSpotInfo hidingSpotInfo = hidingSpotAsset.GetHidingSpotInfo( h );
					if( hidingSpotInfo != null &&
						hidingSpotInfo.Enabled )
					{
						hidingSpotInfo.HidingSpot.RestartLevel();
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
		
		// Memory levels restart with the sugar rush effect on the hero, as they are set up.
		if(m_isMiniGameLevel)
		{
			StartPowerupEffect(true,PowerupType.SUGAR_RUSH,EffectType.SUGAR_RUSH_POWERUP_COLLECTED,true,true,m_heroCharacter.m_position);
			
			m_heroCharacter.UpdatePowerupEffect(false);
		}
		
		m_miniGameState = MiniGameState.IN_PROGRESS;
		
		// The state changes part way through the method. The assignments after it still run before
		// the next frame.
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
	/// Prepares for loading a different level or a new run. All per-level state is cleared, lives
	/// are reset through ResetLives, and m_gameState is left for the caller to set.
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
		// The looping sound is stopped directly, and its flag is cleared, so the warning can play
		// again on the next level.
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
		// Cleared here, so a memory level must be marked again when it is loaded.
		m_isMiniGameLevel = false;
		
		m_survivalRoundsCompleted = 0;
		
		m_miniGameState = MiniGameState.NONE;

		ShowDoorHighlight( false, Vector2.zero, Vector2.zero );
		
		// Collectibles stay still until play restarts them.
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
		
		// Only a full reset zeroes the orientation count. Survival rounds keep it.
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
	/// With resetAll, this is a full ResetLevel. Without it, the reset runs between survival rounds
	/// and keeps lives, the survival clock, m_levelTimeElapsed, the completed-round count, the
	/// no-power-up score and the orientation count, while the round-bought lives are zeroed.
	/// </summary>
	private void ResetSurvivalLevel( bool resetAll )
	{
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
			
			// resetAll is always false in this branch.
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
			
			// Lives bought this round are no longer counted as this round's, though they stay in
			// m_currentLives.
			m_currentRoundLivesBought = 0;
			
			m_storeManager.LivesForRound = 0;
		}
		
		if( m_lifeLostAnim != null)
		{
			m_lifeLostAnim.ResetAll();
		}
		
		if( m_livesStorePopup != null )
		{
			m_livesStorePopup.Show( false, LevelOrientation.NONE );
		}
	}
	
	private void LoadNextLevel()
	{
		// The level is fully reset before LoadLevel reads the level selected by the dialog.
		ResetLevel();
		
		SetState( GameState.INITIALISING );
		
		LoadLevel();
	}
	private void LoadSurvivalGame()
	{
		// The orientation is saved before RemoveAllInfo clears the level info, and is put back so
		// the next round's LoadLevel starts from the same orientation.
		LevelOrientation levelOrientation = m_levelInfo.levelOrientation;
		ResetSurvivalLevel( false );
		
		if( m_levelInfo != null )
		{
			m_levelInfo.RemoveAllInfo();
		}
		
		m_levelInfo.levelOrientation = levelOrientation;
		SetState( GameState.INITIALISING );
		
		LoadLevel();
	}
	private void LoadNewSurvivalGame()
	{
		// A new run resets everything, including lives, and then drops every recorded round time.
		ResetLevel();
		if( m_levelInfo != null )
		{
			m_levelInfo.RemoveAllInfo();
		}
		
		if( m_survivalRoundsTime != null )
		{
			m_survivalRoundsTime.Clear();
		}

		// The new run gets a fresh session record and tracking session before its first round is
		// loaded.
		m_currentSessionLevelInfo.ResetValues();
		
		GameTrackingManager.AddSession();
		GameTrackingManager.CurrentSession.StartSession(); 

		SetState( GameState.INITIALISING );
		
		LoadLevel();		
	}
}
