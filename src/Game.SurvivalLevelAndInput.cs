/*
 * Builds a random survival-mode level description and runs the per-frame screen orientation and
 * touch input for the Game behaviour. LoadSurvivalLevelInfo fills m_levelInfo with the
 * orientation, night flag, per-floor backgrounds, doors, hiding spots and hero and monster floors;
 * UpdateScreenOrientation, UpdateScreenBounds and GetDoorPosition later read that orientation and
 * those door masks. HandleInput takes the first touch, lets HandleTutorialTap drop or replace it,
 * then passes it to UpdateTouchFloorInfo. That method either walks the hero on its own floor or
 * starts a teleport to another floor. While the hero moves, HandleInput checks for arrival, doors,
 * candies and powerups, with m_bShowTouchIndicator, m_bMovingCharacter, m_currentHidingSpot and
 * the teleport flags shared between these steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Game : MonoBehaviour 
{	
	/// <summary>
	/// Returns true on every path, even when no floors are built. The orientation counter in
	/// m_orientationChangeCount carries over between calls, so successive levels share one
	/// orientation for a run of calls before it flips.
	/// </summary>
	bool LoadSurvivalLevelInfo()
	{
		// Initialize attributes.
		m_levelInfo.candiesToCollect = -1;
		m_levelInfo.currentLevel = -1;
		
		// Initialize orientation
		if (m_levelInfo.levelOrientation == LevelOrientation.NONE) 
		{
			// Range over ints excludes the upper bound, so values are 1 to 999: 501 to 999 (499
			// values) pick horizontal and 1 to 500 (500 values) pick vertical.
			int orientation = UnityEngine.Random.Range (1, 1000);
			if (orientation > 500) {
				m_levelInfo.levelOrientation = LevelOrientation.HORIZONTAL;
			}
			else {
				m_levelInfo.levelOrientation = LevelOrientation.VERTICAL;
			}
			m_orientationChangeCount++;
		}
		else {
			// With a limit of 3, the random pick counts as 1, the next calls count 2, 3 and 4, and
			// the fourth call resets to 0 and flips. The first orientation therefore lasts three
			// calls and each later one lasts four.
			m_orientationChangeCount++;
			if (m_orientationChangeCount > MAX_TIMES_IN_ONE_ORIENTATION) {
				m_orientationChangeCount = 0;
				if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL) {
					m_levelInfo.levelOrientation = LevelOrientation.VERTICAL;
				}
				else if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL) {
					m_levelInfo.levelOrientation = LevelOrientation.HORIZONTAL;
				}
			}
		}
		
		// Initialize the time of the day.
		m_levelInfo.nightMode =  (GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected ? true : false);
		
		// Initialize other info.
		int maxPossibleFloors = 0;
		int floorBgs = 0;
		int monsters = 0;
		int doorPositionsPossible = 0;
		// Horizontal floors have three door slots and vertical floors two, matching the mask
		// lengths built below. If no case matches, every count stays 0 and no floors are built.
		switch (m_levelInfo.levelOrientation)
		{
			case LevelOrientation.HORIZONTAL:
				maxPossibleFloors = GamePlayerInfo.MaxHorizontalFloors;
				floorBgs = 3;
				doorPositionsPossible = 3;
				break;
			case LevelOrientation.VERTICAL:
				maxPossibleFloors = GamePlayerInfo.MaxVerticalFloors;
				floorBgs = 3;
				doorPositionsPossible = 2;
				break;
		}
		// One placement for the hero plus one per monster, so 4 here. floorList needs at least 4
		// floors and floorMonsterList at least 3 entries (night mode keeps 5).
		monsters = floorBgs + 1;
		
		// Initialize floors.
		m_levelInfo.floorsInLevel = maxPossibleFloors;
		// With zero floors, floorInfoList is left as it was and the method still reports success.
		if (m_levelInfo.floorsInLevel > 0)
		{
			m_levelInfo.floorInfoList = new List<FloorInfo>();
			
			//This array represents the amount of floor bgs that are possible. 
			List<int> floorBgList = new List<int>();
			
			//This array represents the amount of floor monsters that are possible.
			List<int> floorMonsterList = new List<int>();
			
			//This array represents the floors of the level.
			List<int> floorList = new List<int>(); 
			
			//Fill floorBg array initially. 
			for (int i = 0; i < GamePlayerInfo.MaxFloorBgs; i++)
			{
				// Backgrounds are 1-based and are read by floor position below, so MaxFloorBgs
				// must be at least floorsInLevel.
				floorBgList.Add(i + 1);
			}
			//Fill floor array initially.
			for (int i = 0; i < m_levelInfo.floorsInLevel; i++)
			{
				// Floor numbers are 1-based; the placement loop subtracts 1 to index
				// floorInfoList.
				floorList.Add(i + 1);
			}
			//Fill monster array initially.
			if (m_levelInfo.nightMode)
			{
				// Enum values 0 to 9 are cast to MonsterType; night mode keeps only the five
				// listed types, while day mode keeps all ten.
				for (int i = 0; i < 10; i++)
				{
					MonsterType monster = (MonsterType)i;
					if (monster == MonsterType.GRIM_REAPER 
						|| monster == MonsterType.JACK_O_LANTERN
						|| monster == MonsterType.WEREWOLF
						|| monster == MonsterType.WITCH 
						|| monster == MonsterType.ZOMBIE)
					{
						floorMonsterList.Add(i);
					}
				}
			}
			else
			{
				for (int i = 0; i < 10; i++)
				{
					floorMonsterList.Add(i);
				}
			}
			
			// All three lists are read by position afterwards, so their order after these calls
			// decides each floor's background, which floors get the hero and monsters, and which
			// monsters appear.
			CollectibleItemManager.ShuffleList(ref floorBgList, 3);
			CollectibleItemManager.ShuffleList(ref floorList, 3);
			CollectibleItemManager.ShuffleList(ref floorMonsterList, 3);

			List<int> candySpawnedInFloorList = new List<int>();
			CustomKeyValueTable<DoorColor, int> candyColors = new CustomKeyValueTable<DoorColor, int>();
			// The outputs are read as one door count per floor, indexed by floor position, and a
			// table whose values are running door numbers across the whole level.
			GetSurvivalModeDoorsInEachFloorList(ref candySpawnedInFloorList, ref candyColors, m_levelInfo.floorsInLevel, doorPositionsPossible);
			
			// Runs across floors, so door counts 2, 1, 3 give floor 1 the colours for 0 and 1,
			// floor 2 the colour for 2, and floor 3 the colours for 3 to 5.
			int candyColorIndex = 0;
			for (int i = 0; i < m_levelInfo.floorsInLevel; i++)
			{
				FloorInfo floorInfo = new FloorInfo();
				floorInfo.floorBgIndex = floorBgList[i];
				floorInfo.doorsInFloor = candySpawnedInFloorList[i];
				if (floorInfo.doorColorList == null)
				{
					floorInfo.doorColorList = new List<DoorColor>();
				}

				for(int curCandy = 0; curCandy < floorInfo.doorsInFloor; curCandy++)
				{
					// Reverse lookup: finds the colour whose stored value equals the running door
					// number.
					DoorColor doorColor = candyColors.GetKeyFromValue(candyColorIndex);
					floorInfo.doorColorList.Add(doorColor);
					candyColorIndex++;
				}

				floorInfo.doorPositionsInFloor = string.Empty;
				int doorsInFloor = floorInfo.doorsInFloor;
				List<string> randomDoorPositions = new List<string>();
				// Each mask has one character per door slot, with '1' marking a door. The
				// candidates are every mask with exactly doorsInFloor ones; any other count, 0
				// included, falls to the default all-doors mask.
				switch (m_levelInfo.levelOrientation)
				{
					case LevelOrientation.HORIZONTAL:
						switch (doorsInFloor)
						{
							case 1: 
								randomDoorPositions.Add("001");
								randomDoorPositions.Add("010");
								randomDoorPositions.Add("100");
								break;
							case 2:
								randomDoorPositions.Add("011");
								randomDoorPositions.Add("101");
								randomDoorPositions.Add("110");
								break;
							default: // 3
								randomDoorPositions.Add("111");
								break;
						}
						break;
					case LevelOrientation.VERTICAL:
						switch (doorsInFloor)
						{
							case 1:
								randomDoorPositions.Add("01");
								randomDoorPositions.Add("10");
								break;
							default: // 2
								randomDoorPositions.Add("11");
								break;
						}
						break;
				}
				// Picks 0 to Count-1. If neither orientation matched, Count is 0, and the guard
				// below keeps the empty mask.
				int randomIndex = UnityEngine.Random.Range(0, randomDoorPositions.Count);
				if (randomDoorPositions.Count > 0)
				{
					floorInfo.doorPositionsInFloor = randomDoorPositions[randomIndex];
				}
				
				// Horizontal floors get two hiding spots and vertical floors get one.
				switch (m_levelInfo.levelOrientation)
				{
					case LevelOrientation.HORIZONTAL:
						floorInfo.hidingSpotsInFloor = 2; // for horizontal levels we always have two hiding spots
						break;
					case LevelOrientation.VERTICAL:
						floorInfo.hidingSpotsInFloor = 1;
						break;
				}
				
				m_levelInfo.floorInfoList.Add(floorInfo);
			}
			// floorList[0] gets the hero and floorList[1] to [3] get monsters, using
			// floorMonsterList[0] to [2]. For example, an order of 3, 1, 4, 2 puts the hero on
			// floor 3 (floorInfoList[2]) and monsters on floors 1, 4 and 2. Because floor numbers
			// are distinct, no two placements share a floor.
			for (int i = 0; i < monsters; i++)
			{
				int floor = floorList[i];
				FloorInfo floorInfo = m_levelInfo.floorInfoList[floor - 1];
				if (i == 0)
				{
					floorInfo.characterInfo = new CharacterInfo();
					floorInfo.characterInfo.character = HeroType.HARRY;
					floorInfo.characterInfo.characterCount = 1;
					floorInfo.characterInfo.characterPresent = true;
				}
				else
				{
					floorInfo.monsterInfo = new MonsterInfo();
					floorInfo.monsterInfo.monsterCount = 1;
					floorInfo.monsterInfo.monsterPresent = true;
					if (floorInfo.monsterInfo.monsterList == null)
					{
						floorInfo.monsterInfo.monsterList = new List<MonsterType>();
					}
					MonsterType monsterType = (MonsterType)floorMonsterList[i - 1];
					floorInfo.monsterInfo.monsterList.Add(monsterType); // For simplicity only one set of monster by spot
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Forces Screen.orientation onto the level's axis. On the first call after the orientation
	/// changes, it sets a default; after that it follows the device sensor, but only within the
	/// level's axis.
	/// </summary>
	private void UpdateScreenOrientation()
	{
		if (null == m_levelInfo)
		{
			return;
		}
		
		ActualDeviceOrientation actualDeviceOrientation = ActualDeviceOrientation.None;
		// Resetting the previous orientation to NONE sends this call into the default branch,
		// which syncs the screen right away.
		if (m_dialogManager.OrientationSelected != m_levelInfo.levelOrientation)
		{
			m_previousLevelOrientation = LevelOrientation.NONE;
			m_dialogManager.OrientationSelected = m_levelInfo.levelOrientation;
		}
		
		if (m_previousLevelOrientation == m_levelInfo.levelOrientation)
		{
			if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
			{
				// Landscape device readings are swapped: LandscapeLeft sets LandscapeRight and the
				// reverse, while portrait readings map straight across. Readings such as face up
				// leave None, so the screen is not touched.
				if (UnityEngine.Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					actualDeviceOrientation = ActualDeviceOrientation.LandscapeRight;
				}
				else if (UnityEngine.Input.deviceOrientation == DeviceOrientation.LandscapeRight)
				{
					actualDeviceOrientation = ActualDeviceOrientation.LandscapeLeft;
				}
			}
			else if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
			{
				if (UnityEngine.Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
				{
					actualDeviceOrientation = ActualDeviceOrientation.PortraitUpsideDown;
				}
				else if (UnityEngine.Input.deviceOrientation == DeviceOrientation.Portrait)
				{
					actualDeviceOrientation = ActualDeviceOrientation.Portrait;
				}
			}
		}
		else
		{
			if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
			{
				actualDeviceOrientation = ActualDeviceOrientation.LandscapeLeft;
			}
			else if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
			{
				actualDeviceOrientation = ActualDeviceOrientation.Portrait;
			}
			
			m_previousLevelOrientation = m_levelInfo.levelOrientation;
		}
		
		// Writes only when the value differs, so repeated calls with the same orientation do
		// nothing.
		switch (actualDeviceOrientation)
		{
			case ActualDeviceOrientation.Portrait:
				if (Screen.orientation != ScreenOrientation.Portrait)
				{
					Screen.orientation = ScreenOrientation.Portrait;
				}
				break;
			case ActualDeviceOrientation.PortraitUpsideDown:
				if (Screen.orientation != ScreenOrientation.PortraitUpsideDown)
				{
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}
				break;
			case ActualDeviceOrientation.LandscapeLeft:
				if (Screen.orientation != ScreenOrientation.LandscapeLeft)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				break;
			case ActualDeviceOrientation.LandscapeRight:
				if (Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
				break;
		}
	}

	/// <summary>
	/// Clearing the bounds first means a missing m_levelInfo leaves an all-zero area.
	/// </summary>
	private void UpdateScreenBounds()
	{
		m_screenBounds.xMax = m_screenBounds.xMin = m_screenBounds.yMax = m_screenBounds.yMin = 0f;
		if (m_levelInfo == null)
		{
			return;
		}
		float width = 0f;
		float height = 0f;
		switch (m_levelInfo.levelOrientation)
		{
		case LevelOrientation.HORIZONTAL:
			width = 960f;
			height = 640f;
			// On the two iPad reference devices, the left 48 units are cut off, so the bounds span
			// x from 48 to 912 instead of 0 to 960.
			if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD || DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA)
			{
				width = width - 48f;
				m_screenBounds.xMin = 48f;
			}
			else
			{
				m_screenBounds.xMin = 0f;
			}
			break;
		case LevelOrientation.VERTICAL:
			width = 640f;
			height = 960f;
			break;
		}
		
		m_screenBounds.yMin = 0f;
		m_screenBounds.xMax = width;
		m_screenBounds.yMax = height;
	}

	/// <summary>
	/// Uses the position of the last enabled monster on the hero's floor, because later ones
	/// overwrite earlier ones, or the origin if none qualifies. If that point lies in the current
	/// instruction's EffectRect, hero movement is allowed again.
	/// </summary>
	private void CheckMonsterPosition()
	{
		Vector2 position = Vector2.zero;
		if (m_monsterAssetList != null)
		{
			foreach(MonsterAsset ma in m_monsterAssetList)
			{
				if (ma.Enabled)
				{
					Character m = ma.Character;
					if (null != m && m_heroCharacter.m_currentFloor == m.m_currentFloor)
					{
						position = m.m_position;
					}
				}
			}
		}
		
		if (m_tutorials.CurrentInstruction.EffectRect.Contains(position))
		{
			m_tutorials.DisableHeroMovement = false;
		}
	}
	
	/// <summary>
	/// The early returns block all touch handling while a teleport animation runs, while a won
	/// level's win animation is unfinished, or while the hero animation is paused.
	/// </summary>
	private void HandleInput()
	{
		Vector2 touchPosition = Vector2.zero;
		if (null == m_heroCharacter)
		{
			return;
		}
		
		if (true == m_telePortationAnimationEnabled)
		{
			return;
		}

		if (GameMode.QUEST == m_gameMode || GameMode.SURVIVAL == m_gameMode)
		{
			if (m_collectibleItemManager.LevelWon && m_completedShowingLevelWinAnimation != true)
			{
				return;
			}
			if (m_pausedHeroAnimation)
			{
				return;
			}
		}

		// Only the first touch counts. The flag is set only on the frame the touch ends, so a tap
		// acts on release, at the last touch position.
		if (Input.touchCount > 0)
		{
			Touch firstTouch = Input.touches[0];
			touchPosition = firstTouch.position;
			if (firstTouch.phase == TouchPhase.Ended)
			{
				m_bShowTouchIndicator = true;
			}
			else
			{
				m_bShowTouchIndicator = false;
			}
		}
		
		// On tutorial levels, the tutorial may cancel the tap or replace it with a scripted one
		// before it is used.
		if (GamePlayerInfo.DisabledTutorials == false && m_tutorials != null && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel))
		{
			
			this.HandleTutorialTap(ref m_bShowTouchIndicator, ref touchPosition);
			// While the tutorial blocks the hero, every tap is dropped, and only the monster
			// position check can lift the block.
			if (m_tutorials != null && false == m_tutorials.TutorialFinished && true == m_tutorials.DisableHeroMovement)
			{
				m_bShowTouchIndicator = false;
				CheckMonsterPosition();
			}
		}
		
		// The flag is consumed here, so each release moves the hero at most once.
		if (m_bShowTouchIndicator)
		{
			UpdateTouchFloorInfo(touchPosition);
			m_bShowTouchIndicator = false;
		}

		bool checkHidingSpotOnArrival = true;
		// If the hero was hiding when movement began, it leaves the spot and gets its hat back,
		// and the hiding-spot check on arrival is skipped for this frame.
		if (m_bMovingCharacter)
		{
			if (m_heroCharacter.m_hidingSpotState == HidingSpotState.HAS_CHARACTER)
			{
				m_currentHidingSpot.SetState(HidingSpotState.NORMAL, HeroType.NONE);
				m_heroCharacter.SetHidingSpotState(HidingSpotType.NONE, HidingSpotState.NORMAL);
				m_currentHidingSpot = null;
				m_timeInHidingSpot = 0f;
				ShowTeleportationHatForCharacter(true);
				checkHidingSpotOnArrival = false;
			}

			if (true == m_heroCharacter.HasReachedTarget())
			{
				m_bMovingCharacter = false;
				int doorIndex = -1;
				if (true == CheckIfCharacterIsInFrontOfDoor(ref doorIndex))
				{
					m_heroCharacter.SetHeroMovementThroughDoors(doorIndex);
				}
				// The && stops IsCharacterInFrontOfHidingSpot from being called when the check is
				// skipped; the empty body means only the call itself has effect.
				if (true == checkHidingSpotOnArrival && true == IsCharacterInFrontOfHidingSpot())
				{
				}
				m_heroCharacter.UpdatePowerupEffect(false);
			}
			
			// Candy pickup is checked on every moving frame, not just on arrival; the result is
			// not used here.
			if (CheckIfCharacterTakesCandy())
			{
			}
			
			if (m_collectibleItemManager.PowerupVisible)
			{
				if (CheckIfCharacterTakesPowerup())
				{
				}
			}
		}
	}

	/// <summary>
	/// Keeps the tutorial instruction state moving forward and decides whether the player's tap
	/// survives. Taps are dropped in PERFORMING, NONE and END, and on a tutorial level that has no
	/// current instruction and is not finished.
	/// </summary>
	private void HandleTutorialTap(ref bool tapped, ref Vector2 touchPosition)
	{
		if (m_tutorials != null && m_tutorials.CurrentInstruction != null)
		{
			// While the instruction runs, monsters are frozen. It ends once the hero has reached,
			// entered and exited a door, or is idle at its target with movement allowed.
			if (m_tutorials.CurrentInstruction.state == Instruction.State.PERFORMING)
			{
				StopAllMonsterUpdates(false);

				tapped = false;
				if (m_heroCharacter.WalkingToDoor)
				{
					if (m_heroCharacter.ReachedDoor && m_heroCharacter.EnteredDoor && m_heroCharacter.ExitedDoor)
					{
						m_heroCharacter.ResetCharacterDoorInformation();
						m_tutorials.CurrentInstruction.state = Instruction.State.END;
					}
				}
				else 
				{
					if (m_heroCharacter.HasReachedTarget() && CharacterState.IDLE == m_heroCharacter.CharacterState && false == m_tutorials.DisableHeroMovement)
					{
						m_tutorials.CurrentInstruction.state = Instruction.State.END;
					}
				}
			}
			else if (m_tutorials.CurrentInstruction.state == Instruction.State.STARTED)
			{
				// AutoStart works as a one-time scripted tap and clears itself so it fires only
				// once.
				if (m_tutorials.CurrentInstruction.AutoStart)
				{
					tapped = true;
					m_tutorials.CurrentInstruction.AutoStart = false;
				}
				
				if (tapped)
				{
					m_tutorials.CurrentInstruction.state = Instruction.State.PERFORMING;
					// When the tap position's squared length equals 2, the instruction starts
					// without moving the hero; otherwise its world point becomes the touch.
					if (m_tutorials.CurrentInstruction.TapPosition.sqrMagnitude == 2f)
					{
						tapped = false;
					}
					else
					{
						Vector3 position = m_tutorials.CurrentInstruction.TapPosition;
						// Converted to screen space because UpdateTouchFloorInfo converts touches
						// back to world space, so the hero walks to TapPosition as if the player
						// had touched it.
						touchPosition = m_cameraMain.camera.WorldToScreenPoint(position);
					}
				}
			}
			else if (m_tutorials.CurrentInstruction.state == Instruction.State.NONE || m_tutorials.CurrentInstruction.state == Instruction.State.END)
			{
				tapped = false;
			}
		}
		else if (null != m_tutorials && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel) && null == m_tutorials.CurrentInstruction && false == m_tutorials.TutorialFinished)
		{
			tapped = false;
		}
	}

	/// <summary>
	/// Maps each monster type to its sprite name; an unlisted value returns an empty string.
	/// </summary>
	public string GetMonsterTypeSprite(MonsterType monsterType)
	{
		string result = string.Empty;
		switch (monsterType)
		{
		case MonsterType.GRIM_REAPER:
			result = "grim";
			break;
		case MonsterType.MUMMY:
			result = "mummy";
			break;
		case MonsterType.SCARECROW:
			result = "scarecrow";
			break;
		case MonsterType.VAMPIRE:
			result = "vampire";
			break;
		case MonsterType.GHOST:
			result = "ghost";
			break;
		case MonsterType.FRANKENSTEIN:
			result = "frankenstein";
			break;
		case MonsterType.JACK_O_LANTERN:
			result = "jack";
			break;
		case MonsterType.WEREWOLF:
			result = "werewolf";
			break;
		case MonsterType.WITCH:
			result = "witch";
			break;
		case MonsterType.ZOMBIE:
			result = "zombie";
			break;
		}
		return (result);
	}
	
	/// <summary>
	/// Returns the costume sprite when bForPowerup is set, otherwise the plain one; heroes other
	/// than the two listed get an empty string.
	/// </summary>
	private string GetCharacterTypeSprite(HeroType characterType, bool bForPowerup)
	{
		string result = string.Empty;
		if (bForPowerup)
		{
			switch (characterType)
			{
			case HeroType.HARRY:
				result = "harry_monster_costume";
				break;
			case HeroType.LARRY:
				result = "larry_monster_costume";
				break;
			}
		}
		else
		{
			switch (characterType)
			{
			case HeroType.HARRY:
				result = "harry";
				break;
			case HeroType.LARRY:
				result = "larry";
				break;
			}
		}
		
		return (result);
	}
	
	/// <summary>
	/// Screen to world conversion; returns the origin when there is no main camera.
	/// </summary>
	private Vector2 GetActualTouchPosition(Vector2 position)
	{
		Vector2 result = Vector2.zero;
		if (null != m_cameraMain)
		{
			result = m_cameraMain.camera.ScreenToWorldPoint(position);
		}
		
		return (result);
	}
	
	/// <summary>
	/// Turns a door number into coordinates. doorIndex counts only the slots the mask marks as
	/// doors, and the matching slot selects the x value. For "101" with doorIndex 1, slots 0 and 2
	/// are available; slot 2 is the second available one, so x is doorXPositions[2]. Fixed indexes
	/// require at least three horizontal and two vertical x values.
	/// </summary>
	public static Vector2 GetDoorPosition(int doorIndex, string doorPositionsInFloor, float posY, LevelOrientation levelOrientation)
	{
		Vector2 result = Vector2.zero;
		int iNumDoorXPosition = 1;
		float []doorXPositions = null;
		switch (levelOrientation)
		{
			case LevelOrientation.HORIZONTAL:
				iNumDoorXPosition = m_horizontalDoorX.Length;
				doorXPositions = m_horizontalDoorX;
				break;
			case LevelOrientation.VERTICAL:
				iNumDoorXPosition = m_verticalDoorX.Length;
				doorXPositions = m_verticalDoorX;
				break;
		}
		
		// All slots start available, so an unrecognised mask treats every slot as a door.
		bool []bXAvailable = new bool[iNumDoorXPosition];
		for(int i = 0; i < iNumDoorXPosition; i++)
		{
			bXAvailable[i] = true;
		}
		switch (levelOrientation)
		{
			case LevelOrientation.HORIZONTAL:
				if ("000" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = false;
					bXAvailable[2] = false;
				}
				else if ("001" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = false;
					bXAvailable[2] = true;
				}
				else if ("010" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = true;
					bXAvailable[2] = false;
				}
				else if ("011" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = true;
					bXAvailable[2] = true;
				}
				else if ("100" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = false;
					bXAvailable[2] = false;
				}
				else if ("101" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = false;
					bXAvailable[2] = true;
				}
				else if ("110" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = true;
					bXAvailable[2] = false;
				}
				else if ("111" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = true;
					bXAvailable[2] = true;
				}
				break;
			case LevelOrientation.VERTICAL:
				if ("00" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = false;
				}
				else if ("01" == doorPositionsInFloor)
				{
					bXAvailable[0] = false;
					bXAvailable[1] = true;
				}
				else if ("10" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = false;
				}
				else if ("11" == doorPositionsInFloor)
				{
					bXAvailable[0] = true;
					bXAvailable[1] = true;
				}
				break;
		}
		
		// If doorIndex is past the last available slot or negative, the loop finds no match and
		// the first x value is used.
		int doorPositionIndex = 0;
		int realDoorIndex = -1;
		for (int i = 0; i < iNumDoorXPosition; i++)
		{
			if (bXAvailable[i])
			{
				realDoorIndex++;
				if (realDoorIndex == doorIndex)
				{
					doorPositionIndex = i;
					break;
				}
			}
		}
		
		result.x = doorXPositions[doorPositionIndex];
		result.y = posY;
		
		return (result);
	}
	
	/// <summary>
	/// Records the touch in screen and world space and finds the touched floor. A result of 0 or
	/// less, such as -1 when no floor was hit, is ignored.
	/// </summary>
	private void UpdateTouchFloorInfo(Vector2 currentTouchPos)
	{
		m_touchFloorInfo.m_updatedInfo = true;
		m_touchFloorInfo.m_touchPos = currentTouchPos;
		m_touchFloorInfo.m_actualPos = GetActualTouchPosition(currentTouchPos);
		m_touchFloorInfo.m_floor = GetFloorTouched(m_touchFloorInfo.m_actualPos);
		if (m_touchFloorInfo.m_floor > 0)
		{
			// On the hero's floor, touches are ignored if they are off-target, inside the current
			// hiding spot, on the hero sprite (both rectangles centred on their positions), or
			// right on the hero.
			if (m_touchFloorInfo.m_floor == m_heroCharacter.m_currentFloor)
			{
				RelativePosition relativePosition = m_heroCharacter.GetRelativeCharacterInfo(m_touchFloorInfo.m_actualPos);
				if (RelativePosition.OTHER == relativePosition)
				{
					return;
				}
				
				if (null != m_currentHidingSpot)
				{
					Vector2 position = m_currentHidingSpot.Position;
					Vector2 dimension = m_currentHidingSpot.Dimension;
					Rect hidingSpotRect = new Rect(position.x - dimension.x * 0.5f, position.y - dimension.y * 0.5f, dimension.x, dimension.y);
					
					Rect heroRect = new Rect(m_heroCharacter.m_position.x - m_heroCharacter.m_spriteToUse.width * 0.5f, m_heroCharacter.m_position.y - m_heroCharacter.m_spriteToUse.height * 0.5f, m_heroCharacter.m_spriteToUse.width, m_heroCharacter.m_spriteToUse.height);
					
					if (hidingSpotRect.Contains(m_touchFloorInfo.m_actualPos) || heroRect.Contains(m_touchFloorInfo.m_actualPos))
					{
						return;
					}
				}
				
				if (RelativePosition.ON != relativePosition && m_heroCharacter.CanMove()) 
				{
					// The flag is still set when HandleInput calls here. It is cleared before the
					// effect plays, and the effect asset is marked unavailable while it is in use.
					if (m_bShowTouchIndicator) 
					{
						m_bShowTouchIndicator = false;
						EffectAsset effectAsset = GetEffectAsset(EffectType.TOUCH_INDICATOR, false, false, 50);
						if (null != effectAsset)
						{
							Effect effect = effectAsset.Effect;
							effect.SetPosition(m_touchFloorInfo.m_actualPos);
							effect.Play();
							effectAsset.Available = false;
						}
					}
					
					// Setting this makes HandleInput track the walk until HasReachedTarget reports
					// arrival.
					m_bMovingCharacter = true;
					m_heroCharacter.SetTargetPosition(m_touchFloorInfo.m_actualPos, relativePosition);
					
					m_heroCharacter.UpdatePowerupEffect(true);
				}
			}
			else if (m_teleportationHatEnabled && false == m_telePortationAnimationEnabled)
			{
				switch (m_heroCharacter.CharacterState)
				{
					case CharacterState.IDLE:
					case CharacterState.MOVING:
						StartTeleportationAnimation(m_touchFloorInfo.m_floor, m_touchFloorInfo.m_actualPos);
						break;
					default:
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Clearing the flag lets HandleInput accept touches again.
	/// </summary>
	private void DisableTelePortAnimation()
	{
		m_telePortationAnimationEnabled = false;
		if (null != m_telePortAnim)
		{
			m_telePortAnim.Show(false);
		}
	}
	
	/// <summary>
	/// Takes the hero out of any hiding spot and hides the hero, hat and timer. It then raises the
	/// flag that makes HandleInput ignore touches until DisableTelePortAnimation runs.
	/// </summary>
	private void StartTeleportationAnimation(int floor, Vector2 position)
	{
		if (m_heroCharacter.m_hidingSpotState == HidingSpotState.HAS_CHARACTER)
		{
			m_currentHidingSpot.SetState(HidingSpotState.NORMAL, HeroType.NONE);
			m_heroCharacter.SetHidingSpotState(HidingSpotType.NONE, HidingSpotState.NORMAL);
			m_currentHidingSpot = null;
			m_timeInHidingSpot = 0f;
		}
		
		m_heroCharacter.ShowTeleportationHat(false, m_sprTeleportationHatToUse);
		m_dynTextTeleportationHatRemainingTimer.Show(false);
		m_heroCharacter.Show(false, false);
		m_sprTeleportationHatToUse.hidden = true;
		
		m_telePortationAnimationEnabled = true;
		m_telePortAppearing = false;
		m_heroCharacterScale = 1f;
		
		// Hashtable.Add throws on a duplicate key, so the table is cleared before the target floor
		// and position are stored again.
		if (null != m_telePortInformationHash)
		{
			m_telePortInformationHash.Clear();
		}
		else
		{
			m_telePortInformationHash = new Hashtable();
		}
		
		
		m_telePortInformationHash.Add("floor", floor);
		m_telePortInformationHash.Add("position", position);
		
		if (null != m_telePortAnim)
		{
			m_telePortAnim.Show(true, m_currentTeleportsAvailable - 1);
			m_telePortAnim.SetPosition(m_heroCharacter.m_position);
		}
	}
	
	/// <summary>
	/// The first enabled rectangle containing the point wins; -1 means no floor was hit or no list
	/// exists.
	/// </summary>
	private int GetFloorTouched(Vector2 actualPos)
	{
		int floor = -1;
		if (null != m_floorRectList)
		{
			foreach (FloorRect floorRect in m_floorRectList)
			{
				if (null != floorRect && true == floorRect.Enabled)
				{
					if (floorRect.Rectangle.Contains(actualPos))
					{
						floor = floorRect.Floor;
						break;
					}
				}
			}
		}
		
		return (floor);
	}
	
	/// <summary>
	/// Unlike the centred rectangles in UpdateTouchFloorInfo, this one has its corner at the hero's
	/// position. Points at exactly the hero's x count as left, and OTHER is returned only when
	/// there is no hero. UpdateTouchFloorInfo calls the hero's own method of the same name, not
	/// this one.
	/// </summary>
	private RelativePosition GetRelativeCharacterInfo(Vector2 actualPos)
	{
		RelativePosition relativePosition = RelativePosition.OTHER;
		if (null != m_heroCharacter)
		{
			float xPos = m_heroCharacter.m_position.x;
			float yPos = m_heroCharacter.m_position.y;
			Rect heroRect = new Rect(xPos, yPos, m_heroCharacter.m_collisionDimension.x, m_heroCharacter.m_collisionDimension.y);
			
			if (heroRect.Contains(actualPos))
			{
				relativePosition = RelativePosition.ON;
			}
			else if (actualPos.x <= m_heroCharacter.m_position.x)
			{
				relativePosition = RelativePosition.LEFT_OF;
			}
			else if (actualPos.x > m_heroCharacter.m_position.x)
			{
				relativePosition = RelativePosition.RIGHT_OF;
			}
		}
		
		return (relativePosition);
	}
}
