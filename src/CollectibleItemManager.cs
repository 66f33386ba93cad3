/*
 * Places candies and powerups on a grid of spawn points, where each point index encodes a floor
 * and a slot on that floor, and tracks how many have been collected. SetLevelInfo, which needs
 * Start to have created the lists, computes per-level limits, builds a shuffled list of free
 * points and turns on Update. In quest and survival mode, Update then spawns a new candy wave each
 * time none are present, and it runs the powerup spawn and visibility timers. A point moves from
 * m_availablePositionsList to m_occupiedPositionsList when an item is placed, and back when
 * RemoveCandyFromPool or RemovePowerup frees it; m_candiesPresentInFloor counts the items on each
 * floor, the powerup included. Candies are pooled CollectibleItem objects reused by sprite file,
 * while the powerup object is destroyed each time it is removed, and the three reset methods clear
 * this state to different degrees.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectibleItemManager : MonoBehaviour {

	/// <summary>
	/// Used both as the number of candy sprite variants (candy_1 to candy_10 in GetRandomCandyFile)
	/// and as a level bound and goal bound in UpdateLevelCollectibleItemInfo.
	/// </summary>
	private const int			MAX_CANDY_COUNT 								= 10;
	/// <summary>
	/// Seconds without a powerup before AddPowerup runs; this time is counted only while no powerup
	/// is present and none is flagged as collected.
	/// </summary>
	private const float 		POWERUP_SPAWN_FREQUENCY 						= 7.0f;
	/// <summary>
	/// Seconds a spawned powerup stays before Update removes it; it starts blinking at 12 seconds.
	/// </summary>
	private const float			POWERUP_SPAWNED_VISIBLE_DURATION				= 20.0f;
	public GameObject 			collectibleItemPrefab;
	private StoreManager 		m_storeManager;
	/// <summary>
	/// AddBonus indexes this by the candy basket upgrade level, so levels 0, 1 and 2 give 5, 10 or
	/// 15 bonus candies.
	/// </summary>
	public int[] 				BONUS_CANDIES_TO_ADD 							= new int[] { 5, 10, 15 }; //number of candies to add if player has the candy basket powerup

	/// <summary>
	/// Quest goal that LevelWon compares with m_candiesCollected; the survival partial reset keeps
	/// it.
	/// </summary>
	public int 					m_totalCandiesToCollectThisLevel;
	public int 					m_floorCount;
	public float 				m_floorHeight;
	/// <summary>
	/// Equals the length of the X array for the orientation: 4 when horizontal, 2 when vertical.
	/// </summary>
	public int 					m_totalSpawnPointsPerFloor;
	public int 					m_totalSpawnPointsThisLevel;
	/// <summary>
	/// Cap on the number of candies spawned in one wave, set by UpdateLevelCollectibleItemInfo or
	/// its tutorial variant.
	/// </summary>
	public int 					m_maxCandiesVisibleInThisLevel;
	/// <summary>
	/// Per-floor cap enforced by ApplyPlacementRules and GetAvailableSlotsForCandySpawn.
	/// </summary>
	public int 					m_maxCandiesThatCanSpawnPerFloor;
	public CollectibleItem 		m_powerupItem;
	/// <summary>
	/// AddCandyFromPool sorts this list by sprite file on every call, so an index into it, such as
	/// the one RemoveCandyFromPool takes, stays valid only until the next candy is added.
	/// </summary>
	public List<CollectibleItem>m_candiesPoolList;

	/// <summary>
	/// Candies on screen; UpdateCandySpawn starts a new wave only when this is zero.
	/// </summary>
	public int 					m_candiesPresent;
	/// <summary>
	/// Running total used for the quest goal; RestartLevel and full resets clear it, but the
	/// survival partial reset does not.
	/// </summary>
	private int 				m_candiesCollected;
	/// <summary>
	/// Candies collected in the current wave; zero together with no candies present marks the start
	/// of a new wave.
	/// </summary>
	public int 					m_candiesCollectedThisLevel;
	private int 				m_bonusCandiesCollected;	//candies accumulated when player has the candy basket powerup
	public bool 				m_powerupPresent;
	/// <summary>
	/// Once true, Update spawns no further powerup until ResetPowerupTakenInfo or a reset clears
	/// it.
	/// </summary>
	public bool 				m_powerupCollected;
	public int 					m_powerupsCollected;

	/// <summary>
	/// Free spawn point indices, where index = floor * m_totalSpawnPointsPerFloor + slot; items are
	/// always taken from the front.
	/// </summary>
	public List<int>			m_availablePositionsList;
	public List<int> 			m_occupiedPositionsList;
	/// <summary>
	/// One count per floor, covering both candies and the powerup currently on that floor.
	/// </summary>
	public List<int>			m_candiesPresentInFloor;

	private GameMode 			m_gameMode;
	private int 				m_level;
	private LevelOrientation 	m_levelOrientation;
	private bool 				m_startUpdate;
	private bool 				m_respawn;
	private bool 				m_isTutorial;
	private TutorialInfo 		m_tutorialInfo;
	private bool 				m_survivalRoundComplete;
	private bool				m_isMiniGameLevel;
	//powerup info
	private float[] 			m_horizontalCandyPowerupSpawnPointX 			= new float[] {240, 400, 560, 720};
	/// <summary>
	/// Like the horizontal array above, this array's length is the number of slots per floor, here
	/// on vertical levels.
	/// </summary>
	private float[] 			m_verticalCandyPowerupSpawnPointX 				= new float[] {240, 400};
	/// <summary>
	/// Compared with m_level in IsPowerupToBeShownForThisLevel, whatever the game mode.
	/// </summary>
	private int[]				m_powerupsNotPresentInTheseQuestLevels			= new int[] {1,2};
	private float				m_powerupDurationVisible;
	private float				m_powerupVisibleTimeElapsed;
	private float				m_powerupSpawnTimeDuration;
	private float				m_powerupSpawnedTimeElapsed;
	/// <summary>
	/// Counts the powerups chosen by GetRandomPowerup; in survival the third one is a candy basket,
	/// and the count then restarts.
	/// </summary>
	private int 				m_powerupsSpawnedSinceCandyBasketPowerup;
	/// <summary>
	/// Keeps ShowRemovalWarning(true) from being sent more than once for each spawned powerup.
	/// </summary>
	private bool				m_startedBlinkingPowerup;
	//effect related
	private EffectManager 		m_effectManager;
	private GameObject 			m_effectPrefab;
	
	
	private CollectibleItemManager () {}

	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
		// SetLevelInfo and the reset methods clear m_candiesPresentInFloor and read the pool, so
		// Start must have run before any of them.
		m_candiesPoolList					= new List<CollectibleItem>();
		m_powerupItem 						= null;
		m_candiesPresentInFloor				= new List<int>();
		m_startUpdate						= false;
		m_powerupDurationVisible			= POWERUP_SPAWNED_VISIBLE_DURATION;	//  20.0 seconds powerup is visible clock restarts on respawn
		m_powerupSpawnTimeDuration			= POWERUP_SPAWN_FREQUENCY;			//	7.0 seconds between powerup spawns
		m_powerupVisibleTimeElapsed			= 0.0f;
		m_powerupSpawnedTimeElapsed			= 0.0f;
		m_powerupCollected 					= false;
		m_survivalRoundComplete 			= false;
		m_powerupsSpawnedSinceCandyBasketPowerup	= 0;
		m_startedBlinkingPowerup			= false;
		m_storeManager = StoreManager.Instance;
	}
	
	/// <summary>
	/// Setting this also forwards the flag to every pooled candy and to the powerup; writing the
	/// field directly, as RestartLevel and SetLevelInfo do, does not.
	/// </summary>
	public bool StartUpdate {
		get { return m_startUpdate; }
		set { 
			m_startUpdate = value;
			
			foreach ( CollectibleItem item in m_candiesPoolList) {
				if ( null != item ) {
					item.StartUpdate = value;
				}
			}
			
			if ( null != m_powerupItem ) {
				m_powerupItem.StartUpdate = value;
			}
		}
	}

	void Update () {
		if ( !m_startUpdate ) {
			return;
		}

		// Tutorial candies are placed once by SetupCollectibleItemsInTutorialLevel, so no wave
		// spawning happens here; the powerup timers below still run.
		if ( m_isTutorial ) {
		}
		else if ( m_gameMode == GameMode.QUEST ) {
			UpdateCandySpawn( false, false );
		}
		else if ( m_gameMode == GameMode.SURVIVAL ) {
			// Survival passes true, so the wave size ignores the candy goal.
			UpdateCandySpawn( true, false );
		}

		if ( m_powerupPresent ) {
			m_powerupVisibleTimeElapsed			+= Time.deltaTime;
			// Example: a powerup that appears at 0 s starts blinking at 12 s and is removed at 20
			// s unless it has been collected.
			float blinkStartTime				= 12.0f;

			if ( m_powerupVisibleTimeElapsed >= blinkStartTime && !m_startedBlinkingPowerup ) {
				m_startedBlinkingPowerup		= true;
				m_powerupItem.ShowRemovalWarning( true );
			}

			// The VISIBLE check skips removal when the item is in any other state.
			if ( m_powerupVisibleTimeElapsed >= m_powerupDurationVisible && m_powerupItem.m_state == CollectibleState.VISIBLE ) {
				m_startedBlinkingPowerup		= false;
				m_powerupItem.ShowRemovalWarning( false );
				RemovePowerup( CollectibleState.NOT_VISIBLE );
			}
		}
		else if ( !m_powerupCollected && IsPowerupToBeShownForThisLevel() ) {
			// The countdown runs only while no collected powerup is still flagged, and never on
			// mini-game levels or the listed levels.
			m_powerupSpawnedTimeElapsed			+= Time.deltaTime;

			// A free point is required because AddPowerup takes the first entry of
			// m_availablePositionsList.
			if ( m_powerupSpawnedTimeElapsed >= m_powerupSpawnTimeDuration && m_availablePositionsList.Count > 0 ) {
				m_powerupSpawnedTimeElapsed		= 0.0f;
				AddPowerup();
			}
		}
	}

	/// <summary>
	/// Full teardown: pooled candies are kept but marked free, the powerup is removed, and all
	/// counters and level info are cleared.
	/// </summary>
	public void ResetLevel() {
		HideAllCollectibles();
		RemovePowerup( CollectibleState.NOT_VISIBLE );

		if ( null != m_powerupItem ) {//powerup destroy for the level
			Destroy( m_powerupItem.gameObject );
		}

		//variables
		m_totalCandiesToCollectThisLevel 		= 0;
		m_floorCount 							= 0;
		m_floorHeight 							= 0;
		m_totalSpawnPointsPerFloor				= 0;
		m_totalSpawnPointsThisLevel 			= 0;
		m_maxCandiesVisibleInThisLevel 			= 0;
		m_maxCandiesThatCanSpawnPerFloor		= 0;
		m_candiesPresent 						= 0;
		m_candiesCollected 						= 0;
		m_candiesCollectedThisLevel 			= 0;
		m_bonusCandiesCollected					= 0;
		m_powerupPresent 						= false;
		m_powerupsCollected 					= 0;
		m_powerupsSpawnedSinceCandyBasketPowerup = 0;
		m_gameMode								= GameMode.NONE;
		m_level 								= -1;
		m_levelOrientation 						= LevelOrientation.NONE;
		m_startUpdate 							= false;
		m_respawn 								= false;
		m_survivalRoundComplete					= false;
		m_powerupVisibleTimeElapsed				= 0.0f;
		m_powerupSpawnedTimeElapsed				= 0.0f;
		m_powerupCollected						= false;
		m_startedBlinkingPowerup				= false;
		//containers
		m_availablePositionsList.Clear();
		m_occupiedPositionsList.Clear();
		m_candiesPresentInFloor.Clear();
		// With floor count zero and orientation NONE, this rebuild leaves no spawn points, so
		// SetLevelInfo must run before candies can spawn again.
		SetupCollectibleItemPositionLists();
	}

	public void ResetSurvivalLevel( bool fullReset ) {
		UpdateLevelCollectibleItemInfo();

		if ( fullReset ) {
			ResetLevel();
		}
		else {
			// The partial reset keeps m_candiesCollected, m_bonusCandiesCollected, the candy goal
			// and the basket counter, so survival totals carry over from round to round.
			HideAllCollectibles();
			RemovePowerup( CollectibleState.NOT_VISIBLE );

			if ( null != m_powerupItem ) {//powerup destroy for the level
				Destroy( m_powerupItem.gameObject );
			}
			
			m_floorCount 							= 0;
			m_floorHeight 							= 0;
			m_totalSpawnPointsPerFloor				= 0;
			m_totalSpawnPointsThisLevel 			= 0;
			m_maxCandiesVisibleInThisLevel 			= 0;
			m_maxCandiesThatCanSpawnPerFloor		= 0;
			m_candiesPresent 						= 0;
			m_candiesCollectedThisLevel 			= 0;
			m_powerupPresent 						= false;
			m_powerupsCollected 					= 0;
			m_gameMode								= GameMode.NONE;
			m_level 								= -1;
			m_levelOrientation 						= LevelOrientation.NONE;
			m_startUpdate 							= false;
			m_respawn 								= false;
			m_survivalRoundComplete					= false;
			m_powerupVisibleTimeElapsed				= 0.0f;
			m_powerupSpawnedTimeElapsed				= 0.0f;
			m_powerupCollected						= false;
			m_startedBlinkingPowerup				= false;
			//containers
			m_availablePositionsList.Clear();
			m_occupiedPositionsList.Clear();
			m_candiesPresentInFloor.Clear();
			SetupCollectibleItemPositionLists();
		}
	}

	/// <summary>
	/// Only flags items Available so that AddCandyFromPool can reuse them; the callers clear the
	/// counters.
	/// </summary>
	private void HideAllCollectibles() {
		int candyCount = m_candiesPoolList.Count;
		
		if ( candyCount > 0 ) {
			for ( int i = 0; i < candyCount; i++ ) {
				CollectibleItem item = m_candiesPoolList[i];
				
				if ( null != item ) {
					item.Available = true;
				}
			}
		}
	}

	//quest level restarted
	public void RestartLevel() {
		// Keeps the mode, level, floors and orientation given to SetLevelInfo, and rebuilds the
		// limits and positions from them.
		HideAllCollectibles();
		RemovePowerup( CollectibleState.NOT_VISIBLE );

		m_candiesPresent 						= 0;
		m_candiesCollected 						= 0;
		m_candiesCollectedThisLevel				= 0;
		m_bonusCandiesCollected					= 0;
		m_powerupPresent 						= false;
		m_powerupsCollected 					= 0;
		// Sets the field directly, so the pooled items keep their own StartUpdate flags.
		m_startUpdate 							= true;
		m_respawn 								= false;
		m_powerupVisibleTimeElapsed				= 0.0f;
		m_powerupSpawnedTimeElapsed				= 0.0f;
		m_powerupCollected						= false;
		m_powerupsSpawnedSinceCandyBasketPowerup= 0;
		m_availablePositionsList.Clear();
		m_occupiedPositionsList.Clear();
		m_candiesPresentInFloor.Clear();
		m_survivalRoundComplete 				= false;
		// A tutorial restart places its candies again at once; other levels wait for Update to
		// spawn a wave.
		if ( m_isTutorial ) {
			SetupCollectibleItemsInTutorialLevel();
		}
		else {
			UpdateLevelCollectibleItemInfo();
			SetupCollectibleItemPositionLists();
		}
	}

	public bool LevelWon {
		get 
		{
			bool levelWon = false;

			// Quest is won when a nonzero goal is met exactly; survival is won once
			// UpdateCandySpawn has flagged the round complete after its wave was cleared.
			if ( m_gameMode == GameMode.QUEST ) {
				levelWon = ( m_totalCandiesToCollectThisLevel != 0 && m_candiesCollected != 0 &&
					(m_totalCandiesToCollectThisLevel == m_candiesCollected) );
			}
			else if ( m_gameMode == GameMode.SURVIVAL ) {
				levelWon = m_survivalRoundComplete;
			}
			return levelWon;
		}
	}
	
	public bool PowerupVisible {
		get { return m_powerupPresent; }
	}
	
	public Rect GetPowerupRect() {
		Rect powerupRect = new Rect();
		
		// The rect is centred on the powerup position: position (400, 300) with a 64x64 sprite
		// gives x 368, y 268. With no powerup, an empty Rect is returned; Unity's implicit bool
		// test is false for a destroyed object.
		if ( m_powerupItem ) {
			powerupRect.x = m_powerupItem.m_position.x - (m_powerupItem.m_sprite.width * 0.5f);
			powerupRect.y = m_powerupItem.m_position.y - (m_powerupItem.m_sprite.height * 0.5f);
			powerupRect.width = m_powerupItem.m_sprite.width;
			powerupRect.height = m_powerupItem.m_sprite.height;
		}

		return powerupRect;
	}

	public Vector2 PowerupPosition {
		get 
		{
			if ( null != m_powerupItem ) {
				return m_powerupItem.m_position;
			}
			return Vector2.zero;
		}
	}

	/// <summary>
	/// Only stores the references; AddPowerup uses them to play the spawn effect and skips the
	/// effect while the manager is null.
	/// </summary>
	public void SetEffectManager( ref EffectManager effectManager, ref GameObject effectPrefab ) {
		m_effectManager		= effectManager;
		m_effectPrefab		= effectPrefab;
	}

	/// <summary>
	/// Stores the level data, sets up per-level limits and spawn points, placing tutorial candies
	/// right away, and then enables Update.
	/// </summary>
	public void SetLevelInfo( GameMode gameMode, int levelIndex, int candiesToCollect, int floors, 
	                          LevelOrientation orientation, bool isTutorial, TutorialInfo tutorialInfo, bool isMiniGameLevel ) {
		m_gameMode								= gameMode;
		m_level 								= levelIndex;
		m_levelOrientation 						= orientation;
		m_floorCount 							= floors;
		m_totalCandiesToCollectThisLevel 		= candiesToCollect;
		m_isTutorial							= isTutorial;
		m_tutorialInfo							= tutorialInfo;
		m_isMiniGameLevel						= isMiniGameLevel;

		if ( candiesToCollect == 0 ) {

		}

		if ( m_isTutorial ) {
			UpdateTutorialLevelCollectibleItemInfo();
			SetupCollectibleItemsInTutorialLevel();
		}
		else {
			UpdateLevelCollectibleItemInfo();
			SetupCollectibleItemPositionLists();
		}

		m_startUpdate = true;
	}

	//using the level info, we need to do some calculations first
	private void UpdateLevelCollectibleItemInfo() {
		if  ( m_gameMode == GameMode.QUEST ) {
			// Mini-game levels use fixed limits whatever their level index.
			if ( m_isMiniGameLevel ) {
				m_maxCandiesVisibleInThisLevel 			= 3;
				m_maxCandiesThatCanSpawnPerFloor 		= 2;
			}
			else {
				if ( m_level >= 0 && m_level < 5 ) {
					m_maxCandiesVisibleInThisLevel 			= 2;
					m_maxCandiesThatCanSpawnPerFloor 		= 2;
				}
				else if ( m_level >= 5 && m_level < MAX_CANDY_COUNT ) {
					m_maxCandiesVisibleInThisLevel 			= 4;
					m_maxCandiesThatCanSpawnPerFloor 		= 1;
				}
				else if ( m_level >= MAX_CANDY_COUNT && m_level < 15 ) {
					m_maxCandiesVisibleInThisLevel 			= 6;
					m_maxCandiesThatCanSpawnPerFloor 		= 1;
				}
				else if ( m_level >= 15 ) {
					// From level 15 the wave size is random, and Random.Range with ints excludes
					// the upper bound. Example: horizontal with 3 floors gives min 3 and max 3 * 3
					// = 9, so 3 to 8 candies; if the goal is 10 or fewer, max becomes 5, giving 3
					// or 4.
					int minCandyToCollect		= m_floorCount;
					int maxCandyToCollect		= 0;
					
					if ( m_levelOrientation == LevelOrientation.HORIZONTAL ) {
						maxCandyToCollect		= m_floorCount * (m_horizontalCandyPowerupSpawnPointX.Length - 1);
					}
					else if ( m_levelOrientation == LevelOrientation.VERTICAL ) {
						// Example: vertical with 2 floors gives max 2 * 2 - 1 = 3, so Range(2, 3)
						// always yields 2.
						maxCandyToCollect		= (m_floorCount * m_verticalCandyPowerupSpawnPointX.Length) - 1;
					}
					
					if ( m_totalCandiesToCollectThisLevel <= MAX_CANDY_COUNT ) {
						maxCandyToCollect = 5;
					}
					
					m_maxCandiesVisibleInThisLevel = UnityEngine.Random.Range( minCandyToCollect, maxCandyToCollect );
					
					if ( m_levelOrientation == LevelOrientation.HORIZONTAL ) {
						m_maxCandiesThatCanSpawnPerFloor = 3;
					}
					else {
						m_maxCandiesThatCanSpawnPerFloor = 2;
					}
				}
			}
		}
		else if ( m_gameMode == GameMode.SURVIVAL ) {
			if ( m_levelOrientation == LevelOrientation.HORIZONTAL ) {
				m_maxCandiesVisibleInThisLevel 			= UnityEngine.Random.Range( 13, 19 );	//+1 because upper range is not inclusive
				m_maxCandiesThatCanSpawnPerFloor 		= 3;
			}
			else if ( m_levelOrientation == LevelOrientation.VERTICAL ) {
				m_maxCandiesVisibleInThisLevel 			= UnityEngine.Random.Range( 10, 13 );//+1 becuase upper range is not inclusive
				m_maxCandiesThatCanSpawnPerFloor 		= 2;
			}
		}
	}
	
	/// <summary>
	/// Tutorial levels use fixed limits.
	/// </summary>
	private void UpdateTutorialLevelCollectibleItemInfo() {
		m_maxCandiesVisibleInThisLevel 					= 3;
		m_maxCandiesThatCanSpawnPerFloor 				= 2;
	}

	/// <summary>
	/// Rebuilds the spawn point list from the floor count and orientation, then shuffles it so that
	/// waves take points in random order. Example: horizontal with 3 floors gives 12 points,
	/// indices 0 to 11. m_candiesPresentInFloor must already exist.
	/// </summary>
	public void SetupCollectibleItemPositionLists() {
		// The two position lists are created only when both are null.
		if ( null == m_availablePositionsList && null == m_occupiedPositionsList ) {
			m_availablePositionsList				= new List<int>();
			m_occupiedPositionsList					= new List<int>();
		}

		m_availablePositionsList.Clear();
		m_occupiedPositionsList.Clear();
		m_candiesPresentInFloor.Clear();

		for ( int floorIndex = 0; floorIndex < m_floorCount; floorIndex++ ) {
			m_candiesPresentInFloor.Add( 0 );
		}	

		m_totalSpawnPointsThisLevel						= 0;

		switch ( m_levelOrientation ) {
			case LevelOrientation.HORIZONTAL:
			{
				m_totalSpawnPointsPerFloor 				= m_horizontalCandyPowerupSpawnPointX.Length;
			}
			break;
			case LevelOrientation.VERTICAL:
			{
				m_totalSpawnPointsPerFloor 				= m_verticalCandyPowerupSpawnPointX.Length;
			}
			break;
		}

		m_totalSpawnPointsThisLevel						= m_totalSpawnPointsPerFloor * m_floorCount;

		for ( int i = 0; i < m_totalSpawnPointsThisLevel; i++ ) {
			m_availablePositionsList.Add( i );
		}

		ShuffleList( ref m_availablePositionsList, 3 ); //arbitrary value
	}

	/// <summary>
	/// Tutorial variant: positions come from the tutorial's candy list, in that list's order and
	/// unshuffled, and all of its candies are placed at once.
	/// </summary>
	private void SetupCollectibleItemsInTutorialLevel() {
		if ( null == m_availablePositionsList && null == m_occupiedPositionsList ) {
			m_availablePositionsList			= new List<int>();
			m_occupiedPositionsList				= new List<int>();
		}

		m_availablePositionsList.Clear();
		m_occupiedPositionsList.Clear();
		m_candiesPresentInFloor.Clear();

		for ( int floorIndex = 0; floorIndex < m_floorCount; floorIndex++ ) {
			m_candiesPresentInFloor.Add(0);
		}
		
		m_totalSpawnPointsThisLevel				= 0;

		switch( m_levelOrientation ) {
			case LevelOrientation.HORIZONTAL:
			{
				m_totalSpawnPointsPerFloor		= m_horizontalCandyPowerupSpawnPointX.Length;
			}
			break;
			case LevelOrientation.VERTICAL:
			{
				m_totalSpawnPointsPerFloor		= m_verticalCandyPowerupSpawnPointX.Length;
			}
			break;
		}
		
		m_totalSpawnPointsThisLevel				= m_totalSpawnPointsPerFloor * m_floorCount;
		
		foreach ( CandyInfo candyInfo in m_tutorialInfo.CandyInfoList ) {
			int floor 					= candyInfo.Floor - 1;//candy info index is 1 based, therefore we need to convert to 0 based
			// Example: floor 2, position 3 on a horizontal level gives (1 * 4) + 2 = 6.
			int positionIndex  			= ( floor * m_totalSpawnPointsPerFloor ) + ( candyInfo.PositionIndex - 1 );
			
			// Per-floor counts are raised here, so the spawn loop below does not raise them again,
			// unlike UpdateCandySpawn.
			m_candiesPresentInFloor[floor] += 1;
			m_availablePositionsList.Add( positionIndex );
		}

		// Each SetInfo call takes the front of m_availablePositionsList, so candies land in the
		// tutorial list's order.
		for ( int i = 0; i < m_tutorialInfo.CandyInfoList.Count; i++ ) {
			string spriteFile				= GetRandomCandyFile();
			CollectibleItem item			= AddCandyFromPool( spriteFile );
			SetInfo( ref item );
		}
	}
								
	public static void PrintList( List<int> list, string strInfo ) {
		string info = strInfo;
		
		if ( 0 == list.Count ) {
			info += " EMPTY";
		}
		else {
			for ( int i = 0; i < list.Count; i++ ) {
				info += ( list[i] + " " );
			}
		}
	}
	

	/// <summary>
	/// Swaps each element with a random partner, repeated over nTimes passes. The int Range upper
	/// bound is exclusive, so the partner index runs from 0 to nCount - 2; an empty list is left
	/// unchanged.
	/// </summary>
	public static void ShuffleList( ref List<int> toShuffleList, int nTimes ) {
		int nCount = toShuffleList.Count;
		
		for ( int i = 0; i < nTimes; i++ ) {
			for ( int j = 0; j < nCount; j++ ) {
				int nSwapIndexA		= j;
				int nSwapIndexB		= UnityEngine.Random.Range( 0, nCount - 1 );
				
				int nValue			= toShuffleList[ nSwapIndexA ];
				toShuffleList[ nSwapIndexA ]	= toShuffleList[ nSwapIndexB ];
				toShuffleList[ nSwapIndexB ] 	= nValue; 
			}
		}
	}
	
	/// <summary>
	/// Range(1, 1000) yields 1 to 999, and mod 10 plus 1 maps that to 1 to 10; for example, 437
	/// gives 8, so "candy_8".
	/// </summary>
	private string GetRandomCandyFile() {
		string spriteFile		= "candy_";
		int randomNum 			= UnityEngine.Random.Range( 1, 1000 );
		int selectedCandy		= ( randomNum % MAX_CANDY_COUNT ) + 1;
		spriteFile				+= selectedCandy;
		
		return spriteFile;
	}
	
	//instantiate a candy only if the current candy in the pool is already in use
	//need to set location and speed
	private CollectibleItem AddCandyFromPool( string spriteFile ) {
		
		// This sort runs on every call and reorders the pool, which changes the indices
		// RemoveCandyFromPool uses.
		m_candiesPoolList.Sort( delegate( CollectibleItem item1, CollectibleItem item2 ) {
			return item1.m_spritefile.CompareTo( item2.m_spritefile );
		} );
		
		CollectibleItem candy = null;
		
		if ( null != m_candiesPoolList ) {
			foreach ( CollectibleItem item in m_candiesPoolList ) {
				// The first free item with the same sprite file is reused; the returned candy
				// still needs SetInfo to be placed and shown.
				if ( null != item && spriteFile == item.m_spritefile && item.Available ) {
					candy = item;
					break;
				}
			}

			if ( null == candy ) {
				// With no free match, a new item gets its own sprite, parented to it, and joins
				// the pool.
				GameObject go		= (GameObject)Instantiate( collectibleItemPrefab );
				candy 				= (CollectibleItem)go.GetComponent( "CollectibleItem" );
				
				candy.m_spritefile	= spriteFile;
				candy.m_sprite 		= gtSpriteManager.AddSprite( (int) SpriteLayer.ITEM, spriteFile, 20 );
				candy.m_sprite.gameObject.transform.parent = candy.gameObject.transform;
				
				m_candiesPoolList.Add( candy );
			}
		}
		
		return candy;
	}

	/// <summary>
	/// Places a pooled candy on the next free point and starts it moving; it leaves
	/// m_candiesPresentInFloor to the callers.
	/// </summary>
	private void SetInfo( ref CollectibleItem item ) {
		if ( null != item ) {
			item.m_position 			= GetUniqueItemPosition( ref item.m_spawnPointIndex );
			
			// When no point is free, GetUniqueItemPosition leaves the index unchanged and returns
			// (0, 0), so the floor keeps its earlier value.
			if ( item.m_spawnPointIndex != -1 ) {
				item.m_floor 				= item.m_spawnPointIndex / m_totalSpawnPointsPerFloor;
			}
			
			item.m_sprite.SetPos( item.m_position );
			item.m_state				= CollectibleState.VISIBLE;
			
			m_candiesPresent++;
			
			// Naming index across the level: with 4 collected and this being the second on screen,
			// it is 4 + 2 = 6.
			int nAbsoluteCandyIndex = m_candiesCollected + m_candiesPresent;
			
			item.name 					= "Collectible Item -> File = " + item.m_spritefile + " Floor: " + item.m_floor + " Index = " + nAbsoluteCandyIndex;
			item.m_sprite.name 			= "Collectible Item - Candy - " + nAbsoluteCandyIndex + " File = " + item.m_spritefile;
			item.Available 				= false; 	//item should already be initialized, hence Available = false;
			item.StartMovement();
		}
	}
	

	/// <summary>
	/// Pops the front free point, moves it to the occupied list and converts it to screen
	/// coordinates, with floor 0 at the highest y. Example: 3 floors, horizontal, index 6 gives
	/// floor 1, slot 2, x = 560, y = (120 * 3 - 60) - 120 = 180.
	/// </summary>
	private Vector2 GetUniqueItemPosition( ref int nSpawnPointIndex ) {
		Vector2 itemPosition			 = Vector2.zero;
		float fOffsetY					 = 0.0f;
		
		// On this reference device, vertical levels are shifted down by 88.
		if ( DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && m_levelOrientation == LevelOrientation.VERTICAL ) {
			fOffsetY					 = 88.0f;
		}
		
		if ( m_availablePositionsList.Count > 0 ) {
			int itemIndex				= m_availablePositionsList[0];
			int nTotalPointsPerFloor 	= GetSpawnSpotsPerFloorCount();
			int nFloor					= itemIndex / nTotalPointsPerFloor;
			int indexAtFloor			= itemIndex % nTotalPointsPerFloor;
			
			switch ( m_levelOrientation ) {
				
				case LevelOrientation.HORIZONTAL:
				{
					itemPosition.x 		= m_horizontalCandyPowerupSpawnPointX[ indexAtFloor ];
				}
				break;
				
				case LevelOrientation.VERTICAL:
				{
					itemPosition.x 		= m_verticalCandyPowerupSpawnPointX[ indexAtFloor ];
					
				}
				break;
				
			}
			
			float gridLevelGroundYOffset 	= 120.0f * 0.5f;
			float firstFloorYPos 			= ( 120.0f * m_floorCount ) - gridLevelGroundYOffset;
			itemPosition.y 					= firstFloorYPos - ( nFloor * 120.0f ) - fOffsetY;
			
			m_occupiedPositionsList.Add( itemIndex );
			m_availablePositionsList.RemoveAt( 0 );
			nSpawnPointIndex				= itemIndex;
		}
		else {
			
		}
		
		return itemPosition;
	}
	
	/// <summary>
	/// Returns 0 for any orientation other than horizontal or vertical.
	/// </summary>
	private int GetSpawnSpotsPerFloorCount() {
		int nSpawnSpotCount			= 0;
		
		switch ( m_levelOrientation ) {
			case LevelOrientation.HORIZONTAL:
			{
				nSpawnSpotCount		= m_horizontalCandyPowerupSpawnPointX.Length;
			}
			break;
			case LevelOrientation.VERTICAL:
			{
				nSpawnSpotCount		= m_verticalCandyPowerupSpawnPointX.Length;
			}
			break;
		}
		
		return nSpawnSpotCount;
	}
	
	//start of a new road update, respawn or not, must have an item at the first floor
	// have an item at the higher floor - should not be greater than the floor below
	private void ApplyPlacementRules() {
		// Reorders m_availablePositionsList so its first nMaxCandyPoints entries respect the
		// per-floor cap, since spawning takes from the front. A rejected point moves to the end
		// and i stays, so the next entry slides in; j caps the loop at twice the list length.
		// Counts go into a copy. Example, cap 1, two candies: [5, 6, 2] accepts 5 (floor 1), moves
		// 6 to the end, then accepts 2 (floor 0).
		int nAvailableListCount			= m_availablePositionsList.Count;
		int nMaxCandyPoints				= m_maxCandiesVisibleInThisLevel;
		
		// When fewer points are free than a wave could use, the order is left as it is.
		if ( nAvailableListCount >= nMaxCandyPoints ) {
			int nCandyCount				= 0;
			
			int i = 0;
			int j = 0;
			List<int> floorCountsThisWave = new List<int>( m_candiesPresentInFloor );
			while ( i < nAvailableListCount && nCandyCount < nMaxCandyPoints && j < 2 * nAvailableListCount ) {
				int nAvailablePos 		= m_availablePositionsList[i];
				int nFloorToCheck 		= nAvailablePos / m_totalSpawnPointsPerFloor;
				int nSpotTakenPerFloor	= floorCountsThisWave[nFloorToCheck];
				int nAvailableSpot 		= GetAvailableSlotsForCandySpawn( nFloorToCheck );
				
				if ( nAvailableSpot > 0 && nSpotTakenPerFloor < m_maxCandiesThatCanSpawnPerFloor ) { 
					floorCountsThisWave[nFloorToCheck] = nSpotTakenPerFloor + 1;
					i++;
					nCandyCount++;
				}
				else {
					m_availablePositionsList.RemoveAt( i );
					m_availablePositionsList.Add( nAvailablePos );
				}
				
				j++;
			}
			
		}
		else {
		}
	}
	
	/// <summary>
	/// Spawns the powerup on the next free point and plays its sound and spawn effect. A destroyed
	/// powerup compares equal to null in Unity, so a fresh instance is made after each removal.
	/// </summary>
	private void AddPowerup() {
		m_startedBlinkingPowerup = false;
		
		if ( null == m_powerupItem ) {
			GameObject goPowerup 		= (GameObject)Instantiate( collectibleItemPrefab );
			m_powerupItem 				= (CollectibleItem)goPowerup.GetComponent( "CollectibleItem" );
		}
		
		if ( null != m_powerupItem ) {
			// -1 means no point was taken, so the floor update below is skipped if none is free.
			m_powerupItem.m_spawnPointIndex 	= -1; //index in a floor
			m_powerupItem.m_powerupType 		= PowerupType.NONE;
			string powerupFile					= GetRandomPowerup( ref m_powerupItem.m_powerupType );
			m_powerupItem.m_sprite 				= gtSpriteManager.AddSprite( (int)SpriteLayer.ITEM, powerupFile, 20 );
			m_powerupItem.m_position 			= GetUniqueItemPosition( ref m_powerupItem.m_spawnPointIndex );
			
			if ( m_powerupItem.m_powerupType == PowerupType.MONSTER_COSTUME ) {
			}
			
			if ( m_powerupItem.m_spawnPointIndex != -1 ) {
				m_powerupItem.m_floor = m_powerupItem.m_spawnPointIndex / m_totalSpawnPointsPerFloor;
				// The powerup counts toward its floor's total; GetAvailableSlotsForCandySpawn
				// subtracts it again.
				m_candiesPresentInFloor[m_powerupItem.m_floor]++;
			}
			
			m_powerupItem.m_sprite.SetPos( m_powerupItem.m_position );
			m_powerupItem.m_sprite.hidden 		= false;
			m_powerupItem.m_state 				= CollectibleState.VISIBLE;
			
			m_powerupItem.name 					= "Collectible Item - Powerup - " + m_powerupsCollected;
			m_powerupPresent 					= true;
			m_powerupItem.StartMovement();
			
			AudioManager.PlaySfx( SfxFile.POWERUP_SPAWNED );
			
			if ( null != m_effectManager ) {
				EffectAsset effectSpawn	= m_effectManager.AddEffect( m_effectPrefab, 
				                                          EffectType.ITEM_SPAWN,
				                                          false, false, 50 );
				                                          
				if ( null != effectSpawn ) {
					Effect effect 	= effectSpawn.Effect;
					effect.SetPosition( m_powerupItem.m_position );
					effect.Play();
					effectSpawn.Available = false;//effect from the pool
				}
			}
		}
	}
	
	/// <summary>
	/// Hides and destroys the powerup and its sprite, resets both timers and returns its spawn
	/// point to the free list. Only COLLECTED marks it as taken, which stops further spawns;
	/// NOT_VISIBLE lets the spawn countdown start again.
	/// </summary>
	public void RemovePowerup( CollectibleState state ) {
		if ( null == m_powerupItem ) {
			return;
		}

		if ( state == CollectibleState.NOT_VISIBLE ) {
			
		}
		else if ( state == CollectibleState.COLLECTED ) {
			m_powerupCollected = true;
			m_powerupsCollected++;
		}
		
		UpdatePowerupTimers( state );
		
		m_powerupItem.m_powerupType 		= PowerupType.NONE;
		m_powerupItem.m_state 				= state;
		m_powerupItem.m_sprite.hidden 		= true;

		if ( null != m_powerupItem.m_sprite ) {
			Destroy( m_powerupItem.m_sprite.gameObject );
		}

		Destroy( m_powerupItem.gameObject );

		m_powerupPresent					= false;
		
		//reset floor info
		for ( int i = 0; i < m_occupiedPositionsList.Count; i++ ) {
			// Destroy takes effect at the end of the frame, so the item's fields can still be read
			// here.
			if ( m_powerupItem.m_spawnPointIndex == m_occupiedPositionsList[i] ) {
				m_candiesPresentInFloor[m_powerupItem.m_floor]--;
				m_occupiedPositionsList.RemoveAt( i );
				m_availablePositionsList.Add( m_powerupItem.m_spawnPointIndex );
				break;
			}
		}
	}
	
	//every 3 powerups spawned in survival mode a candy basket powerup is spawned
	private string GetRandomPowerup( ref PowerupType powerupType ) {
		// The counter rises in every mode, but only survival acts on it, making the third pick a
		// candy basket.
		m_powerupsSpawnedSinceCandyBasketPowerup++;
		int selectedPowerup			= 0;

		if ( m_gameMode == GameMode.SURVIVAL && m_powerupsSpawnedSinceCandyBasketPowerup == 3 ) {
			m_powerupsSpawnedSinceCandyBasketPowerup = 0;
			selectedPowerup			= (int)PowerupType.CANDY_BASKET;
		}
		else {
			// With B the CANDY_BASKET value, Range(5000, 5000 * B - 1) divided by 5000 gives 1 to
			// B - 1, one 5000-wide band per type.
			int gradationInc			= 5000;
			int maxPowerupRange			= gradationInc * ((int)(PowerupType.CANDY_BASKET)) - 1;//-1 for 0 based array
			int randomNum 				= UnityEngine.Random.Range( gradationInc, maxPowerupRange );
			selectedPowerup				= randomNum / gradationInc;
			
			// Quest levels 1 to 7 draw from two types and level 8 from three, replacing the draw
			// above.
			if ( m_gameMode == GameMode.QUEST && m_level > 0 && m_level <= 8 ) {
				PowerupType[] powerupsArrToSelect		= null;
				int powerupListIndex					= 1;
				
				if ( m_level <= 7 ) {
					powerupListIndex					= 0;
				}
				
				switch ( powerupListIndex ) {
					case 0: 
					{	
						powerupsArrToSelect = 
						new PowerupType[]{ 
							PowerupType.SUGAR_RUSH, 
							PowerupType.MONSTER_COSTUME
						};
					}
					break;
						
					case 1:
					{
						powerupsArrToSelect = 
						new PowerupType[]{ 
							PowerupType.TELEPORTATION_HAT, 
							PowerupType.FREEZE, 
							PowerupType.TIME_STOPPER 
						};
					}
					break;
				}
				
				if ( null != powerupsArrToSelect ) {
					int maxPowerupRangeCount	= powerupsArrToSelect.Length;
					int validGradationInc		= 5000;
					maxPowerupRange				= validGradationInc * maxPowerupRangeCount - 1;//-1 for 0 based array
					// Example with two types: Range(0, 9999) / 5000 gives 0 or 1; with three
					// types, Range(0, 14999) / 5000 gives 0 to 2.
					int randomNumValidInc 		= UnityEngine.Random.Range( 0, maxPowerupRange );
					int powerupSelector			= randomNumValidInc  / validGradationInc;
					
					PowerupType powerupSelected = powerupsArrToSelect[powerupSelector];
					selectedPowerup				= (int)powerupSelected;
				}
			}
		}

		powerupType = (PowerupType)selectedPowerup;

		int upgradeLevel			= m_storeManager.GetCurrentUpgradeLevel( powerupType );
		string spriteFile			= string.Empty;

		switch ( powerupType ) {
			case PowerupType.SUGAR_RUSH:
			{
				spriteFile			= "powerup_sugar_rush";
			}
			break;

			case PowerupType.MONSTER_COSTUME:
			{
				spriteFile			= "powerup_ghost_mask";
			}
			break;	

			case PowerupType.FREEZE:
			{
				spriteFile			= "powerup_freeze";
			}
			break;

			case PowerupType.TELEPORTATION_HAT:
			{
				spriteFile			= "powerup_teleportation_hat";
			}
			break;

			case PowerupType.TIME_STOPPER:
			{
				spriteFile			= "powerup_time_stopper";
			}
			break;

			case PowerupType.CANDY_BASKET:
			{
				spriteFile			= "powerup_candy_basket";
			}
			break;
		}

		// Upgrade levels 1 and 2 pick a variant sprite, such as "powerup_freeze_2"; level 0, and 3
		// or above, keep the base name.
		if ( upgradeLevel > 0 && upgradeLevel < 3 ) {
			spriteFile				+= ( "_" + upgradeLevel );
		}

		return spriteFile;
	}

	/// <summary>
	/// Free candy slots on a floor, leaving the powerup's entry in m_candiesPresentInFloor out of
	/// the count. Example: cap 2, with the powerup and one candy on the floor the count is 2,
	/// giving 2 - (2 - 1) = 1. On a floor without the powerup the result can be zero or negative.
	/// </summary>
	private int GetAvailableSlotsForCandySpawn( int nFloor ) {
		int nSlotsAvailable		= 0;
		int nCandySpawned		= m_candiesPresentInFloor[nFloor];
		
		if ( m_powerupPresent && nFloor == m_powerupItem.m_floor ) {
			int spawnedCandyCount = nCandySpawned - 1;
			
			if ( spawnedCandyCount < m_maxCandiesThatCanSpawnPerFloor ) {
				nSlotsAvailable = m_maxCandiesThatCanSpawnPerFloor - spawnedCandyCount;
			}
		}
		else {
			nSlotsAvailable 		= m_maxCandiesThatCanSpawnPerFloor - nCandySpawned;
		}
		
		return nSlotsAvailable;
	}
	
	/// <summary>
	/// Both leaving states restart the spawn and visible clocks; VISIBLE changes nothing.
	/// </summary>
	private void UpdatePowerupTimers( CollectibleState state ) {
		switch ( state ) {
			case CollectibleState.NOT_VISIBLE:
			{
				m_powerupSpawnedTimeElapsed		= 0.0f;
				m_powerupVisibleTimeElapsed		= 0.0f;
			}
			break;
				
			case CollectibleState.VISIBLE:
			{
			}
			break;
			
			case CollectibleState.COLLECTED:
			{
				m_powerupSpawnedTimeElapsed		= 0.0f;
				m_powerupVisibleTimeElapsed		= 0.0f;
			}
			break;
		}
	}
	
	/// <summary>
	/// Lets Update count down to the next powerup again after one was collected.
	/// </summary>
	public void ResetPowerupTakenInfo() {
		m_powerupCollected				= false;
		m_powerupSpawnedTimeElapsed		= 0.0f;
		m_powerupVisibleTimeElapsed		= 0.0f;
	}
	
	/// <summary>
	/// Quest wave size is the smallest of candies still needed, the wave cap and free points.
	/// Example: goal 20, 13 collected, cap 4 and 10 free points gives 4; with 18 collected it gives
	/// 2.
	/// </summary>
	private int GetCandiesToSpawn() {
		int nCandiesToSpawn 		= 0;
		int nCandiesLeftToCollect 	= m_totalCandiesToCollectThisLevel - m_candiesCollected;
		
		if ( nCandiesLeftToCollect >= m_maxCandiesVisibleInThisLevel ) {
			nCandiesToSpawn 		= m_maxCandiesVisibleInThisLevel;
		}
		else {
			nCandiesToSpawn 		= nCandiesLeftToCollect;
		}
		
		if ( nCandiesToSpawn > m_availablePositionsList.Count ) {
			nCandiesToSpawn			= m_availablePositionsList.Count;
		}
		
		// if candies to spawn is not 1, and if the available position list limit to spawn candies could result in 
		//only 1 candy, we put the candies in minimum of 2
		if ( nCandiesToSpawn != 1 && m_availablePositionsList.Count < 2 ) { 
			nCandiesToSpawn--;
		}
		
		return nCandiesToSpawn;
	}
	
	/// <summary>
	/// Spawns a wave only when no candies are present, a point is free and nothing has been
	/// collected since the last wave. Update always passes false for the mini-game flag.
	/// </summary>
	private void UpdateCandySpawn( bool isSurvivalMode, bool isMiniGameMode ) {
		if ( m_candiesPresent == 0 ) {
			//check if still have an available position to update
			if ( m_availablePositionsList.Count > 0 ) {
				// Fresh wave: reorder the points for the per-floor cap, then spawn each candy and
				// count it on its floor.
				if ( m_candiesCollectedThisLevel == 0 ) {
					ApplyPlacementRules();
					
					int candiesToSpawn = 0;
					
					if ( isSurvivalMode == true || isMiniGameMode == true ) {
						candiesToSpawn = Mathf.Min( m_maxCandiesVisibleInThisLevel, m_availablePositionsList.Count );
					}
					else {
						candiesToSpawn = GetCandiesToSpawn();
					}
					
					for ( int i = 0; i < candiesToSpawn; i++ ) {
						string spriteFile		= GetRandomCandyFile();
						CollectibleItem item	= AddCandyFromPool( spriteFile );
						SetInfo( ref item );
						m_candiesPresentInFloor[item.m_floor]++;
					}
				}
				else if ( isSurvivalMode ) {
					// Wave cleared in survival: the round ends, and no new wave comes until a
					// reset clears m_candiesCollectedThisLevel.
					m_survivalRoundComplete = true;
				}
				else {
					// Wave cleared in quest: zeroing the counter lets the next frame spawn a new
					// wave.
					m_candiesCollectedThisLevel 	= 0;
				}
			}
		}
		else {
		}
	}
	
	/// <summary>
	/// Marks the candy at this pool index as collected and free, updates the counters and returns
	/// its spawn point to the free list; the index follows the pool's current sorted order, as
	/// exposed by CandiesList.
	/// </summary>
	public void RemoveCandyFromPool( int nCandyIndex ) {
		if ( m_candiesPoolList.Count > 0 ) {
			CollectibleItem candy 						= m_candiesPoolList[nCandyIndex];
			
			if ( null != candy ) {
				candy.m_state 							= CollectibleState.COLLECTED;
				candy.Available 						= true;
				m_candiesCollected						+= 1;
				m_candiesCollectedThisLevel 			+= 1;
				m_candiesPresent						-= 1;

				if ( m_candiesPresent == 0 ) {
					m_respawn 							= false;
				}

				m_candiesPresentInFloor[candy.m_floor]	-= 1;

				// The freed point goes to the end of the free list, so it is reused only after the
				// points already waiting.
				for ( int i = 0; i < m_occupiedPositionsList.Count; i++ ) {
					if ( candy.m_spawnPointIndex == m_occupiedPositionsList[i] ) {
						m_occupiedPositionsList.RemoveAt( i );
						m_availablePositionsList.Add( candy.m_spawnPointIndex );
						break;
					}
				}

			}
		}
	}
	
	/// <summary>
	/// False on mini-game levels and on the level indices listed in
	/// m_powerupsNotPresentInTheseQuestLevels.
	/// </summary>
	private bool IsPowerupToBeShownForThisLevel() {
		bool powerupToBeShown		= true;
		
		if ( m_isMiniGameLevel ) {
			powerupToBeShown		= false;
		}
		else {
			foreach ( int levelIndex in m_powerupsNotPresentInTheseQuestLevels ) {
				if ( m_level == levelIndex ) {
					powerupToBeShown	= false;
					break;
				}
			}
		}
		
		return powerupToBeShown;
	}
	
	public List<CollectibleItem> CandiesList {
		get { return m_candiesPoolList; }
	}
	
	public int CandiesCollected {
		// Survival totals include the bonus candies from the candy basket, quest counts only
		// picked-up candies, and other modes give 0.
		get {
			int candyCount			= 0;
			
			if ( m_gameMode == GameMode.QUEST ) {
				candyCount = m_candiesCollected;
			}
			else if ( m_gameMode == GameMode.SURVIVAL ) {
				candyCount = m_candiesCollected + m_bonusCandiesCollected;
			}
			
			return candyCount;
		}
	}
	
	//player has the candy basket powerup, bonus candies collected are added
	public void AddBonus() {
		// The upgrade level must be 0 to 2 to index BONUS_CANDIES_TO_ADD, adding 5, 10 or 15.
		int upgradeLevel			= m_storeManager.GetCurrentUpgradeLevel( PowerupType.CANDY_BASKET );
		m_bonusCandiesCollected		+= BONUS_CANDIES_TO_ADD[upgradeLevel];
	}
}
