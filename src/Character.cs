/*
 * Runs one hero or monster on a multi-floor level. Each frame, Update advances the power-up
 * countdown, waits out any pending state-change delay, lets the CharacterAI decide behaviour and
 * floor changes, steps the door-travel state machine in UpdateCharacterState, and then calls Move.
 * Setup assigns the Game and LevelInfo that most paths read and loads the sprites through
 * SetCharacter, so it comes before RestartLevel or any movement. Only SetPosition writes a new
 * m_position, and it moves every image, power-up effect and the hero's hat with it.
 * SetCharacterImage hides every image and then reveals at most one. Zero and ResetLevel clear
 * per-level state, and RestartLevel returns the character to its starting floor with a fresh
 * direction, speed and image.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HERO selects hero assets and tap-driven movement that stops at a target. MONSTER selects monster
/// assets and edge-to-edge patrol in Move. NONE is the value left by Zero until Setup runs.
/// </summary>
public enum CharacterType
{
	NONE,
	HERO,
	MONSTER
};

// Character image state denotes which image is being used for rendering
// among the frame sprite, side view sprite, animation sprite, etc.
public enum CharacterImageState
{
	/// <summary>
	/// Passing NONE to SetCharacterImage hides every image. The door sequence uses it while the
	/// character is between the source door and the target door.
	/// </summary>
	NONE,
	CHARACTER_BACK,
	CHARACTER_FRONT,
	CHARACTER_SIDE_VIEW_STATIC,
	CHARACTER_SIDE_VIEW_ANIMATED,
	CHARACTER_IDLE_ANIMATED,
	CHARACTER_CATCHES_OR_IS_CAUGHT,
	// Special behaviour for particular monster - Scarecrow, Ghost, Vampire
	CHARACTER_BEHAVIOUR_START_SIDE_VIEW_STATIC,
	/// <summary>
	/// SetCharacterImage shows nothing for this state and only records it in m_characterImageState.
	/// </summary>
	CHARACTER_IN_HIDDEN_SPOT,
	/// <summary>
	/// These two only show or hide the special-behaviour animation. Every other image has already
	/// been hidden by then, so ENDED leaves nothing visible.
	/// </summary>
	BEHAVIOUR_EFFECT_STARTED,
	BEHAVIOUR_EFFECT_ENDED,
}

public class Character : MonoBehaviour
{
	/// <summary>
	/// Setup creates this only when the hero type is NONE. Heroes keep null, and that is what makes
	/// UpdateCharacterState skip AI-driven behaviour and floor changes for them.
	/// </summary>
	public CharacterAI m_characterAI = null;
	/// <summary>
	/// While false, Update returns before any timer, AI step or movement runs. Show(false) clears
	/// it and Show(true) sets it.
	/// </summary>
	private bool m_startUpdate = true;
	
	/// <summary>
	/// Size of m_hidingSpotFile. UpdateInfoForHero writes indices 0 and 1 directly, so this must
	/// stay at least 2.
	/// </summary>
	public const int MAX_HIDING_SPOTS = 2;
	
	// Movement constants
	public const float HARRY_NORMAL_SPEED = 130.0f;
	/// <summary>
	/// UpdateCharacterSpeed switches between each hero's pair of values. Speeds are in units per
	/// second and Move multiplies them by Time.deltaTime.
	/// </summary>
	public const float HARRY_SUGAR_RUSH_SPEED = 200.0f;
	public const float LARRY_NORMAL_SPEED = 100.0f;
	public const float LARRY_SUGAR_RUSH_SPEED = 200.0f;
	    
	// Image related file names
	public string m_spriteBackFile;
	public string m_spriteFrontFile;
	public string m_spriteSideViewFile;
	public string m_spriteCaughtFile;
	public string m_spriteBehaviourStartStaticFile;
	public string m_animationFile;
	public string m_specialBehaviourFile;
	public string m_transitionFile;
	/// <summary>
	/// Allocated in OneTimeInit, not in Zero, so it survives level resets. UpdateInfoForHero clears
	/// both entries only when the array exists.
	/// </summary>
	public string[] m_hidingSpotFile = null;
	public string m_idleAnimationFile;
	
	/// <summary>
	/// These are created lazily by SetCharacterImageFiles and SetAnimation, and only when the field
	/// is null and its file name is non-empty. A character type without a file simply has no such
	/// image, which is why every user checks for null.
	/// </summary>
	public gtSprite m_spriteBack = null;
	public gtSprite m_spriteFront = null;
	public gtSprite m_spriteSideView = null;
	public gtSprite m_spriteCaught = null;
	public gtSprite m_spriteBehaviourStart = null;
	/// <summary>
	/// Not created here. ShowTeleportationHat stores a sprite handed in from outside, and
	/// SetPosition and SetPowerupOpacity move and fade it for heroes only.
	/// </summary>
	public gtSprite m_spriteTeleportationHat = null;
	public gtAnimatedSprite m_animSpriteMovement = null;
	public gtAnimatedSprite m_animSpriteSpecialBehaviour = null;
	public gtAnimatedSprite m_animSpriteTransition = null;
	public gtAnimatedSprite m_animSpriteIdle = null;
	
	public Vector2 m_position;                				// Current position (of the top left corner)
	public Vector2 m_targetPosition;						// Position to reach when the character must move to a tapped point
	
	public CharacterType m_characterType;
	public HeroType m_heroType;
	public MonsterType m_monsterType;
	
	/// <summary>
	/// Facing used for mirroring. UpdateDirection derives it from m_directionToMove for LEFT and
	/// RIGHT, while UNIDIRECTIONAL, UP and DOWN movement read it without changing it.
	/// </summary>
	private LookDirection m_lookDirection;
	private int m_originalFloor;							// Original floor where this character was created
	public int m_currentFloor;								// Current floor where this character is at.		
	public CharacterState m_characterState;
	private MovementDirection m_directionToMove;			// Direction to move the character.
	/// <summary>
	/// Set from outside through SetOriginalMovementDirection. RestartLevel restores it only on
	/// tutorial levels, where no random start direction is chosen.
	/// </summary>
	private MovementDirection m_originalMoveDirection;
	private PowerupType m_powerupType;						// Type of upgrade currently acquired.
	private float m_powerupTakenTimeElapsed;				// Time elapsed so far after getting the power up.
	private float m_powerupTakenMaxTime;					// Time duration for which the upgrade is valid.	
	private GameObject m_powerupTakenEffectGO = null;		// Effect animation type that denotes power up.
	private GameObject m_powerupTakenEffect2GO = null;
	private float m_powerupEffectAngle = 0f;				// angle for blinking effect.
	private bool m_powerupTakenEffectBlinking = false;		// Denotes if the effect animation is blinking 
															// or not for last few seconds while using power up

	private float m_speedToMove;							// Speed with which this character will move
	public Rect m_screenBounds;								// Screen dimensions.
	public Vector2 m_collisionDimension;					// Sprite dimensions to use for collision detection.
	
	/// <summary>
	/// Sizes read from each animated sprite when SetAnimation creates it. m_dimensionAnimToUse is
	/// switched among them and sets the screen limits in Move, while m_dimensionAnim itself sizes
	/// tap clamping and GetRelativeCharacterInfo.
	/// </summary>
	private Vector2 m_dimensionAnim;						
	private Vector2 m_dimensionAnimSpecialBehaviour;
	private Vector2 m_dimensionAnimTransition;
	private Vector2[] m_dimensionAnimPowerups;
	private Vector2 m_dimensionAnimIdle;

	public SpriteSheet m_sheet;
		
	/// <summary>
	/// True once the hero has reached m_targetPosition. SetTargetPosition clears it and Move sets
	/// it on arrival, after which Move returns early for heroes until the next tap. Zero sets it
	/// false.
	/// </summary>
	public bool m_movedHeroCharacter = true;
	
	/// <summary>
	/// Seconds a patrolling monster waits at a screen limit before reversing or wrapping.
	/// m_turnAroundTimeElapsed counts toward it and is reset each time it is reached.
	/// </summary>
	private const float TURN_AROUND_TIME = 1.0f;
	
	// Denotes which door pair is to be used for entering into a floor.
	private int m_moveToWhichDoorInFloor;							
	
	/// <summary>
	/// Both are set in Setup and read without null checks in most floor and door calculations.
	/// </summary>
	private LevelInfo m_levelInfo = null;
	private Game m_gamePtr = null;

	/// <summary>
	/// The source door of the current trip is looked up when the character reaches a closed door.
	/// The target door is whatever MoveCharacterToTargetDoor returns. TARGET_DOOR_CLOSING restores
	/// both doors to their original state.
	/// </summary>
	private Door m_currentDoorInfo = null;
	private Door m_targetDoorInfo = null;

	/// <summary>
	/// The 1-based floor a ghost is floating toward. -1 means no vertical trip is in progress, and
	/// only then can a new one be chosen.
	/// </summary>
	private int m_specialBehaviourTargetFloor = -1;

	public gtSprite m_spriteToUse = null;
	/// <summary>
	/// The animation currently used for movement: the walk animation, or the bat form while the
	/// vampire flies. Mirroring, door hit tests and PauseAllAnimation act on it.
	/// </summary>
	public gtAnimatedSprite m_animToUse = null;
	public Vector2 m_dimensionAnimToUse;
	
	/// <summary>
	/// The last image passed to SetCharacterImage, which is the only place it is written.
	/// </summary>
	public CharacterImageState m_characterImageState = CharacterImageState.NONE;
	
	/// <summary>
	/// While this is set, Update skips AI, the state machine and Move until
	/// m_characterStateDelayTimeElapsed reaches m_characterStateDelayTime.
	/// SetCharacterStateChangeDelay arms it.
	/// </summary>
	private bool m_delayCharacterStateChange = false;
	private float m_characterStateDelayTime = 0.0f;
	private float m_characterStateDelayTimeElapsed = 0.0f;
	
	/// <summary>
	/// True from the start of a temporary AI behaviour until its end. While set it also blocks
	/// floor changes.
	/// </summary>
	private bool m_startedTemporaryBehaviour = false;
	
	/// <summary>
	/// Slot index on the original floor, which MoveToOriginalFloor passes to
	/// Game.GetMonsterPosition.
	/// </summary>
	private int m_monsterFloorIndex = -1;
	
	// Hiding spots in a floor
	public HidingSpotState m_hidingSpotState = HidingSpotState.NORMAL;
	private HidingSpotType m_hidingSpotType = HidingSpotType.NONE;

	private float m_turnAroundTimeElapsed;

	// warning effect to be put on door - when it is blinking after closing
	private Effect m_doorWarningEffect = null;

	/// <summary>
	/// Progress flags for a door trip, read through WalkingToDoor, ReachedDoor, EnteredDoor and
	/// ExitedDoor. The last three stay true until ResetCharacterDoorInformation runs, while
	/// WalkingToDoor is rewritten on every tap.
	/// </summary>
	private bool m_characterWalkingToDoor = false;
	private bool m_characterReachedDoor = false;
	private bool m_characterEnteredDoor = false;
	private bool m_characterExitedDoor = false;
	
	private const float WAIT_TIMER = 1.0f;
	private const float IDLE_TIMER = 4.0f;
	private bool m_startIdleAnimTimer = false;
	private float m_startIdleAnimTimeElapsed = 0.0f;
	/// <summary>
	/// Starts at WAIT_TIMER, so the first idle animation needs only the 4 s IDLE_TIMER plus one
	/// frame. Later ones, after both counters return to 0, need 4 s plus another 1 s.
	/// </summary>
	private float m_idleAnimWaitTimeElapsed = WAIT_TIMER;
		
	/// <summary>
	/// Candies picked up while a counted power-up is active. UpdatePowerupTakenEffect(false)
	/// compares it against the achievement thresholds and then zeroes it.
	/// </summary>
	private int m_candiesCollectedWhenPowerupWasTaken = 0;
	
	private bool m_playingMonsterSound = false;
    
    /// <summary>
    /// The hero's Update sets this once per FREEZE power-up so the monsters' unfreeze shake is
    /// started a single time. Zero and RestartLevel clear it.
    /// </summary>
    public bool m_startUnfreezeAnimation = false;
    
    private bool m_startBlinking = false;
    
    private float m_blinkAngle = 0.0f;
    
	#region Public class functions
	
    /// <summary>
    /// Runs Zero and OneTimeInit so every field holds its reset value and the hiding-spot array
    /// exists before Setup.
    /// </summary>
    public Character ()
    {
		m_startUpdate = true;
		
    	Zero ();
    	OneTimeInit ();
    }

    // Zero is called when level is reset or a new one is loaded.
    public void Zero ()
    {
		// Returns per-level state to defaults without destroying anything. Sprite and animation
		// references stay as they are, and ResetLevel destroys their objects afterwards.
		m_characterAI = null;
		m_gamePtr = null;
		
		m_position = Vector2.zero;
		
		m_targetPosition = Vector2.zero;
		
		m_characterType = CharacterType.NONE;
		m_heroType = HeroType.NONE;
		m_monsterType = MonsterType.NONE;
		
		m_lookDirection = LookDirection.NONE;
		
		m_originalFloor = -1;	
		m_currentFloor = -1;
		m_characterState = CharacterState.IDLE;
		m_directionToMove = MovementDirection.NONE;
		m_originalMoveDirection = MovementDirection.NONE;
		
		m_powerupType = PowerupType.NONE;
		m_powerupTakenTimeElapsed = 0.0f;
		m_powerupTakenMaxTime = -1.0f;

		m_speedToMove = 0.0f;
 		
		m_collisionDimension = Vector2.zero;
				
		m_dimensionAnim = Vector2.zero;				
		m_dimensionAnimSpecialBehaviour = Vector2.zero;
		m_dimensionAnimTransition = Vector2.zero;
		m_dimensionAnimIdle = Vector2.zero;
				
		m_spriteBackFile = string.Empty;
		m_spriteFrontFile = string.Empty;
		m_spriteSideViewFile = string.Empty;
		m_spriteCaughtFile = string.Empty;
		m_spriteBehaviourStartStaticFile = string.Empty;
		m_animationFile = string.Empty;
		m_specialBehaviourFile = string.Empty;
		m_transitionFile = string.Empty;
		m_idleAnimationFile = string.Empty;
		
		m_moveToWhichDoorInFloor = -1;
		
		m_levelInfo = null;
		
		m_gamePtr = null;

		m_currentDoorInfo = null;
		m_targetDoorInfo = null;
		
		m_specialBehaviourTargetFloor = -1;
		
		m_dimensionAnimToUse = Vector2.zero;

		m_movedHeroCharacter = false;	
		
		m_characterImageState = CharacterImageState.NONE;
		
		m_delayCharacterStateChange = false;
		m_characterStateDelayTime = 0.0f;
		m_characterStateDelayTimeElapsed = 0.0f;
		
		m_startedTemporaryBehaviour = false;
		
		m_monsterFloorIndex = -1;
		
		// Hiding spots
		m_hidingSpotType = HidingSpotType.NONE;
		m_hidingSpotState = HidingSpotState.NORMAL;
					
		// The effect objects arrive through SetPowerupEffect. Here they are stopped at full alpha
		// and only the references are dropped.
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();
		}

		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();	
		}
		
		m_powerupTakenEffectGO = null;
		m_powerupTakenEffect2GO = null;
		
		m_powerupEffectAngle = 0.0f;
		m_powerupTakenEffectBlinking = false;
		
		m_turnAroundTimeElapsed = 0.0f;

		// Only blinking door warning effect needs to be stopped.
		if(null != m_doorWarningEffect)
		{
			m_doorWarningEffect.SetState(EffectAnimationState.STOPPED);
			m_doorWarningEffect.Stop();	
		}
		m_doorWarningEffect = null;
		
		m_startIdleAnimTimer = false;
		m_startIdleAnimTimeElapsed = 0.0f;
		m_idleAnimWaitTimeElapsed = WAIT_TIMER;

		ResetCharacterDoorInformation();

		m_candiesCollectedWhenPowerupWasTaken = 0;
		
		m_playingMonsterSound = false;
        
        m_startUnfreezeAnimation = false;
        
        m_startBlinking = false;
        m_blinkAngle = 0.0f;

		// Runs after the effect references are nulled, so only the character images and, for a
		// hero, the hat get full alpha.
		SetAllOpacity(1.0f);
    }
    
    // One-time initialization - once called will not change even if the level changes
    public void OneTimeInit ()
    {
		// Runs only from the constructor, so the two file slots are allocated once per character
		// and reused across levels.
		m_hidingSpotFile = new string[MAX_HIDING_SPOTS];   
    }
    
    public void Awake ()
    {
    }
	
    public void Start ()
    {
    }
    	
    /// <summary>
    /// The same flag Show sets. Other code can stop or resume per-frame work through it without
    /// hiding any images.
    /// </summary>
    public bool StartUpdate
	{
		get
		{
			return m_startUpdate;
		}
		set
		{
			m_startUpdate = value;
		}
	}
    
    /// <summary>
    /// Order matters here. The power-up countdown runs before the delay check, so power-ups keep
    /// expiring during door pauses, while the AI, the state machine and movement all wait for the
    /// delay.
    /// </summary>
    public void Update ()
    {
		RenderDebugRect();
		           
		// Once the level is won or lost nothing else updates, not even the power-up countdown.
		if(null != m_gamePtr)
		{
			if(m_gamePtr.LevelWon == true || 
				m_gamePtr.LevelLost == true || 
				m_gamePtr.SurvivalLevelWon == true)
			{
				return;
			}
		}

		if(false == m_startUpdate)
		{
			return;
		}

        // Pulse for StartBlinking. The angle steps 15 degrees per frame and wraps at 180, so one
        // pulse lasts 12 frames. Alpha is Time.fixedDeltaTime × sin × 40; with a 0.02 s fixed step
        // the peak is 0.02 × 1 × 40 = 0.8 and the ends are 0.
        if(m_startBlinking == true)
        {
            m_blinkAngle += 15.0f;
            if(m_blinkAngle >= 180.0f)
            {
                m_blinkAngle = 0.0f;
            }
            
            float angleRadians = m_blinkAngle * Mathf.Deg2Rad;
            float sinValue = (Time.fixedDeltaTime * Mathf.Sin(angleRadians) * 40.0f);
            SetAllOpacity(sinValue);
        }
        
		// Power-up countdown, skipped on mini-game levels. Example with a 10 s duration: blinking
		// starts at 6 s, the FREEZE unfreeze shake is triggered at 8 s (elapsed + 2 ≥ 10), and the
		// power-up ends at 10 s.
		if(PowerupType.NONE != m_powerupType && false == m_gamePtr.MiniGameLevel)
		{
			m_powerupTakenTimeElapsed += Time.deltaTime;

			float blinkingTime = m_powerupTakenMaxTime * 0.6f;
			float unfreezeShakeTime = 2.0f;
			
			if(m_powerupTakenTimeElapsed >= blinkingTime && 
				m_powerupTakenTimeElapsed <= m_powerupTakenMaxTime)
			{
				if(false == m_powerupTakenEffectBlinking)
				{
					m_powerupTakenEffectBlinking = true;
				}

				// start unfreeze animation when time is left for monsters to unfreeze
				if(m_powerupTakenTimeElapsed + unfreezeShakeTime >= m_powerupTakenMaxTime)
				{
					// Without this flag the game call would repeat on every frame of the last 2 s.
					// With it, the call happens once per power-up.
					if(false == m_startUnfreezeAnimation && 
						CharacterType.HERO == m_characterType && 
						PowerupType.FREEZE == m_powerupType)
					{
						m_startUnfreezeAnimation = true;
						m_gamePtr.StartUnfreezeShakeAnimationForMonsters();
					}
				}

				// The angle advances for the power-up types in the SUGAR_RUSH..CANDY_BASKET range of
				// the PowerupType enum.
				if(m_powerupType >= PowerupType.SUGAR_RUSH && m_powerupType <= PowerupType.CANDY_BASKET)
				{				
					m_powerupEffectAngle += 5.0f;
				}
				
				// Wrapping at 180 keeps the sine non-negative, so alpha swings between 0 and its
				// peak; at 5 degrees per frame one pulse is 36 frames. For types outside the range
				// the angle does not advance, so their alpha stays constant, and is 0 while the
				// angle is at its reset value.
				if(m_powerupEffectAngle >= 180.0f)
				{
					m_powerupEffectAngle = 0.0f;
				}
				
				float angleRadians = m_powerupEffectAngle * Mathf.Deg2Rad;
				float sinValue = (Time.fixedDeltaTime * Mathf.Sin(angleRadians) * 40.0f);
				
				// Freeze powerup shouldn't handle monsters opacity. Only the freeze effect and hero
				// should do it.
				bool bSetOpacity =  true;
				if(CharacterType.HERO == m_characterType && PowerupType.FREEZE == m_powerupType)
				{
					bSetOpacity = false;
				}
				
				if(true == bSetOpacity)
				{
					SetAllOpacity(sinValue);
				}
			}

			if(m_powerupTakenTimeElapsed >= m_powerupTakenMaxTime)
			{
				m_powerupTakenEffectBlinking = false;
				
				// Restore alpha to 1.0
				SetAllOpacity(1.0f);
				
				m_powerupTakenTimeElapsed = 0.0f;
				
				// The type is captured first because UpdatePowerupTakenEffect(false) sets
				// m_powerupType to NONE before the game is told which power-up ended.
				PowerupType powerupType = m_powerupType;
				
				UpdatePowerupTakenEffect(false);
				
				if(null != m_gamePtr)
				{
					m_gamePtr.UpdatePowerupEffectCompleted(powerupType);
				}
			}
		}
		
		// The whole frame returns while a delay runs, including the frame that ends it, so the
		// next state step happens one frame later.
		if(m_delayCharacterStateChange == true)
		{
			m_characterStateDelayTimeElapsed += Time.deltaTime;
			if(m_characterStateDelayTimeElapsed >= m_characterStateDelayTime)
			{
				m_delayCharacterStateChange = false;
				m_characterStateDelayTimeElapsed = 0.0f;
				m_characterStateDelayTime = 0.0f;
			}
			return;
		}
        
        // AI timers advance here, before the state machine below reads them.
        if(null != m_characterAI)
        {
            m_characterAI.UpdateAI(m_characterState);
        }
		
        UpdateCharacterState();
		
		// Skipped once the achievement is earned, so the door-pair search only runs until then.
		if(m_characterType == CharacterType.HERO)
		{
			if(false == AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(
				Achievement.ENTERS_DOOR_WHERE_MONSTER_IS_COMING))
			{
				CheckIfHeroEntersTheDoorWhereMonsterIsComing();
			}
		}

		// IDLE characters never move. This is how a standing hero and the scarecrow's frozen phase
		// stay in place.
		if(m_characterState != CharacterState.IDLE)
		{
			Move ();
		}
    }
    
    // Restart the level
    public void RestartLevel ()
    {     
		// Returns a set-up character to its starting floor and default look without reloading
		// sprites. It relies on m_gamePtr, m_levelInfo and the sprites created by Setup.
		m_powerupType = PowerupType.NONE;
		UpdateCharacterSpeed(false);
		m_powerupTakenTimeElapsed = 0.0f;
		m_powerupTakenEffectBlinking = false;
						
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();
		}
		
		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();
		}
		
		m_powerupTakenEffectGO = null;
		m_powerupTakenEffect2GO = null;
		
		// Undoes the layer 71 a ghost receives during a vertical trip.
		if(MonsterType.GHOST == m_monsterType)
		{
			SetCharacterImageDepth(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED, 30);
		}
		
		// Setup creates m_characterAI only for non-hero characters.
		if(null != m_characterAI)
		{
			m_characterAI.Reset(false);
			m_characterAI.ResetBehaviour(false);
		}
		// Returns monsters to their base behaviour. For example, a vampire that was a bat shows
		// its walk animation again, and a paused scarecrow resumes.
		ChangeCharacterBehaviour(true);
		
        m_delayCharacterStateChange = false;
        m_characterStateDelayTime = 0.0f;
        m_characterStateDelayTimeElapsed = 0.0f;
        
        m_startedTemporaryBehaviour = false;
		
		m_specialBehaviourTargetFloor = -1;
		m_moveToWhichDoorInFloor = -1;
		
		m_hidingSpotType = HidingSpotType.NONE;
		m_hidingSpotState = HidingSpotState.NORMAL;
		
		MoveToOriginalFloor();

		if(null != m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.Hide(true);
		}
		
		if(null != m_animSpriteTransition)
		{
			m_animSpriteTransition.Hide(true);
		}
		
		if(null != m_animSpriteMovement)
		{
			m_animToUse = m_animSpriteMovement;
			m_animToUse.Hide(false);	
		}
		
		// m_spriteToUse is only touched when it is already set, which is the case only for
		// characters with a static side view.
		if(null != m_spriteToUse)
		{
			m_spriteToUse = m_spriteSideView;
			m_spriteToUse.hidden = true;
		}
		
		// Integer Random.Range excludes its upper bound, so the +1 is needed for RIGHT to be
		// picked at all.
		if(MonsterType.MUMMY == m_monsterType)
		{
			SetLookDirection((LookDirection)Random.Range((int)(LookDirection.LEFT), (int)(LookDirection.RIGHT) + 1));
			SetMovement(MovementDirection.UNIDIRECTIONAL);
			UpdateDirection();
		}
		else
		{
			if(null != m_gamePtr && m_gamePtr.IsTutorialLevel() == true)
			{
				UpdateToOriginalMovementDirection();
			}
			else
			{
				SetRandomDirection();
			}
		}
		
		// For heroes too, the speed now comes from CharacterConstants, replacing the HARRY/LARRY
		// constants set during Setup.
		m_speedToMove = CharacterConstants.GetSpeedToMove(m_characterType, m_heroType, m_monsterType, 
			m_gamePtr.IsTutorialLevel());
		
		if(CharacterType.HERO == m_characterType)
		{
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);	
			SetCharacterState(CharacterState.IDLE);
		}
		else
		{
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
			SetCharacterState(CharacterState.MOVING);
		}
		
		// Only blinking door warning effect needs to be stopped.
		if(null != m_doorWarningEffect)
		{
			m_doorWarningEffect.SetState(EffectAnimationState.STOPPED);
			m_doorWarningEffect.Stop();	
		}
		m_doorWarningEffect = null;
		
		m_turnAroundTimeElapsed = 0.0f;
		
		m_startIdleAnimTimer = false;
		m_startIdleAnimTimeElapsed = 0.0f;
		m_idleAnimWaitTimeElapsed = WAIT_TIMER;
		
		SetAllOpacity(1.0f);
		
		// Reapplies the chosen direction's facing and mirroring after the image swap above.
		UpdateDirection();
    	
		ResetCharacterDoorInformation();

		m_candiesCollectedWhenPowerupWasTaken = 0;
	
		m_playingMonsterSound = false;
        
        m_startUnfreezeAnimation = false;
    }
    
    // Reset the level - this cleans up so that a new level can be set.
    public void ResetLevel()
    {
    	// Zero runs first, then the looping sound stops and every sprite GameObject is destroyed.
    	Zero();

		AudioManager.StopLoopingSfx2();
		
		DeleteAllCharacterImages();
    }
    
    /// <summary>
    /// Order matters. m_gamePtr must be assigned before SetCharacter because UpdateInfoForMonster
    /// asks it whether this is a tutorial level, and SetCharacter must create the sprites before
    /// SetCharacterImage can show one.
    /// </summary>
    public void Setup (Game game, LevelInfo levelInfo, CharacterType type, HeroType heroType, 
    	MonsterType monsterType, Rect screenBounds, int floor)
    {
		m_gamePtr = game;
		m_levelInfo = levelInfo;

		m_characterType = type;
		m_heroType = heroType;
		m_monsterType = monsterType;

		m_screenBounds = screenBounds;

		// Both start on the given 1-based floor, and RestartLevel returns to m_originalFloor.
		m_currentFloor = m_originalFloor = floor;

		SetCharacter (m_characterType);

        SetBounds(m_screenBounds);
        
        // A NONE hero type marks a monster, which starts walking with its animation. Heroes stand
        // still with the static side view.
        if(HeroType.NONE == m_heroType)
        {
			SetCharacterState(CharacterState.MOVING);
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
        }
        else
        {
			SetCharacterState(CharacterState.IDLE);
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);
        }
		
		if(MonsterType.MUMMY == monsterType)
		{
			SetLookDirection((LookDirection)Random.Range((int)(LookDirection.LEFT), (int)(LookDirection.RIGHT) + 1));
			SetMovement(MovementDirection.UNIDIRECTIONAL);
			UpdateDirection();
		}
		else
		{
			// On tutorial levels, non-mummy characters keep their current direction here.
			// RestartLevel uses m_originalMoveDirection for them instead.
			if(null != m_gamePtr && m_gamePtr.IsTutorialLevel() == false)
			{
				SetRandomDirection();
			}
		}
		
		// Create the character based off the character type
		if(HeroType.NONE == m_heroType)
		{
			m_characterAI = new CharacterAI();
			m_characterAI.SetCharacter(m_characterType, m_monsterType, m_heroType);
		}
    }
    
    /// <summary>
    /// Values 101 to 199 of the 0..199 range give LEFT and 0 to 100 give RIGHT, so RIGHT comes up
    /// 101 times in 200.
    /// </summary>
    private void SetRandomDirection()
    {
		int branchRandom = Random.Range(0, 200);

		LookDirection lookDirection = LookDirection.NONE;
		MovementDirection moveDirection = MovementDirection.NONE;

		if(branchRandom > 100)
		{
			lookDirection = LookDirection.LEFT;
			moveDirection = MovementDirection.LEFT;
		}
		else
		{
			lookDirection = LookDirection.RIGHT;
			moveDirection = MovementDirection.RIGHT;
		}
		
		SetLookDirection(lookDirection);
		SetMovement(moveDirection);
		UpdateDirection();
    }
    
    public void SetMonsterFloorIndex(int floorIndex)
    {
    	m_monsterFloorIndex = floorIndex;
    }
    
	public void SetOriginalMovementDirection(MovementDirection movementDirection)
	{
		m_originalMoveDirection = movementDirection;
	}
	
	/// <summary>
	/// Restores the stored start direction and refreshes facing and mirroring to match it.
	/// </summary>
	private void UpdateToOriginalMovementDirection()
	{
		m_directionToMove = m_originalMoveDirection;	
		UpdateDirection();
	}

    public void SetLookDirection (LookDirection direction)
    {
		m_lookDirection = direction;
    }
    
    public void SetCharacter (CharacterType type)
    {
		m_characterType = type;
    	
		UpdateCharacterInfo();
    }
    
	public void SetMovement (MovementDirection direction)
	{
		m_directionToMove = direction;
	}
	
	/// <summary>
	/// Only stores the state. No entry actions run, so callers change images and movement
	/// themselves.
	/// </summary>
	public void SetCharacterState(CharacterState newState)
	{
		if(newState != m_characterState)
		{
			m_characterState = newState;
		}
	}

	/// <summary>
	/// One step of the state machine per frame. IDLE and MOVING handle the hero's idle animation
	/// and the AI's behaviour and floor changes. The other states carry a character through a door
	/// pair in this order: MOVING_TO_DOOR_IN_FLOOR, WAITING_FOR_SOURCE_DOOR_TO_OPEN,
	/// SOURCE_DOOR_OPENING, SOURCE_DOOR_CLOSING, WAITING_FOR_TARGET_DOOR_TO_OPEN,
	/// TARGET_DOOR_OPENING, TARGET_DOOR_CLOSING.
	/// </summary>
	private void UpdateCharacterState()
	{
		switch(m_characterState)
		{
			case CharacterState.IDLE:
			case CharacterState.MOVING:
				if(m_characterState == CharacterState.IDLE)
				{
					// Start timer for idle animation if only the hero is idling.
					// Status bar will not be shown then.
					//
					// Also conditions: 
					// 1. Character not in a hiding spot
					// 2. Not using a candy costume.
					if(HidingSpotState.NORMAL == m_hidingSpotState && 
						PowerupType.MONSTER_COSTUME != m_powerupType && 
						CharacterType.HERO == m_characterType)
					{
						// The first frame only arms the timer. After that,
						// m_startIdleAnimTimeElapsed grows past IDLE_TIMER, then
						// m_idleAnimWaitTimeElapsed grows past WAIT_TIMER, and only then does the
						// idle animation start and both counters return to 0.
						if(false == m_startIdleAnimTimer)
						{
							m_startIdleAnimTimer = true;
						}
						else if(m_startIdleAnimTimeElapsed <= IDLE_TIMER)
						{
							m_startIdleAnimTimeElapsed += Time.deltaTime;	
						}
						else if(m_idleAnimWaitTimeElapsed <= WAIT_TIMER)
						{
							m_idleAnimWaitTimeElapsed += Time.deltaTime;
						}
						else
						{
							m_startIdleAnimTimeElapsed = 0.0f;
							m_idleAnimWaitTimeElapsed = 0.0f;
							
							SetCharacterImage(CharacterImageState.CHARACTER_IDLE_ANIMATED);
							UpdateDirection();
					
							// The idle animation's size becomes the collision and movement size
							// until SetAnimation or a behaviour change sets another.
							m_collisionDimension = m_dimensionAnimToUse = m_dimensionAnimIdle;
						}
					}
					else
					{
						// Any other condition, including being a monster, disarms the timer so the
						// count starts over.
						m_startIdleAnimTimer = false;
						m_startIdleAnimTimeElapsed = 0.0f;								
					}
				}
				
				// Heroes have no AI, so they stop here.
				if(null == m_characterAI)
					return;
				
				bool isTimeToChangeFloor = m_characterAI.IsTimeToChangeFloor();
				bool isTimeToChangeBehaviour = m_characterAI.IsTimeToChangeBehaviour();
				bool temporaryBehaviour = m_characterAI.IsTemporaryBehaviourEnabled();
				bool temporaryBehaviourTimeElapsed = m_characterAI.IsTemporaryBehaviourCompleted();

				// A behaviour change uses up the frame, so any floor change waits for a later
				// frame.
				if(true == isTimeToChangeBehaviour)
				{
					if(true == temporaryBehaviour)
					{
						// Temporary behaviour has two phases. The first qualifying frame switches
						// to the special behaviour; once the AI reports it completed, the base
						// behaviour returns and the AI behaviour is reset.
						if(false == m_startedTemporaryBehaviour)
						{
							m_startedTemporaryBehaviour = true;
							ChangeCharacterBehaviour(false);
						}
						else
						{
							if(true == temporaryBehaviourTimeElapsed)
							{
								ChangeCharacterBehaviour(true);
								m_characterAI.ResetBehaviour(false);
								m_startedTemporaryBehaviour = false;	
							}
						}
					}
					else
					{
						// A permanent change, such as a grim reaper turning around, is applied at
						// once and the AI behaviour is reset.
						ChangeCharacterBehaviour(false);
						m_characterAI.ResetBehaviour(false);
					}

					return;
				}
				
				if(isTimeToChangeFloor == true && m_startedTemporaryBehaviour == false)
				{
					if(MonsterType.GHOST == m_monsterType)
					{
						// The value of index will be -1 only in the start. Else it will be 0 or greater.
						if(m_specialBehaviourTargetFloor == -1)
						{
							// The candidates are the floors directly above and below. With 3
							// floors and the ghost on floor 1, previous floor 0 is dropped and
							// next floor 2 is kept, so it always heads to floor 2. On floor 2,
							// both 1 and 3 are candidates.
							List<int> floorIndexList = new List<int>();
							
							// Total number of floors
                            int floorsInLevel = m_levelInfo.floorsInLevel;
							
							// previous floor
							int previousFloor = m_currentFloor - 1;
							
							// next floor
							int nextFloor = m_currentFloor + 1;
															
							// add prev and next indices to temporary list
							if(previousFloor > 0)
							{
								floorIndexList.Add(previousFloor);
							}
							
							if(nextFloor <= floorsInLevel)
							{
								floorIndexList.Add(nextFloor);
							}
							
							// Use a random index from the list of indexes.
							int randomIndex = Random.Range(0, floorIndexList.Count);
							m_specialBehaviourTargetFloor = floorIndexList[randomIndex];
							
							// Lower floor numbers sit higher on screen because y grows toward
							// floor 1. A smaller target floor therefore means UP, and Move adds to
							// y for UP.
							if(m_specialBehaviourTargetFloor < m_currentFloor)
							{
								SetDirection(MovementDirection.UP);
							}
							else
							{
								SetDirection(MovementDirection.DOWN);
							}
							
							// The ghost uses layer 71 while it floats, and Move restores 30 on
							// arrival.
							SetCharacterImageDepth(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED, 71); 
						}
					}
					else
					{
						// GetDoorsInFloor takes a 0-based index, hence the -1. The AI picks which
						// door to walk to and is then reset.
						int doorsInFloor = GetDoorsInFloor(m_currentFloor - 1);
						m_moveToWhichDoorInFloor = m_characterAI.GetNextTargetDoorIndex(m_currentFloor, doorsInFloor);
						
						SetCharacterState(CharacterState.MOVING_TO_DOOR_IN_FLOOR);	

						m_characterAI.Reset(false);
					}
				}
				
				break;
			
			case CharacterState.MOVING_TO_DOOR_IN_FLOOR:
				// Reaching the door counts only when IsCharacterInFrontOfDoor agrees and the door
				// tests as closed. Otherwise the state stays as it is and Move keeps walking.
				if(IsCharacterInFrontOfDoor(m_moveToWhichDoorInFloor) == true)
				{
					if(IsDoorClosed(m_moveToWhichDoorInFloor) == true)
					{
						m_characterReachedDoor = true;
	
						SetCharacterState(CharacterState.WAITING_FOR_SOURCE_DOOR_TO_OPEN);
						SetMovement(MovementDirection.NONE);

						m_currentDoorInfo = GetDoorInfo(m_currentFloor, m_moveToWhichDoorInFloor);
				
						// Since the source door is opening, change the character image to its backview
						SetCharacterImage(CharacterImageState.CHARACTER_BACK);
						
						if(m_characterType == CharacterType.HERO)
						{
							AudioManager.PlaySfx(SfxFile.DOOR_OPEN);
						}
					}
				}
				break;
			
			// Polled every frame until the source door's animation state reads DOOR_OPENED. The
			// back sprite then goes to layer 12 and a 0.5 s delay follows.
			case CharacterState.WAITING_FOR_SOURCE_DOOR_TO_OPEN:
				if(m_currentDoorInfo.DoorAnimState == DoorState.DOOR_OPENED)
				{
					SetCharacterImageDepth(CharacterImageState.CHARACTER_BACK, 12);
						
					m_currentDoorInfo.UpdateDoorState(DoorState.DOOR_OPENED);
					
					if(m_characterType == CharacterType.MONSTER)
					{
						// Set the delay after which the door should close.
						SetCharacterStateChangeDelay(0.5f);
					}
					else
					{
						// Heroes hide the teleportation hat while inside the door pair and show it
						// again when the target door opens.
						m_gamePtr.ShowTeleportationHatForCharacter(false);
						SetCharacterStateChangeDelay(0.5f);
					}

					SetCharacterState(CharacterState.SOURCE_DOOR_OPENING);
				}
				break;
			
			// A one-frame pass-through. The 0.5 s delay set on the way in has already elapsed, so
			// the door can move on to closing.
			case CharacterState.SOURCE_DOOR_OPENING:
				SetCharacterState(CharacterState.SOURCE_DOOR_CLOSING);
				
				m_characterEnteredDoor = true;
				break;
			
			// The character is relocated to the target door while no image is shown (image NONE),
			// and the state then waits for that door to open.
			case CharacterState.SOURCE_DOOR_CLOSING:
				if(m_characterType == CharacterType.HERO)
				{
					AudioManager.PlaySfx(SfxFile.DOOR_CLOSE);
				}
				
				// Hide the door switch only after the door has been closed. Then change the depth so that the monster can be
				// visible even behind the floor, visual type - character is the highest.
				SetCharacterImage(CharacterImageState.NONE);
				SetCharacterImageDepth(CharacterImageState.CHARACTER_BACK, 30);
									
				m_currentDoorInfo.UpdateDoorState(DoorState.DOOR_CLOSED);
				
				int targetDoorIndex = m_currentDoorInfo.m_targetDoorIndexInFloor;
				int targetFloor = m_currentDoorInfo.m_targetDoorFloor;
				
				// Besides returning the door, MoveCharacterToTargetDoor sets m_currentFloor to the
				// target floor and places the character at the target door.
				m_targetDoorInfo = null;
				m_targetDoorInfo = MoveCharacterToTargetDoor(targetFloor, targetDoorIndex);

				SetCharacterState(CharacterState.WAITING_FOR_TARGET_DOOR_TO_OPEN);
				
				// Hide the powerup effect GO for now. The Show function will be called only for the target door opening
				// state.
				if(null != m_powerupTakenEffectGO)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
					powerupEffect.SetHidden(true);
				}
					
				if(null != m_powerupTakenEffect2GO)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
					powerupEffect.SetHidden(true);
				}
				
				if(m_characterType == CharacterType.MONSTER)
				{
					// delay to give the door switch a gap before the door starts opening
					SetCharacterStateChangeDelay(2.0f);

					// m_currentFloor already holds the target floor here, because
					// MoveCharacterToTargetDoor has just updated it.
					int heroCurrentFloor = m_gamePtr.GetHeroCurrentFloor();

					// show warning if monster is just going to appear on the floor where hero is currently present.
					if(heroCurrentFloor == m_currentFloor)
					{
						EffectAsset effectAsset = m_gamePtr.GetEffectAsset(EffectType.WARNING, true, false, 50);
						if(null != effectAsset)
						{
							// The warning sits 16 units up in y from the door sprite's position,
							// and the asset is marked unavailable while this character holds it.
							Vector2 effectPosition = m_targetDoorInfo.GetDoorSpritePosition();
							effectPosition.y += 16.0f;
							m_doorWarningEffect = effectAsset.Effect;
							m_doorWarningEffect.SetPosition(effectPosition);

							m_doorWarningEffect.Play();

							effectAsset.Available = false;
						}
					}
				}
				break;

			case CharacterState.WAITING_FOR_TARGET_DOOR_TO_OPEN:
				if(m_targetDoorInfo.DoorAnimState == DoorState.DOOR_OPENED)
				{
					// Stop the blinking effect after the door is about to open to signal the monster is coming.
					if(null != m_doorWarningEffect)
					{
						m_doorWarningEffect.SetState(EffectAnimationState.STOPPED);
						m_doorWarningEffect.Stop();	
					}
					m_doorWarningEffect = null;
					
					m_targetDoorInfo.UpdateDoorState(DoorState.DOOR_OPENED);
					
					SetCharacterState(CharacterState.TARGET_DOOR_OPENING);
					
					SetCharacterStateChangeDelay(0.5f);					
				}
				break;

			// The front view shows the character facing out of the door. Only the first effect
			// object is unhidden here; the second stays hidden until UpdatePowerupEffect or
			// SetHidingSpotState shows it.
			case CharacterState.TARGET_DOOR_OPENING:
				
				SetCharacterImage(CharacterImageState.CHARACTER_FRONT);					
				SetCharacterState(CharacterState.TARGET_DOOR_CLOSING);
				
				// Show the hidden powerup effect GO as the door has opened now.
				if(null != m_powerupTakenEffectGO)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
					powerupEffect.SetHidden(false);
				}
					
				if(m_characterType == CharacterType.MONSTER)
				{	
					StartPlayingMonsterSound();
					
					// Wait for sometime while monster is visible outside door.
					SetCharacterStateChangeDelay(1.0f);
				}
				else
				{
					m_gamePtr.ShowTeleportationHatForCharacter(true);
				}
			
				break;
				
			// Horizontal movement resumes in the facing direction (the mummy keeps UNIDIRECTIONAL)
			// and both doors are restored. Heroes then stand idle and monsters walk again.
			case CharacterState.TARGET_DOOR_CLOSING:
				m_targetDoorInfo.UpdateDoorState(DoorState.DOOR_CLOSED);
				
				MovementDirection movementDirection = MovementDirection.NONE;

				if(MonsterType.MUMMY == m_monsterType)
				{
					movementDirection = MovementDirection.UNIDIRECTIONAL;
				}
				else
				{
					movementDirection = (m_lookDirection == LookDirection.LEFT?MovementDirection.LEFT:MovementDirection.RIGHT);
				}
				
				SetDirection(movementDirection);

				m_currentDoorInfo.RestoreOriginalState();
				m_targetDoorInfo.RestoreOriginalState();
					
				m_characterExitedDoor = true;
				
				if(m_characterType == CharacterType.HERO)
				{
					SetCharacterState(CharacterState.IDLE);
					SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);
					UpdateDirection();
					
					// Heroes drop the door highlight set by SetTargetPosition and refresh the
					// presence glow on their new floor.
					m_gamePtr.ShowDoorHighlight(false, Vector2.zero, Vector2.zero);
					
					m_gamePtr.UpdateHeroPresentGlowPosition();

					UpdatePowerupEffect(false);
				}
				else if(m_characterType == CharacterType.MONSTER)
				{
					SetCharacterState(CharacterState.MOVING);
					SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
				}
				break;

			// No state step happens here. Update still calls Move, because the state is not IDLE,
			// so the current direction decides whether the character moves.
			case CharacterState.CAUGHT_HERO:
				break;

		}
	}
	
	/// <summary>
	/// Hero only. Stops the hero, clears any power-up and its effects, and shows the static side
	/// view facing the current direction.
	/// </summary>
	public void ChangeToIdleState()
	{
		if(m_characterType == CharacterType.HERO)
		{
			SetCharacterState(CharacterState.IDLE);
						
			// To be on safe side - reset powerup animation
			ResetPowerupRelated();
			
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);
			UpdateDirection();
		}
	}
	
	/// <summary>
	/// Returns a monster to its base behaviour before switching to the walk animation and MOVING.
	/// Heroes get only the image and state change.
	/// </summary>
	public void ChangeToMovingState()
	{
		ChangeCharacterBehaviour(true);
		
		SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
		SetCharacterState(CharacterState.MOVING);
	}
	
	
	/// <summary>
	/// Relies on CharacterState ordering: every state from SOURCE_DOOR_OPENING to
	/// SOURCE_DOOR_CLOSING counts as entering a door. m_currentDoorInfo is already set by then,
	/// because it is assigned when the door is reached.
	/// </summary>
	private void CheckIfHeroEntersTheDoorWhereMonsterIsComing()
	{
		if(m_characterState >= CharacterState.SOURCE_DOOR_OPENING && m_characterState <= CharacterState.SOURCE_DOOR_CLOSING)
		{
			if(m_gamePtr.IsAnyMonsterComingThroughThisDoor(m_currentFloor, m_currentDoorInfo.m_indexInFloor))
			{
				AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(
					Achievement.ENTERS_DOOR_WHERE_MONSTER_IS_COMING);
			}
		}
	}

	/// <summary>
	/// Shows the catch pose and flips the static sprites. With changeDirection, the look direction
	/// is overwritten first so the pose faces the given way.
	/// </summary>
	public void SetMonsterCaughtHero(bool changeDirection, LookDirection characterDirection)
	{
		if(changeDirection == true)
		{
			m_lookDirection = characterDirection;
		}
		
		SetCharacterImage(CharacterImageState.CHARACTER_CATCHES_OR_IS_CAUGHT);
		UpdateSpriteDirection();
	}
	
	private void UpdateCharacterInfo()
	{
		switch(m_characterType)
		{
			case CharacterType.HERO:
				UpdateInfoForHero();
				break;
				
			case CharacterType.MONSTER:
				UpdateInfoForMonster();
				break;
		}
		
		SetCharacterImageFiles();
		
		// Frame rates are 18 fps for the hero walk and 8 fps for monster walks, plus 20 fps for
		// the vampire's bat animation. Monsters without a special animation pass 0, which is never
		// used because their file name is empty.
		if(MonsterType.VAMPIRE == m_monsterType)
		{
			SetAnimation(8.0f, 20.0f);
		}
		else if(MonsterType.JACK_O_LANTERN == m_monsterType)
		{
			SetAnimation(8.0f, 0.0f);
		}
		else if(CharacterType.HERO == m_characterType)
		{
			SetAnimation(18.0f, 0.0f);
		}
		else
		{
			SetAnimation(8.0f, 0.0f);
		}
	}
	
	/// <summary>
	/// HARRY and LARRY share every image file and differ only in normal speed, 130 against 100.
	/// </summary>
	private void UpdateInfoForHero()
	{
		switch(m_heroType)
		{
			case HeroType.HARRY:
				m_spriteBackFile = "Hero/harry_back";
				m_spriteFrontFile = "Hero/harry_front";
				m_spriteSideViewFile = "Hero/harry";
				m_spriteCaughtFile = "Hero/harry_scarepose";
				m_animationFile = "Hero/Harry/Move/harry_walk_";
				if(null != m_hidingSpotFile)
				{
					m_hidingSpotFile[0] = string.Empty;
					m_hidingSpotFile[1] = string.Empty;
				}
				m_idleAnimationFile = "Hero/Harry/Idle/harry_idle_";
				m_speedToMove = HARRY_NORMAL_SPEED;
				break;
				
			case HeroType.LARRY:
				m_spriteBackFile = "Hero/harry_back";
				m_spriteFrontFile = "Hero/harry_front";
				m_spriteSideViewFile = "Hero/harry";
				m_spriteCaughtFile = "Hero/harry_scarepose";
				m_animationFile = "Hero/Harry/Move/harry_walk_";
				if(null != m_hidingSpotFile)
				{
					m_hidingSpotFile[0] = string.Empty;
					m_hidingSpotFile[1] = string.Empty;
				}
				m_idleAnimationFile = "Hero/Harry/Idle/harry_idle_";
				m_speedToMove = LARRY_NORMAL_SPEED;
				break;
		}
		
		m_sheet = SpriteSheet.GAME_ASSETS;
	}
	
	/// <summary>
	/// Monsters set no m_spriteSideViewFile, so they have no static side view and show the movement
	/// animation instead. The ghost has no back or front sprite. Only the scarecrow has a
	/// behaviour-start pose, and only the vampire has special and transition animations.
	/// </summary>
	private void UpdateInfoForMonster()
	{
		switch(m_monsterType)
		{
			case MonsterType.FRANKENSTEIN:
				m_spriteBackFile = "Monster/Front_Back/frankenstein_back";
				m_spriteFrontFile = "Monster/Front_Back/frankenstein_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/frankenstein_scarepose";
				m_animationFile = "Monster/Frankenstein/Frankenstein_";
				break;
				
			case MonsterType.GHOST:
				m_spriteBackFile = string.Empty;
				m_spriteFrontFile = string.Empty;
				m_spriteCaughtFile = "Monster/Caught_Hero/ghost_scarepose";
				m_animationFile = "Monster/Ghost/Ghost_";
				break;
				
			case MonsterType.GRIM_REAPER:
				m_spriteBackFile = "Monster/Front_Back/grimreaper_back";
				m_spriteFrontFile = "Monster/Front_Back/grimreaper_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/grimreaper_scarepose";
				m_animationFile = "Monster/Grim Reaper/GrimReaper_";
				break;
				
			case MonsterType.JACK_O_LANTERN:
				m_spriteBackFile = "Monster/Front_Back/jol_back";
				m_spriteFrontFile = "Monster/Front_Back/jol_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/jol_scare";
				m_animationFile = "Monster/J-O-L/jol_";
				break;
				
			case MonsterType.MUMMY:
				m_spriteBackFile = "Monster/Front_Back/mummy_back";
				m_spriteFrontFile = "Monster/Front_Back/mummy_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/mummy_scarepose";
				m_animationFile = "Monster/Mummy/Mummy_";
				break;
				
			case MonsterType.SCARECROW:
				m_spriteBackFile = "Monster/Front_Back/scarecrow_back";
				m_spriteFrontFile = "Monster/Front_Back/scarecrow_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/scarecrow_scarepose";
				m_spriteBehaviourStartStaticFile = "Monster/Scarecrow/scarecrow_behaviour_start";
				m_animationFile = "Monster/Scarecrow/Scarecrow_";
				break;
				
			case MonsterType.VAMPIRE:
				m_spriteBackFile = "Monster/Front_Back/vampire_back";
				m_spriteFrontFile = "Monster/Front_Back/vampire_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/vampire_scarepose";
				m_animationFile = "Monster/Vampire Floating/Vampire_Floating_";
				m_specialBehaviourFile = "Monster/Bat/vampire_fly_";
				m_transitionFile = "poof_";
				break;
				
			case MonsterType.WEREWOLF:
				m_spriteBackFile = "Monster/Front_Back/werewolf_back";
				m_spriteFrontFile = "Monster/Front_Back/werewolf_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/werewolf_scarepose";
				m_animationFile = "Monster/Werewolf/werewolf_";
				break;
				
			case MonsterType.WITCH:
				m_spriteBackFile = "Monster/Front_Back/witch_back";
				m_spriteFrontFile = "Monster/Front_Back/witch_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/witch_scarepose";
				m_animationFile = "Monster/Witch/Witch_";
				break;
				
			case MonsterType.ZOMBIE:
				m_spriteBackFile = "Monster/Front_Back/zombie_back";
				m_spriteFrontFile = "Monster/Front_Back/zombie_front";
				m_spriteCaughtFile = "Monster/Caught_Hero/zombie_scarepose";
				m_animationFile = "Monster/Zombie/Zombie_";
				break;
		}
		
		// This reads m_gamePtr, which is why Setup assigns it before SetCharacter.
		m_speedToMove = CharacterConstants.GetSpeedToMove(m_characterType, m_heroType, m_monsterType, 
			m_gamePtr.IsTutorialLevel());
		m_sheet = SpriteSheet.GAME_ASSETS;
	}
	
	public void SetBounds(Rect screenBounds)
	{
		m_screenBounds = screenBounds;
	}
	
	/// <summary>
	/// Creates each static sprite at most once. A field that is already set, or an empty file name,
	/// is left alone, so calling this again does not duplicate sprites.
	/// </summary>
	public void SetCharacterImageFiles()
	{
		if(null == m_spriteBack && !m_spriteBackFile.Equals(string.Empty))
		{
			m_spriteBack = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, m_spriteBackFile, 30);
		}
		
		if(null == m_spriteFront && !m_spriteFrontFile.Equals(string.Empty))
		{
			m_spriteFront = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, m_spriteFrontFile, 30);
		}
		
		if(null == m_spriteSideView && !m_spriteSideViewFile.Equals(string.Empty))
		{
			m_spriteSideView = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, m_spriteSideViewFile, 30);
		}
		
		if(null == m_spriteCaught && !m_spriteCaughtFile.Equals(string.Empty))
		{
			m_spriteCaught = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, m_spriteCaughtFile, 30);
		}
		
		if(null == m_spriteBehaviourStart && !m_spriteBehaviourStartStaticFile.Equals(string.Empty))
		{
			m_spriteBehaviourStart = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, m_spriteBehaviourStartStaticFile, 30);
		}
		
		// Monsters end up with null here because they have no side-view file.
		m_spriteToUse = m_spriteSideView;
	}
	
	/// <summary>
	/// All four animations use a zero offset. The special, transition and idle animations start
	/// hidden, so only the movement animation can show until SetCharacterImage or a behaviour
	/// change picks another.
	/// </summary>
	public void SetAnimation(float fps, float specialBehaviourFps)
	{
		Vector2 animOffset = Vector2.zero;
		
		if(null == m_animSpriteMovement && !m_animationFile.Equals(string.Empty))
		{
			m_animSpriteMovement = gtSpriteManager.AddAnimatedSprite((int)m_sheet, m_animationFile, 30, fps, 1, true);
			m_dimensionAnim.x = m_animSpriteMovement.width;
			m_dimensionAnim.y = m_animSpriteMovement.height;
			m_animSpriteMovement.SetOffset(animOffset);
		}
		
		if(null == m_animSpriteSpecialBehaviour && !m_specialBehaviourFile.Equals(string.Empty))
		{
			m_animSpriteSpecialBehaviour = gtSpriteManager.AddAnimatedSprite((int)m_sheet, m_specialBehaviourFile, 30, 
				specialBehaviourFps, 1, true);
			m_animSpriteSpecialBehaviour.Hide(true);
			m_dimensionAnimSpecialBehaviour.x = m_animSpriteSpecialBehaviour.width;
			m_dimensionAnimSpecialBehaviour.y = m_animSpriteSpecialBehaviour.height;
			m_animSpriteSpecialBehaviour.SetOffset(animOffset);
		}
		
		if(null == m_animSpriteTransition && !m_transitionFile.Equals(string.Empty))
		{
			m_animSpriteTransition = gtSpriteManager.AddAnimatedSprite((int)m_sheet, m_transitionFile, 40, 15.0f, 1, false);
			m_animSpriteTransition.Hide(true);
			m_dimensionAnimTransition.x = m_animSpriteTransition.width;
			m_dimensionAnimTransition.y = m_animSpriteTransition.height;
			m_animSpriteTransition.SetOffset(animOffset);
		}
		
		if(null == m_animSpriteIdle && !m_idleAnimationFile.Equals(string.Empty))
		{
			m_animSpriteIdle = gtSpriteManager.AddAnimatedSprite((int)m_sheet, m_idleAnimationFile, 40, 6.0f, 1, false);
			m_animSpriteIdle.Hide(true);
			m_dimensionAnimIdle.x = m_animSpriteIdle.width;
			m_dimensionAnimIdle.y = m_animSpriteIdle.height;
			m_animSpriteIdle.SetOffset(animOffset);
		}
		
		// The movement animation becomes the active one, and its size becomes the collision and
		// movement size.
		m_animToUse = m_animSpriteMovement;
		m_collisionDimension = m_dimensionAnimToUse = m_dimensionAnim;
	}
	
	/// <summary>
	/// true starts a power-up's side effects (only SUGAR_RUSH changes speed) and zeroes the candy
	/// count. false ends the power-up: it stops both effects, awards the candy achievements, clears
	/// the type and restores normal speed.
	/// </summary>
	public void UpdatePowerupTakenEffect(bool startedPowerEffect)
	{
		if(startedPowerEffect == true)
		{
			switch(m_powerupType)
			{
				case PowerupType.MONSTER_COSTUME:
					break;
				
				case PowerupType.SUGAR_RUSH:
					UpdateCharacterSpeed(true);
					break;
			}

			m_candiesCollectedWhenPowerupWasTaken = 0;
		}
		else
		{
			if(null != m_powerupTakenEffectGO)
			{
				Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
				powerupEffect.SetState(EffectAnimationState.STOPPED);
				powerupEffect.SetAlpha(1.0f);
				powerupEffect.Stop();	
				
				m_powerupTakenEffectGO = null;
			}
			
			if(null != m_powerupTakenEffect2GO)
			{
				Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
				powerupEffect.SetState(EffectAnimationState.STOPPED);
				powerupEffect.SetAlpha(1.0f);
				powerupEffect.Stop();		
				
				m_powerupTakenEffect2GO = null;
			}
			
			// Example: a sugar rush that ends with 0 candies earns
			// NO_CANDIES_COLLECTED_DURING_SUGAR_RUSH, and one that ends with at least
			// MAX_CANDIES_TO_COLLECT_IN_CANDY_RUSH_MODE earns CANDIES_COLLECTED_DURING_SUGAR_RUSH.
			// Other types earn nothing here.
			Achievement achievementNone = Achievement.NONE;
			Achievement achievementEnough = Achievement.NONE;
			int maxCandiesCount = 0;
			
			if(PowerupType.SUGAR_RUSH == m_powerupType)
			{
				achievementNone = Achievement.NO_CANDIES_COLLECTED_DURING_SUGAR_RUSH;
				achievementEnough = Achievement.CANDIES_COLLECTED_DURING_SUGAR_RUSH;
				maxCandiesCount = AchievementsInfo.MAX_CANDIES_TO_COLLECT_IN_CANDY_RUSH_MODE;
			}
			else if(PowerupType.MONSTER_COSTUME == m_powerupType)
			{
				achievementNone = Achievement.NO_CANDIES_COLLECTED_DURING_MONSTER_COSTUME;
				achievementEnough = Achievement.CANDIES_COLLECTED_DURING_MONSTER_COSTUME;
				maxCandiesCount = AchievementsInfo.MAX_CANDIES_TO_COLLECT_IN_MONSTER_COSTUME_MODE;
			}
			
			if(PowerupType.SUGAR_RUSH == m_powerupType || PowerupType.MONSTER_COSTUME == m_powerupType)
			{
				if(false == AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(achievementNone) && 
					0 == m_candiesCollectedWhenPowerupWasTaken)
				{
					AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(achievementNone);
				}
				
				if(false == AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(achievementEnough) && 
					m_candiesCollectedWhenPowerupWasTaken >= maxCandiesCount)
				{
					AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(achievementEnough);
				}
			}
			
			m_powerupType = PowerupType.NONE;
			m_candiesCollectedWhenPowerupWasTaken = 0;
			
			UpdateCharacterSpeed(false);
		}
	}
	
	public void UpdateCharacterSpeed(bool bUsedPowerup)
	{
		// Update speed only when using boots - don't update speed with other powerups since
		// we don't want character to be faster than boots.
		
		if(true == bUsedPowerup)
		{
			// Only heroes are affected. A monster's hero type is NONE, so its speed stays as it
			// was.
			if(HeroType.HARRY == m_heroType)
			{
				m_speedToMove = HARRY_SUGAR_RUSH_SPEED;
			}
			else if(HeroType.LARRY == m_heroType)
			{
				m_speedToMove = LARRY_SUGAR_RUSH_SPEED;
			}
		}
		else
		{
			if(HeroType.HARRY == m_heroType)
			{
				m_speedToMove = HARRY_NORMAL_SPEED;
			}
			else if(HeroType.LARRY == m_heroType)
			{
				m_speedToMove = LARRY_NORMAL_SPEED;
			}		
		}
	}
	
	/// <summary>
	/// resetToOriginalBehaviour true returns to the base behaviour and false enters the special
	/// one. Only GRIM_REAPER, SCARECROW and VAMPIRE react; the other monster types do nothing.
	/// </summary>
	private void ChangeBehaviourForMonster(bool resetToOriginalBehaviour)
	{
		switch(m_monsterType)
		{
			case MonsterType.FRANKENSTEIN:
			case MonsterType.GHOST:
                break;
                
            case MonsterType.GRIM_REAPER:
                // The grim reaper reverses its horizontal direction on every call, whatever the
                // flag, so entering and leaving a temporary behaviour each turn it around.
                if(m_directionToMove == MovementDirection.LEFT)
                {
					SetDirection(MovementDirection.RIGHT);
                }
                else if(m_directionToMove == MovementDirection.RIGHT)
                {
					SetDirection(MovementDirection.LEFT);
                }
                break;
                
			case MonsterType.JACK_O_LANTERN:
			case MonsterType.MUMMY:
				break;
			
			case MonsterType.SCARECROW:
				// The special phase pauses every animation, shows the static behaviour-start pose
				// and sets IDLE, which stops Move. The AI keeps running, so a later reset unpauses
				// the scarecrow and sets MOVING again.
				if(true == resetToOriginalBehaviour)
				{
					PauseAllAnimation(false);
					
					SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
					SetCharacterState(CharacterState.MOVING);
				}
				else
				{
					PauseAllAnimation(true);
							
					SetCharacterImage(CharacterImageState.CHARACTER_BEHAVIOUR_START_SIDE_VIEW_STATIC);
					UpdateSpriteDirection();
					SetCharacterState(CharacterState.IDLE);
				}
				break;
				
			// Switches between the walk animation at base speed and the bat animation at twice
			// base speed, playing the transition once at each switch. m_animToUse and
			// m_dimensionAnimToUse follow the active form, so screen limits and door tests use the
			// bat's size while it flies.
			case MonsterType.VAMPIRE:
				if(true == resetToOriginalBehaviour)
				{
					if(null != m_animSpriteSpecialBehaviour)
					{
						m_animSpriteSpecialBehaviour.Hide(true);
						m_animSpriteTransition.PlayOnce();
					}
					
					if(null != m_animSpriteMovement)
					{
						m_animSpriteMovement.Hide(false);
						m_animSpriteMovement.SetPos(m_position);
						m_animToUse = m_animSpriteMovement;
						m_dimensionAnimToUse = m_dimensionAnim;
						m_speedToMove = CharacterConstants.GetSpeedToMove(m_characterType, m_heroType, m_monsterType,
							m_gamePtr.IsTutorialLevel());
					}
				}
				else
				{
					if(null != m_animSpriteMovement)
					{
						m_animSpriteMovement.Hide(true);
						m_animSpriteTransition.Hide(false);
						m_animSpriteTransition.SetPos(m_position);
						m_animSpriteTransition.PlayOnce();
					}
					
					if(null != m_animSpriteSpecialBehaviour)
					{
						m_animSpriteSpecialBehaviour.Hide(false);
						m_animSpriteSpecialBehaviour.SetPos(m_position);
						m_animToUse = m_animSpriteSpecialBehaviour;
						m_dimensionAnimToUse = m_dimensionAnimSpecialBehaviour;
						m_speedToMove = CharacterConstants.GetSpeedToMove(
							m_characterType, m_heroType, m_monsterType, m_gamePtr.IsTutorialLevel()) * 2.0f;		
					}					
				}
				
				// Mirrors the newly active animation to match the current direction.
				UpdateDirection();
				break;
				
			case MonsterType.WEREWOLF:
			case MonsterType.WITCH:
			case MonsterType.ZOMBIE:
				break;
		}
	}

	
	// This is for resetting the look and movement direction to be same if resetting back from special
	// behaviour.
	private void UpdateDirectionBasedOnLookDirection()
	{
		// After a ghost's vertical trip the movement direction is still UP or DOWN. This turns it
		// back into LEFT or RIGHT from the facing, and leaves UNIDIRECTIONAL untouched.
		if(false == (m_directionToMove == MovementDirection.UNIDIRECTIONAL))
		{
			if(LookDirection.LEFT == m_lookDirection)
			{
				SetDirection(MovementDirection.LEFT);
			}
			else if(LookDirection.RIGHT == m_lookDirection)
			{
				SetDirection(MovementDirection.RIGHT);
			}
		}
	}

	// Get the total number of doors (whole cycle) for current floor
	public int GetDoorsInFloor(int whichFloor)
	{
		// whichFloor is 0-based here, since the caller passes m_currentFloor - 1. An index at or
		// past floorsInLevel yields 0 doors.
		int numDoors = 0;
		if(whichFloor < m_levelInfo.floorsInLevel)
		{
			FloorInfo fInfo = m_levelInfo.floorInfoList[whichFloor];
			numDoors = fInfo.doorsInFloor;
		}
		
		return numDoors;
	}
	
	// Get the door information (from enabled door pair only)
	public Door GetDoorInfo(int whichFloor, int whichDoor)
	{
		// Scans enabled door pairs in list order and returns the first door whose floor and index
		// both match, or null if none does. Floors here are 1-based, like m_currentFloor.
		Door doorInfo = null;
		List<DoorPair> doorPairList = m_gamePtr.DoorPairsList;
		foreach(DoorPair doorPair in doorPairList)
		{
			if(doorPair.Enabled == true)
			{
				Door door1 = doorPair.GetDoor(0);
				Door door2 = doorPair.GetDoor(1);
				bool bInformationFound = false;
				
				if(null != door1 && whichFloor == door1.m_floor && whichDoor == door1.m_indexInFloor)
				{
					doorInfo = door1;
					bInformationFound = true;
				}
				else if(null != door2 && whichFloor == door2.m_floor && whichDoor == door2.m_indexInFloor)
				{	
					doorInfo = door2;
					bInformationFound = true;
				}
				
				if(true == bInformationFound)
					break;
			}
		}
		
		return doorInfo;
	}
	// Move character to a target door on target floor.
	// Returns the door information at which the character is moving
	private Door MoveCharacterToTargetDoor(int floor, int doorIndex)
	{
		// Besides finding the door, this places the character: m_currentFloor becomes floor and
		// the position becomes the door's position on that floor, 15 units lower for heroes. A
		// matching door whose own target floor or index is -1 is skipped. With no usable match,
		// nothing moves and null is returned.
		Door doorInfo = null;
		
		List<DoorPair> doorList = m_gamePtr.DoorPairsList;
		foreach(DoorPair doorPair in doorList)
		{
			if(doorPair.Enabled == true)
			{
				Door targetDoor = null;
				Door door1 = doorPair.GetDoor(0);
				Door door2 = doorPair.GetDoor(1);
				bool bInformationFound = false;
												
				if(null != door1 && floor == door1.m_floor && doorIndex == door1.m_indexInFloor)
				{
					targetDoor = door1;
					bInformationFound = true;
				}
				else if(null != door2 && floor == door2.m_floor && doorIndex == door2.m_indexInFloor)
				{
					targetDoor = door2;
					bInformationFound = true;
				}
				
				if(true == bInformationFound && 
					(-1 != targetDoor.m_targetDoorFloor && -1 != targetDoor.m_targetDoorIndexInFloor))
				{
					// IPHONE_5 is the reference device DeviceManager picks when the screen's long
					// side is at least 1.55 times its short side. On vertical levels that device
					// shifts every floor's y by 88.
					float floorSubtract = 0.0f;
					if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
						m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
                    {
                        floorSubtract = 88.0f;
                    }

					m_currentFloor = floor;
					FloorInfo fInfo = m_levelInfo.floorInfoList[m_currentFloor - 1];
					
					float floorHeight = m_gamePtr.FloorHeight;
					// Floor y example: with floorHeight 100 and 3 floors, startPosY is 250, so
					// floor 1 sits at 250, floor 2 at 150 and floor 3 at 50, before floorSubtract.
					float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
					float currentPosY = startPosY - ((m_currentFloor - 1) * floorHeight) - floorSubtract;

					Vector2 targetDoorPosition = Game.GetDoorPosition(doorIndex, fInfo.doorPositionsInFloor, 
						currentPosY, m_levelInfo.levelOrientation);
					
					if(m_characterType == CharacterType.HERO)
					{
						targetDoorPosition.y -= 15.0f;
					}
						
					SetPosition(targetDoorPosition);
						
					doorInfo = targetDoor;
					
					break;
				}
			}
		}
		return doorInfo;
	}
	
	/// <summary>
	/// Heroes go to a fixed x (480 on horizontal levels, 320 on vertical ones, half the screen
	/// width otherwise) at the floor's y minus 15. Monsters go to Game.GetMonsterPosition for their
	/// floor and slot index.
	/// </summary>
	private void MoveToOriginalFloor()
	{
		float floorSubtract = 0.0f;
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
			m_gamePtr.CurrentLevelOrientation == LevelOrientation.VERTICAL)
        {
            floorSubtract = 88.0f;
        }
		
		m_currentFloor = m_originalFloor;
		
		float xPos = 0;
		float yPos = 0;
		
		if(m_characterType == CharacterType.HERO)
		{
			float floorHeight = m_gamePtr.FloorHeight;
			float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
			float currentPosY = startPosY - ((m_currentFloor - 1) * floorHeight) - floorSubtract;
			
			if(m_gamePtr.CurrentLevelOrientation == LevelOrientation.HORIZONTAL)
			{
				xPos = 480;
			}
			else if(m_gamePtr.CurrentLevelOrientation == LevelOrientation.VERTICAL)
			{
				xPos = 320;
			}
			else
			{
				xPos = m_screenBounds.width / 2.0f;
			}

			yPos = currentPosY - 15.0f;
		}
		else if(m_characterType == CharacterType.MONSTER)
		{
			Vector2 monsterPosition = Game.GetMonsterPosition(m_currentFloor, m_monsterFloorIndex, 
				m_levelInfo.floorsInLevel, m_levelInfo.levelOrientation);
			xPos = monsterPosition.x;
			yPos = monsterPosition.y;
		}
		
		SetPosition(xPos, yPos);
	}
	
	// Only hero uses this function.
	private void MoveToThisFloor(int floor, Vector2 position)
	{
		// Uses the same floor y formula and 15-unit hero offset as MoveToOriginalFloor, but keeps
		// the given x. Monsters are not moved.
		float floorSubtract = 0.0f;
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
			m_gamePtr.CurrentLevelOrientation == LevelOrientation.VERTICAL)
        {
            floorSubtract = 88.0f;
        }
		
		if(m_characterType == CharacterType.HERO)
		{
			m_currentFloor = floor;

			float xPos = position.x;
			float yPos = 0.0f;
			
			float floorHeight = m_gamePtr.FloorHeight;
			float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
			float currentPosY = startPosY - ((m_currentFloor - 1) * floorHeight) - floorSubtract;
			
			yPos = currentPosY - 15.0f;
			
			SetPosition(xPos, yPos);
		}
	}
	
	public CharacterState CurrentState
	{
		get
		{
			return m_characterState;
		}
	}
	
	public LookDirection LookDirection
	{
		get
		{
			return m_lookDirection;
		}
	}

	public MovementDirection MovementDirection
	{
		get
		{
			return m_directionToMove;
		}
	}

	public MonsterType MonsterType
	{
		get
		{
			return m_monsterType;
		}
	}
	
	public CharacterState CharacterState
	{
		get
		{
			return m_characterState;
		}
	}
	
	/// <summary>
	/// Pauses or resumes every animation and both power-up effects, then redraws each once so the
	/// paused frame shows. m_animToUse is one of the animations above, so it gets the call twice.
	/// </summary>
	public void PauseAllAnimation(bool bPause)
	{
		if(null != m_animSpriteMovement)
		{
			m_animSpriteMovement.PauseAnim(bPause);
			m_animSpriteMovement.UpdateSpritesOnce();
		}

		if(null != m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.PauseAnim(bPause);
			m_animSpriteSpecialBehaviour.UpdateSpritesOnce();
		}
		
		if(null != m_animSpriteTransition)
		{
			m_animSpriteTransition.PauseAnim(bPause);
			m_animSpriteTransition.UpdateSpritesOnce();
		}
		
		if(null != m_animSpriteIdle)
		{
			m_animSpriteIdle.PauseAnim(bPause);
			m_animSpriteIdle.UpdateSpritesOnce();
		}
			
		if(null != m_animToUse)
		{
			m_animToUse.PauseAnim(bPause);
			m_animToUse.UpdateSpritesOnce();
		}
		
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerEffect.Pause(bPause);
			powerEffect.UpdateSpritesOnce();
		}

		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerEffect.Pause(bPause);
			powerEffect.UpdateSpritesOnce();
		}
	}
	
	/// <summary>
	/// Calling this while a delay is running resets the elapsed time, so the new delay replaces the
	/// old one instead of adding to it.
	/// </summary>
	private void SetCharacterStateChangeDelay(float delayTime)
	{
		m_delayCharacterStateChange = true;
		m_characterStateDelayTime = delayTime;
		m_characterStateDelayTimeElapsed = 0.0f;
	}
	
	/// <summary>
	/// Builds the rect with m_position as its corner and the movement animation's size. A point
	/// inside it gives OTHER; otherwise x at or left of m_position.x gives LEFT_OF, and x to the
	/// right gives RIGHT_OF. Example: position x 100 and a point outside the rect at x 100 gives
	/// LEFT_OF, while x 140 gives RIGHT_OF.
	/// </summary>
	public RelativePosition GetRelativeCharacterInfo(Vector2 actualPos)
	{
		RelativePosition relativePosition = RelativePosition.OTHER;
		
		float characterX = m_position.x;
		float characterY = m_position.y;

		Rect charRect = new Rect(characterX, characterY, m_dimensionAnim.x, m_dimensionAnim.y);
		
		if(charRect.Contains(actualPos) == true)
		{
		}
		else if(actualPos.x <= m_position.x)
		{
			relativePosition = RelativePosition.LEFT_OF;
		}
		else if(actualPos.x > m_position.x)
		{
			relativePosition = RelativePosition.RIGHT_OF;
		}

		return relativePosition;
	}
	
	// Tells if hero character has reached the position where tap was done.
	public bool HasReachedTarget()
	{
		return m_movedHeroCharacter;
	}
	
	/// <summary>
	/// Maps MONSTER_COSTUME to 0, SUGAR_RUSH to 1 and every other type to -1.
	/// </summary>
	private int GetPowerupIndex(PowerupType powerupType)
	{
		switch(powerupType)
		{
			case PowerupType.MONSTER_COSTUME:
				return 0;
			
			case PowerupType.SUGAR_RUSH:
				return 1;
			
			default:
				return -1;
		}
	}
	
	/// <summary>
	/// Destroys each sprite's GameObject. The hat is not destroyed, since it is supplied from
	/// outside through ShowTeleportationHat.
	/// </summary>
	private void DeleteAllCharacterImages()
	{
		if(null != m_spriteBack)
		{
			Destroy(m_spriteBack.gameObject);
		}
		
		if(null != m_spriteFront)
		{
			Destroy(m_spriteFront.gameObject);
		}
		
		if(null != m_spriteSideView)
		{
			Destroy(m_spriteSideView.gameObject);
		}
		
		if(null != m_spriteCaught)
		{
			Destroy(m_spriteCaught.gameObject);
		}
		
		if(null != m_spriteBehaviourStart)
		{
			Destroy(m_spriteBehaviourStart.gameObject);
		}
		
		if(null != m_animSpriteMovement)
		{
			Destroy(m_animSpriteMovement.gameObject);
		}
		
		if(null != m_animSpriteSpecialBehaviour)
		{
			Destroy(m_animSpriteSpecialBehaviour.gameObject);
		}

		if(null != m_animSpriteTransition)
		{
			Destroy(m_animSpriteTransition.gameObject);
		}

		if(null != m_animSpriteIdle)
		{
			Destroy(m_animSpriteIdle.gameObject);
		}
	}
	
	/// <summary>
	/// Hides every character image, but not the power-up effects or the hat.
	/// </summary>
	private void HideAllCharacterImages()
	{
		if(null != m_spriteBack)
		{
			m_spriteBack.hidden = true;
		}
		
		if(null != m_spriteFront)
		{
			m_spriteFront.hidden = true;
		}
		
		if(null != m_spriteSideView)
		{
			m_spriteSideView.hidden = true;
		}
		
		if(null != m_spriteCaught)
		{
			m_spriteCaught.hidden = true;
		}
		
		if(null != m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.hidden = true;
		}
		
		if(null != m_animSpriteMovement)
		{
			m_animSpriteMovement.Hide(true);
		}
		
		if(null != m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.Hide(true);
		}
			
		if(null != m_animSpriteTransition)
		{
			m_animSpriteTransition.Hide(true);
		}

		if(null != m_animSpriteIdle)
		{
			m_animSpriteIdle.Hide(true);
		}
	}
		
	/// <summary>
	/// Afterwards at most one image is visible, because all are hidden before the matching case
	/// shows one. It does not change m_animToUse, mirroring or position.
	/// </summary>
	private void SetCharacterImage(CharacterImageState imageState)
	{
		m_characterImageState = imageState;
		
		HideAllCharacterImages();
		
		switch(imageState)
		{
			case CharacterImageState.CHARACTER_BACK:
				if(null != m_spriteBack)
				{
					m_spriteBack.hidden = false;
				}
				break;
			
			case CharacterImageState.CHARACTER_FRONT:
				if(null != m_spriteFront)
				{
					m_spriteFront.hidden = false;
				}
				break;
			
			case CharacterImageState.CHARACTER_SIDE_VIEW_STATIC:
				if(null != m_spriteSideView)
				{
					m_spriteSideView.hidden = false;
				}						
				break;
			
			case CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED:
				if(null != m_animSpriteMovement)
				{
					m_animSpriteMovement.Hide(false);
				}
				break;
			
			case CharacterImageState.CHARACTER_IDLE_ANIMATED:
				if(null != m_animSpriteIdle)
				{
					// Restarts the idle animation from its first frame each time it is shown.
					m_animSpriteIdle.ResetFrames();
					m_animSpriteIdle.PlayAnim();
					m_animSpriteIdle.Hide(false);
				}
				break;
			
			case CharacterImageState.CHARACTER_CATCHES_OR_IS_CAUGHT:
				if(null != m_spriteCaught)
				{
					m_spriteCaught.hidden = false;
				}
				break;
			
			case CharacterImageState.CHARACTER_BEHAVIOUR_START_SIDE_VIEW_STATIC:
				if(null != m_spriteBehaviourStart)
				{
					m_spriteBehaviourStart.hidden = false;
				}
				break;

			case CharacterImageState.CHARACTER_IN_HIDDEN_SPOT:
				break;
			
			case CharacterImageState.BEHAVIOUR_EFFECT_STARTED:
				if(null != m_animSpriteSpecialBehaviour)
				{
					m_animSpriteSpecialBehaviour.Hide(false);
				}
				break;
			
			case CharacterImageState.BEHAVIOUR_EFFECT_ENDED:
				if(null != m_animSpriteSpecialBehaviour)
				{
					m_animSpriteSpecialBehaviour.Hide(true);
				}
				break;
		}
	}

	// Change depth for character image when moving from outside of the floor to inside the floor and vice-versa.
	private void SetCharacterImageDepth(CharacterImageState state, int depth)
	{
		// Only BACK, FRONT and SIDE_VIEW_ANIMATED have a case, and SIDE_VIEW_ANIMATED also moves
		// the static side view. Other states are ignored.
		switch(state)
		{
			case CharacterImageState.CHARACTER_BACK:
				if(null != m_spriteBack)
				{
					m_spriteBack.SetLayer(depth);
				}
				break;
			
			case CharacterImageState.CHARACTER_FRONT:
				if(null != m_spriteFront)
				{
					m_spriteFront.SetLayer(depth);
				}
				break;
			
			case CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED:
				if(null != m_spriteSideView)
				{
					m_spriteSideView.SetLayer(depth);
				}
				
				if(null != m_animSpriteMovement)
				{
					m_animSpriteMovement.SetLayer(depth);
				}
				break;
		}
	}
	
	/// <summary>
	/// From here the state machine waits for IsCharacterInFrontOfDoor, while Move keeps walking
	/// toward the tapped target.
	/// </summary>
	public void SetHeroMovementThroughDoors(int doorToMove)
	{
		m_moveToWhichDoorInFloor = doorToMove;
		SetCharacterState(CharacterState.MOVING_TO_DOOR_IN_FLOOR);	
	}
	
	/// <summary>
	/// True only in the states where the character is on a floor and not inside a door sequence.
	/// </summary>
	public bool CanMove()
	{
		if(m_characterState == CharacterState.IDLE || 
			m_characterState == CharacterState.MOVING || 
			m_characterState == CharacterState.MOVING_TO_DOOR_IN_FLOOR)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The power-up effects are hidden in every hiding-spot combination except type NONE with state
	/// NORMAL. Any hidden case also cancels the idle-animation timer and hides the idle animation.
	/// </summary>
	public void SetHidingSpotState(HidingSpotType type, HidingSpotState state)
	{
		m_hidingSpotType = type;
		m_hidingSpotState = state;
				
		bool bHidePowerupEffect = false;
		
		if(HidingSpotState.NORMAL == m_hidingSpotState && HidingSpotType.NONE != m_hidingSpotType)
		{
			HideCharacter(false);
		}
		else
		{
			HideCharacter(true);
			
			m_startIdleAnimTimer = false;
			m_startIdleAnimTimeElapsed = 0.0f;
			
			if(null != m_animSpriteIdle)
			{
				m_animSpriteIdle.Hide(true);
			}
		}
		
		if(HidingSpotType.NONE == m_hidingSpotType && HidingSpotState.NORMAL == m_hidingSpotState)
		{
			bHidePowerupEffect = false;
		}
		else
		{
			bHidePowerupEffect = true;				
		}

		HidePowerupEffect(bHidePowerupEffect);
		
	}
	
	/// <summary>
	/// Only the static side view is toggled; animations are left alone.
	/// </summary>
	private void HideCharacter(bool hide)
	{
		if(null != m_spriteSideView)
		{
			m_spriteSideView.hidden = hide;
		}
	}
	
	private void HidePowerupEffect(bool hide)
	{
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetHidden(hide);
		}

		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetHidden(hide);
		}
	}
	
	// Update the position, visibility, etc. of the Powerup effect GO since the 
	// Character class can't handle this. This function is called separately at multiple places
	// i.e. in Game class. This is necessary because this should be hidden when the character 
	// is not moving and visible when it's moving.
	public void UpdatePowerupEffect(bool moving)
	{
		// Only SUGAR_RUSH is handled. Both effects are hidden while standing and shown while
		// moving, and then the second is shown again in every case except inside a hiding spot
		// (HAS_CHARACTER) or in MOVING_TO_DOOR_IN_FLOOR.
		if(PowerupType.SUGAR_RUSH == m_powerupType)
		{
			// moving means not hidden.
			HidePowerupEffect(!moving);
			
			if(null != m_powerupTakenEffect2GO)
			{
				if(m_hidingSpotState != HidingSpotState.HAS_CHARACTER && 
					m_characterState != CharacterState.MOVING_TO_DOOR_IN_FLOOR)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
					powerupEffect.SetHidden(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores references only. Zero, RestartLevel and the end of a power-up stop these effects and
	/// drop the references without destroying them.
	/// </summary>
	public void SetPowerupEffect(GameObject effectGO, GameObject effect2GO)
	{
		m_powerupTakenEffectGO = effectGO;
		m_powerupTakenEffect2GO = effect2GO;
	}
	
	public void ResetCharacterDoorInformation()
	{
		m_characterWalkingToDoor = false;
		m_characterReachedDoor = false;
		m_characterEnteredDoor = false;
		m_characterExitedDoor = false;
	}
	
	public bool WalkingToDoor
	{
		get
		{
			return m_characterWalkingToDoor;
		}
	}
	
	public bool ReachedDoor
	{
		get
		{
			return m_characterReachedDoor;
		}
	}
	
	public bool EnteredDoor
	{
		get
		{
			return m_characterEnteredDoor;
		}
	}
	
	public bool ExitedDoor
	{
		get
		{
			return m_characterExitedDoor;
		}
	}
	
	private void ShowCharacter()
	{
	}
	
	// Only used for hero character to check if it is in the target empty floor
	// rectRegion can be a hiding spot or a floor
	public bool HasReachedTargetPosition(Rect rectRegion)
	{
		if(rectRegion.Contains(m_position))
		{
			return true;
		}
		
		return false;
	}
	
	// This function is just for showing and hiding character. It doesn't mean the game is in pause.
	public void Show(bool show, bool restartLevel)
	{
		// Hiding pauses animations and clears m_startUpdate so Update does nothing. Showing with
		// restartLevel runs RestartLevel first, which picks the image to show. Showing without it
		// does not unhide images, so a later SetCharacterImage has to do that.
		if(true == show)
		{
			if(true == restartLevel)
			{
				RestartLevel();
			}
			
			PauseAllAnimation(false);
			m_startUpdate = true;
		}
		else
		{
			HideAllCharacterImages();
			PauseAllAnimation(true);
			m_startUpdate = false;
		}
	}
	
	/// <summary>
	/// Reparents every sprite GameObject that exists. The hat and the power-up effects keep their
	/// current parents.
	/// </summary>
	public void SetParent(GameObject parentGO)
	{
		if(null != m_spriteBack)
		{
			m_spriteBack.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_spriteFront)
		{
			m_spriteFront.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_spriteSideView)
		{
			m_spriteSideView.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_spriteCaught)
		{
			m_spriteCaught.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_animSpriteMovement)
		{
			m_animSpriteMovement.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_animSpriteTransition)
		{
			m_animSpriteTransition.gameObject.transform.parent = parentGO.transform;
		}
		if(null != m_animSpriteIdle)
		{
			m_animSpriteIdle.gameObject.transform.parent = parentGO.transform;
		}
	}
	
	/// <summary>
	/// Stops both effects at full alpha but keeps the references and m_powerupType, unlike
	/// ResetPowerupRelated.
	/// </summary>
	public void StopPowerupEffect()
	{
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.Stop();	
		}
		
		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.Stop();	
		}	
	}
	
	public bool IsPowerupTakenEffectBlinking()
	{
		return m_powerupTakenEffectBlinking;
	}
	
	public int CurrentFloor
	{
		get
		{
			return m_currentFloor;
		}
	}
	
	/// <summary>
	/// Returns -1 before any door trip. After a trip it returns the last target door's index until
	/// Zero clears it.
	/// </summary>
	public int TargetDoorIndex
	{
		get
		{
			if(null != m_targetDoorInfo)
			{
				return m_targetDoorInfo.m_indexInFloor;
			}
			
			return -1;
		}
	}
	
	/// <summary>
	/// Requires both an effect object and a power-up other than NONE or CANDY_BASKET.
	/// UpdateCandiesCollectedDuringPowerupTaken counts candies under the same test, and that count
	/// feeds the achievements checked when the power-up ends.
	/// </summary>
	public bool IsPowerupTakenInUse()
	{
		if(null != m_powerupTakenEffectGO && 
			PowerupType.NONE != m_powerupType && 
			PowerupType.CANDY_BASKET != m_powerupType)
		{
			return true;
		}
		
		return false;
	}
	
	public void UpdateCandiesCollectedDuringPowerupTaken()
	{
		if(null != m_powerupTakenEffectGO && 
			PowerupType.NONE != m_powerupType && 
			PowerupType.CANDY_BASKET != m_powerupType)
		{
			m_candiesCollectedWhenPowerupWasTaken++;
		}
	}

	/// <summary>
	/// Monster types without a case here, such as GHOST, GRIM_REAPER and JACK_O_LANTERN, get
	/// BUTTON_CLICK, and so does a hero.
	/// </summary>
	public SfxFile GetMonsterSoundsSfxFile()
	{
		SfxFile sfxFile = SfxFile.BUTTON_CLICK;
		
		switch(m_monsterType)
		{	
			case MonsterType.FRANKENSTEIN:
				sfxFile = SfxFile.ABOMINATION_SOUND;
				break;
				
			case MonsterType.MUMMY:
				sfxFile = SfxFile.MUMMY_SOUND;
				break;
				
			case MonsterType.SCARECROW:
				sfxFile = SfxFile.SCARECROW_SOUND;
				break;
				
			case MonsterType.VAMPIRE:
				sfxFile = SfxFile.VAMPIRE_SOUND;
				break;
				
			case MonsterType.WEREWOLF:
				sfxFile = SfxFile.WEREWOLF_SOUND;
				break;
				
			case MonsterType.WITCH:
				sfxFile = SfxFile.WITCH_SOUND;
				break;
				
			case MonsterType.ZOMBIE:
				sfxFile = SfxFile.ZOMBIE_SOUND;
				break;
		}
		
		return sfxFile;
	}
	
	public bool MonsterSoundPlaying
	{
		get
		{
			return m_playingMonsterSound;
		}
	}
	
	public void StartPlayingMonsterSound()
	{
	}
	
	public void StopPlayingMonsterSound()
	{
	}
	
	/// <summary>
	/// Keeps only a reference to the hat. UpdateHatPosition places it 40 units up in y from the
	/// hero.
	/// </summary>
	public void ShowTeleportationHat(bool show, gtSprite hatSprite)
	{
		if(true == show)
		{
			m_spriteTeleportationHat = hatSprite;
		}
		else
		{
			m_spriteTeleportationHat = null;
		}
	}
	
	/// <summary>
	/// Relocates a hero to the given floor and x, then resumes horizontal movement in the facing
	/// direction. For monsters MoveToThisFloor does nothing, so only their direction changes.
	/// </summary>
	public void MoveToFloor(int floor, Vector2 position)
	{
		MoveToThisFloor(floor, position);
		MovementDirection movementDirection = (m_lookDirection == LookDirection.LEFT?
			MovementDirection.LEFT:MovementDirection.RIGHT);
		
		SetDirection(movementDirection);
		
		if(m_characterType == CharacterType.HERO)
		{
			SetCharacterState(CharacterState.IDLE);
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);
			UpdateDirection();
		}		
	}
	
	/// <summary>
	/// The duration comes from the store manager for each type. NONE gives 0, and Update's
	/// countdown only runs for types other than NONE.
	/// </summary>
	public void SetPowerupTaken(PowerupType type)
	{
		m_powerupType = type;
		
		if(PowerupType.NONE == m_powerupType)
		{
			m_powerupTakenMaxTime = 0.0f;
		}
		else
		{
			m_powerupTakenMaxTime = m_gamePtr.StoreManager.GetUpgradeTimeDuration(m_powerupType);
		}
	}
	
	public PowerupType CurrentPowerupType
	{ 
		get
		{
			return m_powerupType;
		}
	}
	
	/// <summary>
	/// Ends a power-up without the achievement checks or the game notification that Update performs
	/// on normal expiry.
	/// </summary>
	private void ResetPowerupRelated()
	{
		m_powerupType = PowerupType.NONE;
		m_powerupTakenTimeElapsed = 0.0f;
		
		m_powerupTakenMaxTime = -1.0f;

		UpdateCharacterSpeed(false);
		
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();
		}
		
		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetAlpha(1.0f);
			powerupEffect.SetState(EffectAnimationState.STOPPED);
			powerupEffect.Stop();
		}
		
		m_powerupTakenEffectGO = null;
		m_powerupTakenEffect2GO = null;
		
		m_powerupEffectAngle = 0.0f;
		m_powerupTakenEffectBlinking = false;
		
		// For some reason, some of the powerups didn't get their alpha updated because of blinking
		SetAllOpacity(1.0f);		
	}
    
    /// <summary>
    /// Stopping restores full alpha at once. Starting only sets the flag, and Update drives the
    /// pulse.
    /// </summary>
    public void StartBlinking(bool start)
    {
        m_startBlinking = start;
        if(m_startBlinking == false)
        {
            SetAllOpacity(1.0f);
        }
    }
    
    #endregion
    
    #region Private class functions    
    
	/// <summary>
	/// Heroes have no behaviour variants, so only monsters are passed on.
	/// </summary>
	private void ChangeCharacterBehaviour(bool resetToOriginalBehaviour)
	{
		switch(m_characterType)
		{
			case CharacterType.HERO:					
				break;
				
			case CharacterType.MONSTER:					
				ChangeBehaviourForMonster(resetToOriginalBehaviour);
				break;
		}
	}

	/// <summary>
	/// The static side view is flipped with x-scale -1 and animations with Mirror; power-up effects
	/// are mirrored only for MONSTER_COSTUME and SUGAR_RUSH. UNIDIRECTIONAL keeps the facing and
	/// mirrors only the active animation. NONE clears the facing, except for a hero whose idle
	/// timer is armed, and UP and DOWN keep it so the ghost can resume later.
	/// </summary>
	public void UpdateDirection()
	{
		if(m_directionToMove == MovementDirection.LEFT)
		{
			m_lookDirection = LookDirection.LEFT;

			if(null != m_spriteSideView)
			{
				m_spriteSideView.SetScale(-1.0f, 1.0f);
			}
			
			if(null != m_animSpriteIdle)
			{
				m_animSpriteIdle.Mirror(false, true);
			}
			
			if(null != m_animToUse)
			{
				m_animToUse.Mirror(false, true);	
			}
			
			if(null != m_powerupTakenEffectGO)
			{
				if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
					powerupEffect.SetMirror(true, m_lookDirection);
				}
			}
			
			if(null != m_powerupTakenEffect2GO)
			{
				if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
					powerupEffect.SetMirror(true, m_lookDirection);
				}
			}
		}
		else if(m_directionToMove == MovementDirection.RIGHT)
		{
			m_lookDirection = LookDirection.RIGHT;

			if(null != m_spriteSideView)
			{
				m_spriteSideView.SetScale(1.0f, 1.0f);
			}
			
			if(null != m_animSpriteIdle)
			{
				m_animSpriteIdle.Mirror(false, false);
			}
			
			if(null != m_animToUse)
			{
				m_animToUse.Mirror(false, false);
			}	
			
			if(null != m_powerupTakenEffectGO)
			{
				if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
					powerupEffect.SetMirror(false, m_lookDirection);
				}
			}
			
			if(null != m_powerupTakenEffect2GO)
			{
				if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
				{
					Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
					powerupEffect.SetMirror(false, m_lookDirection);
				}
			}	
		}
		else if(m_directionToMove == MovementDirection.UNIDIRECTIONAL)
		{
			if(null != m_animToUse && m_lookDirection == LookDirection.LEFT)
			{
				m_animToUse.Mirror(false, true);
			}
			else if(null != m_animToUse && m_lookDirection == LookDirection.RIGHT)
			{
				m_animToUse.Mirror(false, false);
			}
		}
		else
		{
			if(m_directionToMove != MovementDirection.UP && m_directionToMove != MovementDirection.DOWN && 
				(m_characterType != CharacterType.HERO || false == m_startIdleAnimTimer))
			{
				m_lookDirection = LookDirection.NONE;	
			}
		}
	}
		
	/// <summary>
	/// Flips only the static sprites from the facing; animations are handled by UpdateDirection.
	/// </summary>
	public void UpdateSpriteDirection()
	{
		if(m_lookDirection == LookDirection.LEFT)
		{
			if(null != m_spriteSideView)
			{
				m_spriteSideView.SetScale(-1.0f, 1.0f);
			}
			
			if(null != m_spriteCaught)
			{
				m_spriteCaught.SetScale(-1.0f, 1.0f);
			}	
		
			if(null != m_spriteBehaviourStart)
			{
				m_spriteBehaviourStart.SetScale(-1.0f, 1.0f);
			}
		}
		else if(m_lookDirection == LookDirection.RIGHT)
		{
			if(null != m_spriteSideView)
			{
				m_spriteSideView.SetScale(1.0f, 1.0f);
			}
			
			if(null != m_spriteCaught)
			{
				m_spriteCaught.SetScale(1.0f, 1.0f);
			}			

			if(null != m_spriteBehaviourStart)
			{
				m_spriteBehaviourStart.SetScale(1.0f, 1.0f);
			}
		}	
	}
	
	// Specific to only those monsters who move when they are angry.
	public void UpdateMonsterAnimDirection(gtAnimatedSprite animSpriteToUse)
	{
		// Mirrors the given animation from the current facing and leaves it unchanged when the
		// facing is NONE.
		if(m_lookDirection == LookDirection.LEFT)
		{
			if(null != animSpriteToUse)
			{
				animSpriteToUse.Mirror(false, true);
			}
		}
		else if(m_lookDirection == LookDirection.RIGHT)
		{
			if(null != animSpriteToUse)
			{
				animSpriteToUse.Mirror(false, false);
			}
		}
	}
	
	/// <summary>
	/// Advances one frame along m_directionToMove at m_speedToMove × Time.deltaTime; for example,
	/// 130 units/s at 60 fps moves about 2.17 units. Heroes stop exactly at m_targetPosition.x.
	/// Monsters clamp at the screen limits, wait TURN_AROUND_TIME and reverse. UP and DOWN are the
	/// ghost's vertical float, and UNIDIRECTIONAL wraps to the other side.
	/// </summary>
	public void Move ()
	{
		if(m_directionToMove == MovementDirection.NONE)
		{
			return;
		}
		
		if(m_characterType == CharacterType.HERO && m_movedHeroCharacter == true)
		{
			return;
		}

		float currentPosX = m_position.x;
		float currentPosY = m_position.y;

		// 1. compute new pos on screen
		float screenLeftLimitX = m_screenBounds.xMin + (m_dimensionAnimToUse.x * 0.5f);
		float screenRightLimitX = m_screenBounds.xMax - (m_dimensionAnimToUse.x * 0.5f);
	
		// this is the key movement ccd, all movement is based off this value
		float speed = m_speedToMove * Time.deltaTime;
		
		switch(m_directionToMove)
		{
			case MovementDirection.LEFT:
				currentPosX = m_position.x - speed;
				if(m_characterType == CharacterType.HERO)
				{
					// The step is clamped to the target, so a fast hero never overshoots the
					// tapped x.
					if(currentPosX <= m_targetPosition.x)
					{
						currentPosX = m_targetPosition.x;
						m_movedHeroCharacter = true;
					}
				}
				else
				{
					// Close movement when about to reach left extreme in the screen.
					if(currentPosX <= screenLeftLimitX)
					{	
						currentPosX = screenLeftLimitX;
						
						// Close the movement for some time
						m_turnAroundTimeElapsed += Time.deltaTime;
						
						if(m_turnAroundTimeElapsed >= TURN_AROUND_TIME)
						{
							m_turnAroundTimeElapsed = 0.0f;
							
							// Start movement in forward direction
							SetDirection(MovementDirection.RIGHT);
						}
					}
				}
				break;
				
			case MovementDirection.RIGHT:
				currentPosX = m_position.x + speed;
				if(m_characterType == CharacterType.HERO)
				{
					if(currentPosX >= m_targetPosition.x)
					{
						currentPosX = m_targetPosition.x;
						m_movedHeroCharacter = true;
					}
				}
				else				
				{
					// Close movement when about to reach right extreme in the screen.
					if(currentPosX >= screenRightLimitX)
					{
						currentPosX = screenRightLimitX;
						
						// Close the movement for some time
						m_turnAroundTimeElapsed += Time.deltaTime;
						
						if(m_turnAroundTimeElapsed >= TURN_AROUND_TIME)
						{
							m_turnAroundTimeElapsed = 0.0f;
							
							// Start movement in forward direction
							SetDirection(MovementDirection.LEFT);
						}
					}
				}
				break;
				
			case MovementDirection.UP:
			case MovementDirection.DOWN:

				// Vertical movement happens only during a ghost's trip. Otherwise UP or DOWN
				// leaves the position unchanged.
				if(m_specialBehaviourTargetFloor != -1)
				{
					// change look direction only after target reached.
					float floorSubtract = 0.0f;
					float floorHeight = m_gamePtr.FloorHeight;
					if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
						m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
    					floorSubtract = 88.0f;
	
					bool bReachedTarget = false;
					float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
					float targetPosY = startPosY - ((m_specialBehaviourTargetFloor - 1) * floorHeight) - floorSubtract;
					
					if(MovementDirection.UP == m_directionToMove)
					{
						// Vertical speed is half the horizontal speed, and arrival snaps exactly
						// to the target floor's y.
						currentPosY = m_position.y + speed * 0.5f;
						if(currentPosY >= targetPosY)
						{
							currentPosY = targetPosY;
							bReachedTarget = true;
						}
					}
					else if(MovementDirection.DOWN == m_directionToMove)
					{
						currentPosY = m_position.y - speed * 0.5f;	
						if(currentPosY <= targetPosY)
						{
							currentPosY = targetPosY;
							bReachedTarget = true;
						}
					}
					
					if(true == bReachedTarget)
					{
						// Move to the current floor - end of movement.
						m_currentFloor = m_specialBehaviourTargetFloor;
						
						m_specialBehaviourTargetFloor = -1;
						
						// Change back to the original direction. Now the monster will move back through the door
						// using the same direction as before.
						UpdateDirectionBasedOnLookDirection();
						
						// As on the door path, the AI is reset once the trip ends.
						if(null != m_characterAI)
						{
							m_characterAI.Reset(false);
						}

						if(MonsterType.GHOST == m_monsterType)
						{
							StartPlayingMonsterSound();	
							SetCharacterImageDepth(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED, 30);
						}
					}
				}
				break;
								
			// Unidirectional is specifically only for Mummy currently.
			case MovementDirection.UNIDIRECTIONAL:
				// Unlike LEFT and RIGHT, the position is not clamped while waiting at the limit,
				// so the mummy walks on past it for TURN_AROUND_TIME and is then placed on the far
				// side. With limits 40 and 920 and width 80, leaving on the left puts it at x 960,
				// and leaving on the right puts it at x 40.
				if(m_lookDirection == LookDirection.LEFT)
				{
					currentPosX = m_position.x - speed;
					
					if(currentPosX <= screenLeftLimitX)
					{
						// Close the movement for some time
						m_turnAroundTimeElapsed += Time.deltaTime;
						
						if(m_turnAroundTimeElapsed >= TURN_AROUND_TIME)
						{
							m_turnAroundTimeElapsed = 0.0f;

							// Reset the position back to the original dimension (for the scenery with scrolling)
							currentPosX = screenRightLimitX + (m_dimensionAnimToUse.x * 0.5f);
						}
					}
				}
				else if(m_lookDirection == LookDirection.RIGHT)
				{
					currentPosX = m_position.x + speed;
					
					if(currentPosX >= screenRightLimitX)
					{
						// Close the movement for some time
						m_turnAroundTimeElapsed += Time.deltaTime;
						
						if(m_turnAroundTimeElapsed >= TURN_AROUND_TIME)
						{
							m_turnAroundTimeElapsed = 0.0f;

							// Reset the position back to the original dimension (for the scenery with scrolling)
							currentPosX = screenLeftLimitX;
						}
					}
				}
				break;
		}

		// This runs only in the frame a hero arrives, because Move returns early for heroes after
		// that. The static side view replaces the walk animation.
		if(m_movedHeroCharacter == true)
		{
			m_targetPosition = Vector2.zero;

			m_directionToMove = MovementDirection.NONE;
			
			SetCharacterState(CharacterState.IDLE);
			SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_STATIC);
			UpdateSpriteDirection();
		}
		
		SetPosition(currentPosX, currentPosY);
	}
	
	/// <summary>
	/// The implicit bool tests are Unity's object existence check, so missing or destroyed sprites
	/// are skipped. Every image and effect follows m_position, and the hero's hat follows through
	/// UpdateHatPosition.
	/// </summary>
	public void SetPosition (float x, float y)
	{
		Vector2 animOffset = Vector2.zero;
		if(m_monsterType == MonsterType.ZOMBIE)
		{
			// Does no good to add the offset to static images since they adjust themselves and become in the middle
			// of the door.
			animOffset.y = 15.0f;
		}

		m_position.x = x;
		m_position.y = y;

		if(m_spriteBack)
		{
			m_spriteBack.SetPos(m_position);
		}
		
		if(m_spriteFront)
		{	
			m_spriteFront.SetPos(m_position);
		}		
		
		if(m_spriteSideView)
		{	
			m_spriteSideView.SetPos(m_position);
		}

		if(m_spriteCaught)
		{
			m_spriteCaught.SetPos(m_position);
		}
		
		if(m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.SetPos(m_position);
		}
		
		if(m_animSpriteMovement)
		{
			m_animSpriteMovement.SetPos(m_position + animOffset);
		}

		if(m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.SetPos(m_position + animOffset);
		}

		if(m_animSpriteTransition)
		{
			m_animSpriteTransition.SetPos(m_position + animOffset);
		}

		if(m_animSpriteIdle)
		{
			m_animSpriteIdle.SetPos(m_position + animOffset);
		}

		if(null != m_powerupTakenEffectGO)
		{
			if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
			{
				Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
				powerupEffect.SetPosition(m_position + animOffset);
			}
		}
		
		if(null != m_powerupTakenEffect2GO)
		{
			if(m_powerupType == PowerupType.MONSTER_COSTUME || m_powerupType == PowerupType.SUGAR_RUSH)
			{
				Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
				powerupEffect.SetPosition(m_position + animOffset);
			}
		}
		
		UpdateHatPosition();
	}	
	
	public void UpdateHatPosition()
	{
		if(CharacterType.HERO == m_characterType)
		{
			Vector2 animOffset = Vector2.zero;
			animOffset.y = 40.0f;
			
			if(null != m_spriteTeleportationHat)
			{
				m_spriteTeleportationHat.SetPos(m_position + animOffset);	
			}
		}
	}
	
	/// <summary>
	/// Changes to m_directionToMove should go through here so facing and mirroring stay matched.
	/// SetMovement skips UpdateDirection.
	/// </summary>
	public void SetDirection(MovementDirection direction)
	{
		m_directionToMove = direction;
		UpdateDirection();
	}

	public void SetPosition (Vector2 position)
	{
		SetPosition(position.x, position.y);
	}
	
	/// <summary>
	/// Scales static sprites only. This overwrites the -1 x-scale UpdateDirection uses for facing
	/// left, so a later UpdateDirection or UpdateSpriteDirection is needed to restore facing.
	/// </summary>
	public void SetScale (float sx, float sy)
	{
		if(m_spriteBack)
		{
			m_spriteBack.SetScale(sx, sy);
		}
		
		if(m_spriteFront)
		{
			m_spriteFront.SetScale(sx, sy);
		}
		
		if(m_spriteSideView)
		{
			m_spriteSideView.SetScale(sx, sy);
		}
		
		if(m_spriteCaught)
		{
			m_spriteCaught.SetScale(sx, sy);
		}	

		if(m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.SetScale(sx, sy);
		}
	}

	public void SetColor (Color color)
	{
		if(m_spriteBack)
		{
			m_spriteBack.SetColor(color);
		}
		
		if(m_spriteFront)
		{
			m_spriteFront.SetColor(color);
		}
		
		if(m_spriteSideView)
		{
			m_spriteSideView.SetColor(color);
		}
		
		if(m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.SetColor(color);
		}
		
		if(m_animSpriteMovement)
		{
			m_animSpriteMovement.SetColor(color);
		}
		
		if(m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.SetColor(color);
		}
		
		if(m_animSpriteTransition)
		{
			m_animSpriteTransition.SetColor(color);
		}
		
		if(m_animSpriteIdle)
		{
			m_animSpriteIdle.SetColor(color);
		}
	}
		
	private void SetOpacity(float alpha)
	{
		if(m_spriteBack)
		{
			m_spriteBack.SetAlpha(alpha);
		}
		
		if(m_spriteFront)
		{
			m_spriteFront.SetAlpha(alpha);
		}
		
		if(m_spriteSideView)
		{
			m_spriteSideView.SetAlpha(alpha);
		}
		
		if(m_spriteBehaviourStart)
		{
			m_spriteBehaviourStart.SetAlpha(alpha);
		}
		
		if(m_animSpriteMovement)
		{
			m_animSpriteMovement.SetAlpha(alpha);
		}

		if(m_animSpriteSpecialBehaviour)
		{
			m_animSpriteSpecialBehaviour.SetAlpha(alpha);
		}
		
		if(m_animSpriteTransition)
		{
			m_animSpriteTransition.SetAlpha(alpha);
		}
		
		if(m_animSpriteIdle)
		{
			m_animSpriteIdle.SetAlpha(alpha);
		}
	}
	
	private void SetPowerupOpacity(float alpha)
	{
		if(null != m_powerupTakenEffectGO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffectGO.GetComponent("Effect");
			powerupEffect.SetAlpha(alpha);
		}
		
		if(null != m_powerupTakenEffect2GO)
		{
			Effect powerupEffect = (Effect) m_powerupTakenEffect2GO.GetComponent("Effect");
			powerupEffect.SetAlpha(alpha);
		}
		
		if(m_characterType == CharacterType.HERO)
		{
			if(null != m_spriteTeleportationHat)
			{
				m_spriteTeleportationHat.SetAlpha(alpha);
			}
		}
	}
	
	/// <summary>
	/// Used by blinking and resets. It covers the character images, the power-up effects and the
	/// hero's hat.
	/// </summary>
	private void SetAllOpacity(float alpha)
	{
		SetOpacity(alpha);
		SetPowerupOpacity(alpha);
	}
	
	// Called when doing a tap anywhere on screen - valid for only Hero.
	// targetPos - to which the hero wants to reach
	public void SetTargetPosition(Vector2 targetPos, RelativePosition relativePosition)
	{
		// Turns a tap into a walk target: clamp it to the screen, face toward it, snap it onto a
		// tapped door (highlighting the door pair) or hiding spot, then start walking. Example:
		// with xMin 0 and animation width 80, a tap at x 10 to the left becomes x 40.
		m_movedHeroCharacter = false;
		float minPosX = m_dimensionAnim.x * 0.5f;

		// if tapped outside the screen region, get the markers at the screen left and right positions accordingly.
		if(targetPos.x <= m_screenBounds.xMin + minPosX && relativePosition == RelativePosition.LEFT_OF)
		{
			targetPos.x = m_screenBounds.xMin + minPosX;
		}
		else if(targetPos.x >= m_screenBounds.xMax - minPosX && relativePosition == RelativePosition.RIGHT_OF)
		{
			targetPos.x = m_screenBounds.xMax - minPosX;
		}
		
		// The direction follows relativePosition, and OTHER, a tap on the character itself, counts
		// as RIGHT.
		MovementDirection movementDirection = (relativePosition == RelativePosition.LEFT_OF?
			MovementDirection.LEFT:MovementDirection.RIGHT);
		
		SetDirection(movementDirection);
		
		// check if the tapped position was on a hidden spot or a door or any other scenery related thing.
		int doorIndex = -1;
		Vector2 doorPosition = Vector2.zero;
		Vector2 sourceDoorPosition = Vector2.zero;
		Vector2 targetDoorPosition = Vector2.zero;
		
		// A door hit replaces the target with the door's centre, and the hiding-spot test below
		// then runs against that new point.
		if(IsTouchedOnDoorInFloor(targetPos, ref doorIndex, ref doorPosition, 
			ref sourceDoorPosition, ref targetDoorPosition) == true)
		{
			targetPos = doorPosition;
			
			if(m_characterType == CharacterType.HERO)
			{
				m_gamePtr.ShowDoorHighlight(true, sourceDoorPosition, targetDoorPosition);
			}
			
			m_characterWalkingToDoor = true;
		}
		else
		{
			if(m_characterType == CharacterType.HERO)
			{
				m_gamePtr.ShowDoorHighlight(false, Vector2.zero, Vector2.zero);
			}
			
			m_characterWalkingToDoor = false;
		}
		
		Vector2 hidingSpotPosition = Vector2.zero;
		if(IsTouchedOnHidingSpotInFloor(targetPos, ref hidingSpotPosition) == true)
		{
			targetPos = hidingSpotPosition;
		}
		
		m_targetPosition = targetPos;

		SetCharacterState(CharacterState.MOVING);
		SetCharacterImage(CharacterImageState.CHARACTER_SIDE_VIEW_ANIMATED);
		UpdateDirection();
	}
	
	public void RenderDebugRect()
	{	
	}
	
	// Called when user taps anywhere on the screen region
	// Get the door's position (only position, not dimension), door index, source door position, target door position if 
	// the tap is done on a door.
	// Valid only for the hero character
	private bool IsTouchedOnDoorInFloor(Vector2 touchPos, ref int doorIndex, ref Vector2 doorPos,
		ref Vector2 sourceDoorPos, ref Vector2 targetDoorPos)
	{
		// Tests the touch against a door-sized rect centred on each door position of the current
		// floor and stops at the first hit. When there is no active animation it reports false
		// without testing.
		float floorSubtract = 0.0f;
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
			m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
        {
            floorSubtract = 88.0f;
        }
	
		bool bDoorFound = false;
		
		if(m_animToUse)
		{
			Vector2 doorDimension = gtSpriteManager.GetSpriteDimension((int)SpriteSheet.GAME_ASSETS, "Door/door");
			float floorHeight = m_gamePtr.FloorHeight;
			float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
			float currentPosY = startPosY - ((m_currentFloor - 1) * floorHeight) - floorSubtract;

			FloorInfo fInfo = m_levelInfo.floorInfoList[m_currentFloor - 1];
			for(int i = 0; i < fInfo.doorsInFloor; i++)
			{
				Vector2 doorPosition = Game.GetDoorPosition(i, fInfo.doorPositionsInFloor, currentPosY, 
					m_levelInfo.levelOrientation);
				
				// Subtract half the door sprite dimension - x and y are different so that touched detection works. (imagj it is a rect)
				Rect rect = new Rect(doorPosition.x - doorDimension.x * 0.5f, doorPosition.y - doorDimension.y * 0.5f, doorDimension.x, doorDimension.y);
				
				// Get door index, door position, source door position and target door position if
				// a door was touched.
				if(rect.Contains(touchPos))
				{
					doorIndex = i;
					doorPos = doorPosition;
					
					// This door we want.

					bDoorFound = true;
					
					Door sourceDoorInfo = GetDoorInfo(m_currentFloor, i);
					// The partner door is found from the source door's target floor and index,
					// which gives both ends of the pair for the highlight.
					Door targetDoorInfo = GetDoorInfo(sourceDoorInfo.m_targetDoorFloor, sourceDoorInfo.m_targetDoorIndexInFloor);
					
					sourceDoorPos = sourceDoorInfo.GetDoorSpritePosition();
					targetDoorPos = targetDoorInfo.GetDoorSpritePosition();
					break;
				}
			}
		}

		return bDoorFound;
	}
	
	// Called when user taps anywhere on the screen region
	// Get the hiding spot's position (only position, not dimension), if the tap is done on a hiding spot
	// Valid only for the hero character
	private bool IsTouchedOnHidingSpotInFloor(Vector2 touchPos, ref Vector2 hidingSpotPos)
	{
		// Checks enabled spots on the current floor and updates each one's Selected flag: spots
		// tested before a hit in the same asset are deselected and the hit is selected. The break
		// leaves only the inner loop, so later assets are still scanned and a later hit replaces
		// the position.
		bool bHidingSpotFound = false;
		
		if(null != m_gamePtr)
		{
			List<HidingSpotAsset> hidingSpotList = m_gamePtr.HidingSpotAssetList;
			
			// Have a temporary variable not in the for loop - that is what everyone recommends so avoid a small optimization overhead.
			for(int k = 0; k < hidingSpotList.Count; k++)
			{
				HidingSpotAsset hsa = hidingSpotList[k];
				
				int hidingSpotCount = hsa.CurrentAddedCount;
				
				for(int i = 0; i < hidingSpotCount; i++)
				{
					HidingSpotInfo hsInfo = hsa.GetHidingSpotInfo(i);
					
					if(null != hsInfo && true == hsInfo.Enabled)
					{
						HidingSpot hidingSpot = hsInfo.HidingSpot;
						
						if(m_currentFloor == hidingSpot.Floor)
						{
							Vector2 hidingSpotPosition = hidingSpot.Position;
							Vector2 hidingSpotDim = hidingSpot.Dimension;
							
							// Subtract half the hiding spot dimension - x and y are different so that touched detection works.
							Rect rect = new Rect(hidingSpotPosition.x - hidingSpotDim.x * 0.5f, hidingSpotPosition.y - hidingSpotDim.y * 0.5f, 
								hidingSpotDim.x, hidingSpotDim.y);
							
							if(rect.Contains(touchPos))
							{
								hidingSpotPos = hidingSpotPosition;
								
								// This hiding spot we want.
								bHidingSpotFound = true;
								
								hidingSpot.Selected = true;
								
								break;
							}
							else
							{
								hidingSpot.Selected = false;
							}
						}
					}
				}
			}
		}
		
		return bHidingSpotFound;
	}
	
	// Called when character is moving and the update function is called.
	// Checks if character is moving in front of the given door on the current floor.
	private bool IsCharacterInFrontOfDoor (int doorIndex)
	{
		// Both rects are centred: the door rect on the door position, and the character rect on
		// m_position with the active animation's size. The door rect must contain m_position.
		// Heroes count as in front at that point; monsters only once they reach or pass the door's
		// centre x in their walking direction. A door index out of range gives false.
		float floorSubtract = 0.0f;
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 &&
			m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
        {
            floorSubtract = 88.0f;
        }
		
		bool bCharacterAndDoorIntersect = false;
		
		if(m_animToUse)
		{
			Vector2 doorDimension = gtSpriteManager.GetSpriteDimension((int)SpriteSheet.GAME_ASSETS, "Door/door");
			float floorHeight = m_gamePtr.FloorHeight;
			float startPosY = (floorHeight * m_levelInfo.floorsInLevel) - (floorHeight / 2.0f);
			float currentPosY = startPosY - ((m_currentFloor - 1) * floorHeight) - floorSubtract;

			FloorInfo fInfo = m_levelInfo.floorInfoList[m_currentFloor - 1];

			// Just to be on the safe side.
			if(doorIndex < fInfo.doorsInFloor)
			{
				Vector2 doorPosition = Game.GetDoorPosition(doorIndex, 
					fInfo.doorPositionsInFloor, currentPosY, m_levelInfo.levelOrientation);

				Rect rect = new Rect(doorPosition.x - doorDimension.x * 0.5f, doorPosition.y - doorDimension.y * 0.5f, doorDimension.x, doorDimension.y);

				Rect charRect = new Rect(m_position.x - (m_animToUse.width) * 0.5f, m_position.y - (m_animToUse.height) * 0.5f, m_animToUse.width, 
					m_animToUse.height);
			
				// Example: a monster walking left at x 505 past a door at x 500 does not count
				// yet, but at x 498 it does.
				if(Game.RectRectIntersect(rect, charRect) && rect.Contains(m_position))
				{
					if(m_characterType == CharacterType.MONSTER)
					{	
						if(MovementDirection.LEFT == m_directionToMove)
						{
							if(m_position.x <= doorPosition.x)
							{
								bCharacterAndDoorIntersect = true;
							}
						}
						else if(MovementDirection.RIGHT == m_directionToMove)
						{
							if(m_position.x >= doorPosition.x)
							{
								bCharacterAndDoorIntersect = true;
							}											
						}
						else if(MovementDirection.UNIDIRECTIONAL == m_directionToMove)
						{
							// Specifically for mummy
							if(LookDirection.LEFT == m_lookDirection)
							{
								if(m_position.x <= doorPosition.x)
								{
									bCharacterAndDoorIntersect = true;				
								}
							}
							else if(LookDirection.RIGHT == m_lookDirection)
							{
								if(m_position.x >= doorPosition.x)
								{
									bCharacterAndDoorIntersect = true;
								}
							}	
						}		
					}
					else if(m_characterType == CharacterType.HERO)
					{
						bCharacterAndDoorIntersect = true;
					}
				}
			}
		}

		return bCharacterAndDoorIntersect;
	}
	
	// whichDoor denotes the door index of the door in the floor
	private bool IsDoorClosed(int whichDoor)
	{	
		// Matches on m_currentFloor. Returns true when the door is DOOR_CLOSED, or when it is
		// DOOR_OPENED while this character holds FREEZE, and false when no enabled door matches.
		Door tDoorInfo = GetTargetDoorInfo(m_currentFloor, whichDoor);
		if(null != tDoorInfo)
		{
			if(tDoorInfo.m_state == DoorState.DOOR_CLOSED)
			{
				return true;
			}
			else if(tDoorInfo.m_state == DoorState.DOOR_OPENED)
			{
				if(PowerupType.FREEZE == m_powerupType)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	// Called only for the monster - since it passes through the target door when coming out of one door pair.
	private Door GetTargetDoorInfo(int floor, int targetDoorIndex)
	{
		// The same first-match search as GetDoorInfo, but keyed on m_currentFloor.
		Door targetDoorInfo = null;
		
		List<DoorPair> doorList = m_gamePtr.DoorPairsList;

		// Iterate for all the door pairs.
		// Both source and target doors are not important here.
		foreach(DoorPair doorPair in doorList)
		{
			if(doorPair.Enabled == true)
			{
				Door door1 = doorPair.GetDoor(0);
				Door door2 = doorPair.GetDoor(1);
				bool bDoorInformationFound = false;
								
				if(null != door1 && m_currentFloor == door1.m_floor && 
					targetDoorIndex == door1.m_indexInFloor)
				{
					targetDoorInfo = door1;
					bDoorInformationFound = true;
				}
				else if(null != door2 && m_currentFloor == door2.m_floor && 
					targetDoorIndex == door2.m_indexInFloor)
				{		
					targetDoorInfo = door2;
					bDoorInformationFound = true;
				}
								
				if(true == bDoorInformationFound)
				{
					break;
				}
			}
		}
		
		return targetDoorInfo;
	}
	
	// Basic floating-point equality function - seems to be best implementation found on the Net
	private bool IsEqual (float x, float y)
	{
		// The tolerance is relative to |x|. With x 100, any y within 0.001 counts as equal; with x
		// 0, only exactly 0 does.
		return Mathf.Abs(x - y) <= 0.00001 * Mathf.Abs(x);
	}
    
    #endregion
}
