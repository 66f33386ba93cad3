using System;
using CandyLib;
using System.Collections.Generic;
using UnityEngine;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Collects every list value the table already holds first, then removes one list occurrence
	/// per collected value, so nothing is removed while the first loop is still indexing.
	/// Duplicates all go: with list [2,5,5,7] and 5 in the table, the collected list is [5,5], both
	/// passes remove a 5, and the list ends as [2,7].
	/// </summary>
	private void RemoveValuesAlreadyPresent(ref List<int> list, CustomKeyValueTable<DoorColor,int> table)
	{
		List<int> alreadyPresentList = new List<int>();
		for(int i = 0; i<list.Count; i++)
		{
			int listVal = list[i];
			if(table.HasValue(listVal))
				alreadyPresentList.Add(listVal);
		}
		for(int i = 0; i<alreadyPresentList.Count; i++)
		{
			int alreadyPresentVal = alreadyPresentList[i];
			for(int j = 0; j<list.Count; j++)
			{
				if(alreadyPresentVal == list[j])
				{
					// The break removes only the first match for this collected value; a duplicate
					// is removed by its own entry in alreadyPresentList.
					list.RemoveAt(j);
					break;
				}
			}	
		}
	}
	public GameMode CurrentGameMode
	{
		get
		{
			return m_gameMode;
		}
	}
	public float CurrentLevelTime
	{
		get
		{
			return m_levelTimeElapsed;
		}
	}
	//return candies collected in Mini Game 1 level
	public int CurrentMiniGame1CandiesCollected
	{
		get
		{
			return m_collectibleItemManager.CandiesCollected;
		}
	}
	public bool NextSurvivalGame
	{
		get
		{
			return m_loadNewSurvivalGame;
		}
		set
		{
			m_loadNewSurvivalGame = value;
		}
	}
	/// <summary>
	/// Passing true freezes the hero's animation and update, every enabled monster and the
	/// collectible manager; passing false resumes the same set. StartUpdate is always the inverse
	/// of stop.
	/// </summary>
	void StopAllGameRelatedUpdates(bool stop)
	{
		if(null != m_heroCharacter)
		{
			m_heroCharacter.PauseAllAnimation(stop);
			m_heroCharacter.StartUpdate = !stop;
		}
		StopAllMonsterUpdates(stop);
		m_collectibleItemManager.StartUpdate = !stop;		
	}
	void StopAllMonsterUpdates(bool stop)
	{
		// Only enabled pool entries with a Character are touched, so monsters hidden by
		// HideAllMonsters keep whatever state they had.
		if(null != m_monsterAssetList)
		{
			foreach(MonsterAsset ma in m_monsterAssetList)
			{
				if(null != ma && true == ma.Enabled)
				{
					Character character = ma.Character;
					if(null != character)
					{
						character.PauseAllAnimation(stop);
						character.StartUpdate = !stop;	
					}
				}
			}
		}	
	}
	void StopAllMonsterSounds()
	{
		// Uses the same enabled-and-has-character filter as StopAllMonsterUpdates, so only
		// monsters active in this level are silenced.
		if(null != m_monsterAssetList)
		{
			foreach(MonsterAsset ma in m_monsterAssetList)
			{
				if(null != ma && true == ma.Enabled)
				{
					Character character = ma.Character;
					if(null != character)
					{
						character.StopPlayingMonsterSound();	
					}
				}
			}
		}		
	}
	public GameObject EffectPrefab
	{
		get
		{
			return m_effectPrefab;
		}
	}
	public DialogManager DialogManager
	{
		get
		{
			return m_dialogManager;
		}
	}

#region Night mode related methods
	public void UpdateNightMode()
	{
		// The player setting is copied into level info before SetNightModeEnabled runs, because
		// SetLightningIconPosition reads m_levelInfo.nightMode rather than the player setting.
		m_levelInfo.nightMode = GamePlayerInfo.NightMode;
		SetNightModeEnabled(m_levelInfo.nightMode);
	}
	public void UpdateGreyscaleMode()
	{
		// Swaps the shader on the shared overlay material by name, so every sprite drawn with that
		// material changes at once. No per-sprite state is kept.
		Material overlayMat = gtSpriteManager.GetMaterial(3);
		string shaderToLoad = string.Empty;
		if(GamePlayerInfo.GreyscaleMode)
		{
			shaderToLoad = "RGB -> Grey Texture";	
		}
		else
		{
			shaderToLoad = "Mobile/Particles/Alpha Blended";
		}
		overlayMat.shader = Shader.Find(shaderToLoad);
	}
	public int CurrentSurvivalModeScore
	{
		get
		{
			// Reads the same counter as CurrentMiniGame1CandiesCollected; in survival mode the
			// score is simply the number of candies collected.
			return m_collectibleItemManager.CandiesCollected;
		}
	}
	public LevelOrientation CurrentLevelOrientation
	{
		get
		{
			return m_levelInfo.levelOrientation;
		}
	}
	public bool IsMiniGameLevel(int level)
	{
		// Linear membership test against MEMORY_GAME_LEVELS; any level not in that array returns
		// false.
		for(int i=0; i<GameConstants.MEMORY_GAME_LEVELS.Length; i++)
		{
			int memoryLevel = GameConstants.MEMORY_GAME_LEVELS[i];
			if(level == memoryLevel)
				return true;
		}
		return false;
	}
	public int CurrentSurvivalModeBestScore
	{
		get
		{
			return GamePlayerInfo.SurvivalScore;
		}
	}
#endregion
	
#region Level related functions
	void SetNightModeEnabled(bool isNightModeEnabled)
	{
		if(isNightModeEnabled == true)
		{
			SetNightModeState(NightModeState.INITIALISE);
		}
		else
		{
			SetNightModeState(NightModeState.NONE);
		}
		
		// Overlays are shown or hidden to match the flag, but alpha is set to 0 in both cases, so
		// they start invisible until something raises their alpha.
		if(null != m_nightModeOverlayList)
		{
			foreach(NightModeOverlaySprite s in m_nightModeOverlayList)
			{
				s.Show(isNightModeEnabled);
				s.SetAlpha(0f);	//starting off
			}
		}
		// Called last so the lightning icon's visibility matches the flag just applied.
		SetLightningIconPosition();
	}
	void SetLightningIconPosition()
	{
		float yAdjust = 0f;
		// The extra 88 applies only to the IPHONE_5 reference device in a vertical level;
		// GetFloorPosition makes the same check.
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
		{
			yAdjust = 88f;
		}
		Vector2 pos = Vector2.zero;
		// x depends on orientation (225 horizontal, 150 vertical). For any other orientation x
		// stays 0.
		switch(m_levelInfo.levelOrientation)
		{
		case LevelOrientation.HORIZONTAL:
			pos.x = 225f;
			break;
		case LevelOrientation.VERTICAL:
			pos.x = 150f;
			break;
		}
		// y is 21 below the screen-bounds height plus any device adjustment. For example, a height
		// of 960 on a vertical IPHONE_5 layout gives 960 - 21 + 88 = 1027.
		pos.y = m_screenBounds.height - 21f + yAdjust;
		//show/hide icon based on night mode state
		if(true == m_levelInfo.nightMode)
		{
			m_spriteLightningIcon.hidden = false;
		}
		else
		{
			m_spriteLightningIcon.hidden = true;
		}
		m_spriteLightningIcon.SetPos(pos.x,pos.y);
	}
#endregion
	
#region FloorHighlight related stuff
	public void SetupFloorOverlays(float floorHeight)
	{
		// Overlay 0 marks the hero's floor, overlay 1 spans floor indices 0 to current-1, and
		// overlay 2 spans current+1 to the last index. Any range that is empty stays hidden after
		// this reset. The method expects m_floorOverlays to hold at least three entries and
		// m_heroCharacter to be set.
		HideAllFloorOverlays();
		//total no. of floors in the level
		int floorsCounter = m_levelInfo.floorsInLevel;
		//current floor in which the character is
		int currentCharacterFloor = m_heroCharacter.m_currentFloor - 1;
		
		int floorupto = 0;
		int floorDown = 0;
		int floorupFrom = 0;
		int floorDownTo = 0;
		// Worked example with 4 floors and the hero on floor 2 (index 1): floorupto = 0, floorDown
		// = 2 and floorDownTo = 3. With the hero on index 0, floorupto becomes -1; with the hero
		// on the last index, floorDown stays 0.
		for(int  i=0; i<floorsCounter;i++)
		{
			if(i== currentCharacterFloor)
			{
				floorupto = i -1;
				if((i + 1) != floorsCounter)
				{
					floorDown = i + 1;
					floorDownTo = floorsCounter - 1;
				}
				break;
			}
		}
		
		int upHeight = 0;
		int downHeight = 0;
		// With the example above, upHeight = 0 - 0 + 1 = 1. Hero on index 0 gives -1 - 0 + 1 = 0,
		// which skips overlay 1.
		upHeight = floorupto - floorupFrom + 1;
		// floorDown is only 0 when the hero is on the last index, because it is otherwise set to i
		// + 1, which is at least 1. In the example, downHeight = 3 - 2 + 1 = 2.
		if(floorDown != 0 && floorDownTo != 0 )
		{
			downHeight = floorDownTo - floorDown + 1;
		}
		
		// Scales are ratios of the target size to the overlay sprite's own size. x is stretched to
		// SCREEN_SCALE_X and y to one floor for the hero overlay, or to upHeight or downHeight
		// floors for the others.
		float scaleX = SCREEN_SCALE_X / m_floorOverlays[0].width;
		float characterFloorScaleY = floorHeight / m_floorOverlays[0].height;
		Vector2 upFloorsPos = new Vector2(m_screenBounds.width*0.5f, 0f);
		Vector2 downFloorsPos = new Vector2(m_screenBounds.width*0.5f, 0f);
		Vector2 characterFloorPos = GetFloorPosition(currentCharacterFloor);
		
		m_floorOverlays[0].SetScale(scaleX, characterFloorScaleY);
		m_floorOverlays[0].SetPos(characterFloorPos);
		m_floorOverlays[0].hidden = false;
		
		if(upHeight > 0)
		{
			float upFloorScaleY = (floorHeight*upHeight / m_floorOverlays[1].height) + FLICKER_TIME_2;
			// Centres each range overlay halfway between the centres of its first and last floors.
			upFloorsPos.y = (GetFloorPosition(floorupFrom) + GetFloorPosition(floorupto)).y * 0.5f;
			m_floorOverlays[1].SetScale(scaleX, upFloorScaleY);
			m_floorOverlays[1].SetPos(upFloorsPos);
			m_floorOverlays[1].hidden = false;
		}
		
		if(downHeight > 0 )
		{
			float downFloorScaleY = (floorHeight*downHeight / m_floorOverlays[2].height) + FLICKER_TIME_2;
			downFloorsPos.y = (GetFloorPosition(floorDown) + GetFloorPosition(floorDownTo)).y * 0.5f;
			m_floorOverlays[2].SetScale(scaleX, downFloorScaleY);
			m_floorOverlays[2].SetPos(downFloorsPos);
			m_floorOverlays[2].hidden = false;
		}
	}
	void HideAllFloorOverlays()
	{
		if(null != m_floorOverlays)
		{
			for(int i = 0; i<m_floorOverlays.Length; i++)
			{
				m_floorOverlays[i].hidden = true;
			}
		}		
	}
	/// <summary>
	/// floor is a zero-based index. y starts at FLOOR_HEIGHT * floorsInLevel - SURVIVAL_MODE_TIME
	/// and drops by FLOOR_HEIGHT per index, so index 2 sits two floor heights below index 0. x is
	/// always the screen centre.
	/// </summary>
	Vector2 GetFloorPosition(int floor)
	{
		float yAdjust = 0f;
		if(DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
		{
			yAdjust = 88f;
		}
		Vector2 ret = Vector2.zero;
		float startPosY = (FLOOR_HEIGHT*m_levelInfo.floorsInLevel) - SURVIVAL_MODE_TIME;
		ret.x = m_screenBounds.width*0.5f;
		ret.y = startPosY - (floor*FLOOR_HEIGHT) - yAdjust;
		
		return ret;
	}
	void HandleFloorHighlight()
	{
		// One step per call. NONE lays out the overlays at full alpha. SHOWING_CHARACTER_FLOOR
		// fades overlay 0 over one second. SHOWING_OTHER_FLOORS fades overlays 1 and 2 over
		// SHOW_OTHER_FLOORS_TIME. ALL_DONE resets to NONE and changes the game state. The caller
		// must keep calling this until the state change happens.
		switch(m_floorHighlightState)
		{
		case FloorHighlightState.NONE:
			SetupFloorOverlays(FLOOR_HEIGHT);
			if(null != m_floorOverlays)
			{
				if(null != m_floorOverlays[0])
					m_floorOverlays[0].SetAlpha(1f);
				if(null != m_floorOverlays[1])
					m_floorOverlays[1].SetAlpha(1f);
				if(null != m_floorOverlays[2])
					m_floorOverlays[2].SetAlpha(1f);
			}
			m_floorHighlightTimeElapsed = 0f;
			m_floorHighlightState = FloorHighlightState.SHOWING_CHARACTER_FLOOR;
			
			//hide next round buttons
			if(m_gameMode == GameMode.SURVIVAL)
			{
				if(null != m_survivalRoundEndOverlay)
				{
					m_survivalRoundEndOverlay.hidden = true;
				}
			}
			break;
		case FloorHighlightState.SHOWING_CHARACTER_FLOOR:
			{
				m_floorHighlightTimeElapsed += Time.fixedDeltaTime;
				float alpha = 1f;
				if(m_floorHighlightTimeElapsed < 1f)
				{
					// Linear fade: 0.25 s elapsed gives alpha 0.75. When a full second is reached,
					// alpha is forced to 0 and the timer is zeroed so the next phase fades from
					// its own start.
					alpha = 1f - (m_floorHighlightTimeElapsed/1f);
				}
				else
				{
					alpha = 0f;
					m_floorHighlightTimeElapsed = 0f;
					m_floorHighlightState = FloorHighlightState.SHOWING_OTHER_FLOORS;
				}
				if(null != m_floorOverlays)
				{
					if(null != m_floorOverlays[0])
						m_floorOverlays[0].SetAlpha(alpha);
				}
			}
			break;
		case FloorHighlightState.SHOWING_OTHER_FLOORS:
			{
				m_floorHighlightTimeElapsed += Time.fixedDeltaTime;
				float alpha = 1f;
				if(m_floorHighlightTimeElapsed < SHOW_OTHER_FLOORS_TIME)
				{
					// Same linear fade as the hero floor, but stretched over
					// SHOW_OTHER_FLOORS_TIME, and applied to the above and below overlays
					// together.
					alpha = 1f - (m_floorHighlightTimeElapsed/SHOW_OTHER_FLOORS_TIME);
				}
				else
				{
					alpha = 0f;
					m_floorHighlightTimeElapsed = 0f;
					m_floorHighlightState = FloorHighlightState.ALL_DONE;
				}
				if(null != m_floorOverlays)
				{
					if(null != m_floorOverlays[1])
						m_floorOverlays[1].SetAlpha(alpha);
					if(null != m_floorOverlays[2])
						m_floorOverlays[2].SetAlpha(alpha);
				}
			}
			break;
		case FloorHighlightState.ALL_DONE:
			//set state
			m_floorHighlightState = FloorHighlightState.NONE;
			m_floorHighlightTimeElapsed = 0f;
			
			// Priority order: a help level or pending survival help goes to HELP, then a quest
			// tutorial level goes to STARTED. Otherwise survival with no round times recorded yet
			// goes to LIVES_STORE, and every other case goes to HANDLE_TAP_TO_CONTINUE.
			if(m_helpInGame.IsHelpLevel(m_levelInfo.currentLevel) ||
				(m_gameMode == GameMode.SURVIVAL && m_showSurvivalHelp == true))
			{
				SetState(GameState.HELP);
			}
			else if(m_gameMode == GameMode.QUEST && null != m_tutorials && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel)) //for tutorial levels
			{
				SetState(GameState.STARTED);
			}
			else
			{
				if(m_survivalRoundsTime.Count == 0)
				{
					if(m_gameMode == GameMode.SURVIVAL)
					{
						SetState(GameState.LIVES_STORE);
					}
					else
					{
						SetState(GameState.HANDLE_TAP_TO_CONTINUE);
					}
				}
				else
				{
					SetState(GameState.HANDLE_TAP_TO_CONTINUE);
				}
			}
			break;
		}
	}
#endregion
	
#region Public getters
	public Rect ScreenBounds
	{
		get
		{
			return m_screenBounds;
		}
	}
	public float FloorHeight
	{
		get
		{
			return FLOOR_HEIGHT;
		}
	}
	public bool IsNewSurvivalHighScore
	{
		get
		{
			return m_beatenHighScoreThisLevel;
		}
	}
	public bool IsQuestModeBestTime
	{
		get
		{
			return m_gotBestTimeThisLevel;
		}	
	}
	public string LevelRating
	{
		get
		{
			return m_levelInfo.levelRating;
		}
	}
	
	public bool MiniGameLevel
	{
		get
		{
			return m_isMiniGameLevel;
		}
	}
	
#endregion
	
#region Game level related functions
	public void UpdateHeroPresentGlowPosition()
	{
		if(null != m_sprFloorHeroPresentGlow && null != m_heroCharacter)
		{
			// m_currentFloor is one-based, hence floor - 1 for GetFloorPosition. l and r start
			// half a floor either side of the floor centre in y.
			int floor = m_heroCharacter.m_currentFloor;
			Vector2 center = GetFloorPosition(floor - 1);
			Vector2 l = center;
			Vector2 r = center;
			
			l.x = r.x = m_screenBounds.width*0.5f;
			l.y += (FLOOR_HEIGHT*0.5f);
			r.y -= (FLOOR_HEIGHT*0.5f);
			
			//adjustments
			if(m_levelInfo.floorsInLevel == m_heroCharacter.m_currentFloor)	//the first glow
			{
				r.y += 3f;
			}
			else
			{
				r.y += 10f;
			}
			if(m_heroCharacter.m_currentFloor == 1)	//first glow, the bottom most glow
			{
				l.y -= 4;
			}
			
			if(null != m_sprFloorHeroPresentGlow[0])
				m_sprFloorHeroPresentGlow[0].SetPos(l);	//ahead
			if(null != m_sprFloorHeroPresentGlow[1])
				m_sprFloorHeroPresentGlow[1].SetPos(r);	//behind
		}
	}
#endregion
	
#region TAP TO CONTINUE Handlers
	void UpdateHandleToTapResources(bool show)
	{
	    m_tapBG.hidden = !show;
		m_tapText.Show(show);
        // The localized word and the level number are joined with no separator, so any spacing
        // must come from the localized string.
        string useLevel = GameTextManager.GetLocalizedString("level");       
		string str = useLevel + m_levelInfo.currentLevel;
		m_dynTextLevelInfo.Show(show);
		if(true == show)
		{
			// The tap background centre is (480, 320) for horizontal levels and (320, 480) for
			// vertical ones. Any other orientation leaves it at the origin.
			Vector2 tapCentre = Vector2.zero; 

			//Set the Display Sizes.
			if(m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL) 
			{
				tapCentre = new Vector2(480f, 320f);
			}
			else if(m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
			{  
				tapCentre = new Vector2(320f, 480f);
			}
			m_tapBG.SetPos(tapCentre.x, tapCentre.y);

			// In quest mode the tap text sits 20 below the centre and the level label 20 above it.
			// In other modes the tap text is centred and no level text is written.
			if(m_gameMode == GameMode.QUEST)
			{
				m_tapText.SetPosition(tapCentre.x, tapCentre.y - 20f);
				m_dynTextLevelInfo.Write(str, tapCentre.x, tapCentre.y + 20f, 84, gtTextAlignment.Center, 1f);
			}
			else
			{
				m_tapText.SetPosition(tapCentre.x, tapCentre.y);
			}
		}
	}
#endregion
	
#region Various Public methods
	public bool IsTutorialLevel()
	{
		// Returns false whenever tutorials or level info is missing, rather than throwing.
		if(null != m_tutorials && null != m_levelInfo && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel))
		{
			return true;
		}
		return false;
	}
#endregion

#region Application Pause handler
	void OnApplicationPause(bool pause)
	{
		// Unity calls this with pause = true when the application is suspended; the false case
		// does nothing here.
		if(pause)
		{
			// A pause dialog is only raised when no dialogs are listed (null or empty), so an open
			// dialog is never covered by a second one.
			if(((null != m_dialogManager) && (null == m_dialogManager.DialogList || m_dialogManager.DialogList.Count == 0)))
			{
				//add a pause dialog on top of everything
				int pauseDialogIndex = m_dialogManager.GetHiddenDialogIndex(Dialog.Type.PAUSE);
				Dialog.Orientation dialogOrientation = Dialog.Orientation.NONE;
				if(m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
				{
					dialogOrientation = Dialog.Orientation.HORIZONTAL;
				}
				else if(m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
				{
					dialogOrientation = Dialog.Orientation.VERTICAL;
				}
				// -1 means no hidden PAUSE dialog exists to reuse, so a new one is added;
				// otherwise the hidden one is redisplayed in the level's orientation.
				if(pauseDialogIndex == -1)
				{
					m_dialogManager.AddDialog(Dialog.Type.PAUSE,dialogOrientation,this,120);
				}
				else
				{
					m_dialogManager.DisplayDialog(pauseDialogIndex,dialogOrientation);
				}			
			}
		}
	}
#endregion
	
#region Floor functions
	FloorSprite AddFloor(int floorBgIndex)
	{	
		// Find-or-create: returns the existing sprite with this background index, otherwise
		// creates one and appends it, so each index appears at most once. Returns null only when
		// the list itself is null. The Add* methods below follow the same pattern with their own
		// keys.
		FloorSprite ret = null;
		if(null != m_floorSpriteList)
		{	
			foreach(FloorSprite fs in m_floorSpriteList)
			{
				if(floorBgIndex == fs.BgIndex)
				{
					ret = fs;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new FloorSprite(floorBgIndex);
				m_floorSpriteList.Add(ret);
			}
		}	
		
		return ret;
	}
	void HideAllFloors()
	{
		// Hides the pooled floor sprites without removing them, so later AddFloor calls reuse
		// them.
		foreach(FloorSprite s in m_floorSpriteList)
		{
			s.Show(false);	
		}	
	}
	void SortFloors()
	{
		// Orders the pool by background index ascending. AddFloor keeps keys unique, so the order
		// of equal keys never matters.
		m_floorSpriteList.Sort
		(
			delegate(FloorSprite fs1 ,FloorSprite fs2)
			{
				return fs1.BgIndex.CompareTo(fs2.BgIndex);
			}
		);
	}
	
	FloorDividerSprite AddFloorDivider(int floor)
	{
		FloorDividerSprite ret = null;
		if(null != m_floorDividerList)
		{
			foreach(FloorDividerSprite fds in m_floorDividerList)
			{
				if(floor == fds.Floor)
				{
					ret = fds;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new FloorDividerSprite(floor);
				m_floorDividerList.Add(ret);
			}
		}
		return ret;
	}
	void HideAllFloorDividers()
	{
		foreach(FloorDividerSprite s in m_floorDividerList)
		{
			s.Show(false);	
		}
	}
	void SortFloorDividers()
	{
		m_floorDividerList.Sort
		(
			delegate(FloorDividerSprite fds1 ,FloorDividerSprite fds2)
			{
				return fds1.Floor.CompareTo(fds2.Floor);
			}
		);
	}
	
	FloorFillersSprite AddFloorFillers(int floor, FloorFillersSprite.FloorFillerType type)
	{
		FloorFillersSprite ret = null;
		
		// The filler type picks which of the two pools is searched, so the same floor can have one
		// filler of each type. A type that matches neither case leaves list null, and null is
		// returned.
		List<FloorFillersSprite> list = null;
		switch(type)
		{
		case FloorFillersSprite.FloorFillerType.FILLER_BLOCK_1:
			list = m_floorFillersList;
			break;
		case FloorFillersSprite.FloorFillerType.FILLER_BLOCK_2:			
			list = m_floorFillers2List;
			break;
		}
		if(null != list)
		{
			foreach(FloorFillersSprite ffs in list)
			{
				if(floor == ffs.Floor)
				{
					ret = ffs;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new FloorFillersSprite(floor,type);
				list.Add(ret);
			}
		}
		return ret;
	}
	void HideAllFloorFillers()
	{
		// Both filler pools are hidden, matching the two lists AddFloorFillers can add to.
		foreach(FloorFillersSprite s in m_floorFillersList)
		{
			s.Show(false);	
		}
		foreach(FloorFillersSprite s in m_floorFillers2List)
		{
			s.Show(false);	
		}
	}
	void SortFloorFillers()
	{
		m_floorFillersList.Sort
		(
			delegate(FloorFillersSprite ffs1 ,FloorFillersSprite ffs2)
			{
				return ffs1.Floor.CompareTo(ffs2.Floor);	
			}
		);
		m_floorFillers2List.Sort
		(
			delegate(FloorFillersSprite ffs1 ,FloorFillersSprite ffs2)
			{
				return ffs1.Floor.CompareTo(ffs2.Floor);	
			}
		);
	}
	
	NightModeOverlaySprite AddNightModeOverlays(int floor)
	{
		NightModeOverlaySprite ret = null;
		if(null != m_nightModeOverlayList)
		{
			foreach(NightModeOverlaySprite nmos in m_nightModeOverlayList)
			{
				if(floor == nmos.Floor)
				{
					ret = nmos;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new NightModeOverlaySprite(floor);
				m_nightModeOverlayList.Add(ret);
			}
		}
		return ret;
	}
	void HideAllNightModeOverlays()
	{
		foreach(NightModeOverlaySprite s in m_nightModeOverlayList)
		{
			s.Show(false);	
		}
	}
	void SortNightModeOverlays()
	{
		m_nightModeOverlayList.Sort
		(
			delegate(NightModeOverlaySprite nmos1 ,NightModeOverlaySprite nmos2)
			{
				return nmos1.Floor.CompareTo(nmos2.Floor);	
			}
		);
	}
#endregion
	
#region Door functions
	DoorPair AddDoor(DoorColor color)
	{
		// Keyed by colour, so there is at most one DoorPair per DoorColor in the pool.
		DoorPair ret = null;
		if(null != m_doorPairsList)
		{
			foreach(DoorPair dp in m_doorPairsList)
			{
				if(color == dp.Color)
				{
					ret = dp;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new DoorPair(color);
				m_doorPairsList.Add(ret);
			}
		}
		
		return ret;
	}
	//find all the doors that have been used so far in the level and restore their states(open/closed)
	void RestoreDoorStates()
	{
		if(null != m_doorPairsList)
		{
			foreach(DoorPair dp in m_doorPairsList)
			{
				// Only pairs enabled in the current level are restored; leftover disabled pairs
				// from earlier levels are skipped.
				if(true == dp.Enabled)	//if there is a door pair already
				{
					dp.RestoreDoorState();
				}
			}
		}
	}
	void ResetDoorsInfo()
	{
		if(null != m_doorPairsList)
		{
			// Unlike RestoreDoorStates, this resets every pair, enabled or not.
			foreach(DoorPair dp in m_doorPairsList)
			{
				dp.ResetDoorInfo();
			}
		}
	}
	void HideAllDoors()
	{
		if(null != m_doorPairsList)
		{
			foreach(DoorPair dp in m_doorPairsList)
			{
				dp.ShowDoors(false);
			}
		}
	}
#endregion

#region Hiding spot functions
	HidingSpotAsset AddHidingSpotAsset(HidingSpotType type)
	{
		// One asset per hiding-spot type. Each asset holds several placed instances, counted by
		// CurrentAddedCount.
		HidingSpotAsset ret = null;
		if(null != m_hidingSpotAssetList)
		{
			foreach(HidingSpotAsset hsa in m_hidingSpotAssetList)
			{
				if(type == hsa.Type)
				{
					ret = hsa;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new HidingSpotAsset(type);
				m_hidingSpotAssetList.Add(ret);
			}
		}
		
		return ret;
	}
	void HideAllHidingSpots()
	{
		foreach(HidingSpotAsset hsa in m_hidingSpotAssetList)
		{
			// Disables every instance added to each asset, by index, rather than the asset itself.
			for(int i = 0; i<hsa.CurrentAddedCount; i++)
			{
				hsa.SetEnabled(i,false);	
			}
		}
	}
#endregion
	
#region Floor pillar functions
	FloorPillarsSprite AddFloorPillars(int floor)
	{
		FloorPillarsSprite ret = null;
		if(null != m_floorPillarsList)
		{
			foreach(FloorPillarsSprite fps in m_floorPillarsList)
			{
				if(floor == fps.Floor)
				{
					ret = fps;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new FloorPillarsSprite(floor);
				m_floorPillarsList.Add(ret);
			}
		}
		return ret;
	}
	void HideAllFloorPillars()
	{
		foreach(FloorPillarsSprite s in m_floorPillarsList)
		{
			s.Show(false);	
		}	
	}
	void SortFloorPillars()
	{
		m_floorPillarsList.Sort
		(
			delegate(FloorPillarsSprite fps1 ,FloorPillarsSprite fps2)
			{
				return fps1.Floor.CompareTo(fps2.Floor);	
			}
		);
	}
#endregion
	
#region Floor Rect
	FloorRect AddFloorRect(int floor)
	{
		FloorRect ret = null;
		if(null != m_floorRectList)
		{
			foreach(FloorRect fr in m_floorRectList)
			{
				if(floor == fr.Floor)
				{
					ret = fr;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				ret = new FloorRect(floor);
				m_floorRectList.Add(ret);
			}
		}
		return ret;
	}
	void DisableAllFloorRect()
	{
		if(null != m_floorRectList)
		{
			foreach(FloorRect fr in m_floorRectList)
			{
				// Rects are switched off rather than removed, so AddFloorRect can hand them out
				// again.
				fr.Enabled = false;	
			}
		}
	}
#endregion
	
#region Monster functions
	MonsterAsset AddMonster(MonsterType type)
	{
		MonsterAsset ret = null;
		if(null != m_monsterAssetList)
		{
			foreach(MonsterAsset ma in m_monsterAssetList)
			{
				if(type == ma.Type)
				{
					ret = ma;
					break;
				}
			}
			//if not, add
			if(null == ret)
			{
				// New monsters are built from the shared character prefab; there is at most one
				// MonsterAsset per MonsterType.
				ret = new MonsterAsset(m_characterPrefab, type);
				m_monsterAssetList.Add(ret);
			}
		}	
		
		return ret;
	}
	void HideAllMonsters()
	{
		if(null != m_monsterAssetList)
		{
			foreach(MonsterAsset ma in m_monsterAssetList)
			{
				// Marks every monster disabled. The update, sound, freeze and door-check loops in
				// this class skip disabled monsters.
				ma.Enabled = false;	
			}
		}
	}
#endregion
	
#region Effect functions
	public EffectAsset GetEffectAsset(EffectType type, bool isLoop, bool playOnceAndStop, int depth)
	{
		EffectAsset ret = null;
		
		if(null != m_effectManager)
		{
			// Returns null when there is no effect manager; otherwise the manager supplies the
			// asset.
			ret = m_effectManager.AddEffect(m_effectPrefab, type, isLoop, playOnceAndStop, depth);
		}
		
		return ret;
	}
	void ResetAllDoorWarnings()
	{
		if(null != m_effectManager)
		{
			List<EffectAsset> list = m_effectManager.EffectAssetList;
			foreach(EffectAsset ea in list)
			{
				// Every WARNING effect is stopped, set to STOPPED and marked Available again,
				// whether or not it was playing.
				if(ea.Type == EffectType.WARNING)
				{
					Effect effect = ea.Effect;
					effect.Stop();
					effect.SetState(EffectAnimationState.STOPPED);
					ea.Available = true;
				}
			}
		}
	}
	void ResetAllFreezeEffects()
	{
		if(null != m_effectManager)
		{
			List<EffectAsset> list = m_effectManager.EffectAssetList;
			foreach(EffectAsset ea in list)
			{
				if(ea.Type == EffectType.FREEZE_POWERUP_COLLECTED)
				{
					Effect effect = ea.Effect;
					effect.Stop();
					effect.SetState(EffectAnimationState.STOPPED);
					ea.Available = true;
				}
			}
		}
		// Besides stopping freeze effects, clears the hero's unfreeze-animation flag so it does
		// not start after the reset.
		if(null != m_heroCharacter)
		{
			m_heroCharacter.m_startUnfreezeAnimation = false;
		}
	}
#endregion
	
#region Timer functions
	void AddTime(float timeToAdd)
	{
		float time = m_levelTimer + timeToAdd;
		// Adds time but caps the timer at SURVIVAL_MODE_TIME. For example, with a cap of 60, a
		// timer of 50 plus 20 gives 60, not 70.
		if(time > SURVIVAL_MODE_TIME)
		{
			m_levelTimer = SURVIVAL_MODE_TIME;
		}
		else
		{
			m_levelTimer = time;
		}
	}
#endregion
	
#region Check end level requirements
	bool HasCollectedMinimumCandies()
	{
		bool collectedMinimumCandies = true;
		
		// Meeting the requirement exactly counts as collected; only a strictly smaller count
		// returns false.
		if(m_collectibleItemManager.CandiesCollected < m_levelInfo.candiesToCollect)
		{
			collectedMinimumCandies = false;
		}
		
		return collectedMinimumCandies;
	}
#endregion
	
#region Pause/resume game
	//HandleLoopingGameAudio(false,true) --- pause
	//HandleLoopingGameAudio(false,false) --- resume
	//HandleLoopingGameAudio(true,false) --- reset
	public void HandleLoopingGameAudio(bool reset, bool pause)
	{
		// Reset stops both looping channels and clears the warning flag. Otherwise channel 1 is
		// paused or resumed only while the survival warning timer sound is playing, and channel 2
		// only while the hero's powerup-taken effect is blinking.
		if(true == reset)
		{
			m_playingWarningTimerSound = false;
			AudioManager.StopLoopingSfx();
			AudioManager.StopLoopingSfx2();
		}
		else
		{
			if(m_gameMode == GameMode.SURVIVAL &&
				true == m_playingWarningTimerSound)
			{
				AudioManager.PauseLoopingSfx(pause);
			}
			if(true == m_heroCharacter.IsPowerupTakenEffectBlinking())
			{
				AudioManager.PauseLoopingSfx2(pause);
			}
		}
	}
#endregion
	
#region Game end related methods
	void UpdateCurrentSessionInfo()
	{
		//session type
		SessionType sessionType = SessionType.NONE;
		if(m_gameMode == GameMode.QUEST)
		{
			sessionType = SessionType.QUEST_GAME;
		}
		else if(m_gameMode == GameMode.SURVIVAL)
		{
			sessionType = SessionType.SURVIVAL_GAME;
		}
		
		// The mini-game flag overrides the mode-based session type.
		if(m_isMiniGameLevel == true)
		{
			sessionType = SessionType.MINIGAME_MEMORY;
		}
		
		m_currentSessionLevelInfo.m_type = sessionType;
		
		//current level number
		m_currentSessionLevelInfo.m_levelNumber = m_levelInfo.currentLevel;
		
		//candies collected
		m_currentSessionLevelInfo.m_candiesCollected = m_collectibleItemManager.CandiesCollected;
		
		//time taken
		if(m_gameMode == GameMode.QUEST)
		{
			m_currentSessionLevelInfo.m_timeTaken = m_levelTimeElapsed;
		}
		else if(m_gameMode == GameMode.SURVIVAL)
		{
			float time = 0;
			// Survival time is the sum of every recorded round time, not the current round alone.
			foreach(float timeTaken in m_survivalRoundsTime)
			{
				time += timeTaken;	
			}
			m_currentSessionLevelInfo.m_timeTaken = time;
		}
		//highscore/bestscore
		m_currentSessionLevelInfo.m_bestScoreMade = m_beatenHighScoreThisLevel;
		//quest best time
		m_currentSessionLevelInfo.m_bestTimeMade = m_gotBestTimeThisLevel;
		
		//star rating
		if(m_gameMode == GameMode.QUEST)
		{
			if(m_tutorials != null && m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel))
			{
				//star rating for tutorials = maximum star rating
				m_currentSessionLevelInfo.m_starRating = 3;
			}
			else
			{
				//calculate the minimum and maximum time interval range for this level
				float levelTime = 0f;
				levelTime = CurrentLevelTime;

				// The rating index is zero-based, hence CurrentLevelSelected - 1. An empty string
				// falls back to DEFAULT_RATING_TIMES. Only the first two ';' fields are read, and
				// int.Parse throws if either is not an integer.
				string timings = GamePlayerInfo.GetQuestModeRating(GamePlayerInfo.CurrentLevelSelected - 1);
				if(timings.CompareTo(string.Empty) == 0)
				{
					timings = GameConstants.DEFAULT_RATING_TIMES;
				}
				string [] times = timings.Split(new char[]{';'});
				int minTime = int.Parse(times[0]);
				int maxTime = int.Parse(times[1]);
				
				int starRating = 0;
				// With timings "30;60": 25 s or exactly 30 s gives 3 stars, 45 s or exactly 60 s
				// gives 2, and 61 s gives 1.
				if(levelTime <= minTime)
				{
					starRating = 3;
				}
				else if(levelTime > minTime && levelTime <= maxTime)
				{
					starRating = 2;
				}
				else
				{
					starRating = 1;
				}
				m_currentSessionLevelInfo.m_starRating = starRating;
			}
		}
		
		//number of survival rounds passed
		m_currentSessionLevelInfo.m_numberOfSurvivalRoundsPassed = m_survivalRoundsCompleted;
	}
#endregion
	
#region Monsters coming thru door at start of Can't Skip this round
	public bool IsAnyMonsterComingThroughThisDoor(int floor, int door)
	{
		foreach(MonsterAsset ma in m_monsterAssetList)
		{
			if(ma.Enabled)
			{
				Character character = ma.Character;
			
				// The state test relies on CharacterState's declaration order. Any state declared
				// between WAITING_FOR_TARGET_DOOR_TO_OPEN and TARGET_DOOR_CLOSING, inclusive,
				// counts, so reordering that enum changes the result.
				if((character.CurrentFloor == floor) &&		//same floor
					(character.TargetDoorIndex == door) &&	//same door
					(character.CharacterState >= CharacterState.WAITING_FOR_TARGET_DOOR_TO_OPEN && character.CharacterState <= CharacterState.TARGET_DOOR_CLOSING)) //in relavent states
				{
					return true;
				}
			}
		}	
		return false;
	}
#endregion
	
#region Freeze Monsters in Level
	void FreezeMonstersInLevel(bool freeze)
	{
		// The flag is stored before the loop, so it is set even when no monster is enabled.
		m_frozenMonstersInLevel = freeze;
		//unity color values are float, helps visual appearance display
		float val_to_float = GameConstants.COLOR_MULTIPLIER;	//dividing by 255 to get uniform color values between (0 - 1.0)
		//color code --- 153, 255, 255, for frozen monsters
		//color code --- (153/255), (255/255), (255/255), for frozen monsters
		foreach(MonsterAsset ma in m_monsterAssetList)
		{
			if(ma.Enabled)
			{
			Character character = ma.Character;
			// Freezing stops the monster's update and animation; unfreezing restores both and
			// resets the tint to white.
			character.StartUpdate = !freeze;
			Color frozenColor = Color.white;
			if(freeze)	//if freeze monsters in this level
			{
				int red = 153;
				int green = 255;
				int blue = 255;
				frozenColor = new Color(red*val_to_float, green*val_to_float, blue*val_to_float, 1.0f);
				//shake effect
				iTween.ShakePosition
				(character.gameObject,iTween.Hash
					("name","Monster_Shake",
					"x",3,
					"y",3,
					"time",FLICKER_TIME_6,
					"oncompletetarget",gameObject,
					"oncomplete","PostMonsterFreezeShake",
					"oncompleteparams",character)
				);
			}
			else
			{
				frozenColor = Color.white;
			}
			
			character.SetColor(frozenColor);
			character.PauseAllAnimation(freeze);
			}
		}
	}
	
	void ResetMonsterColor()
	{
		// Unlike FreezeMonstersInLevel, this touches every pooled monster, enabled or not. It
		// assumes each has a Character.
		foreach(MonsterAsset ma in m_monsterAssetList)
		{
			Character character = ma.Character;
			character.SetColor(Color.white);
			//additionally, stop any running tween on the monster
			iTween.Stop(character.gameObject);
		}
	}
#endregion
	
#region Teleportation handlers
	void EnableTeleportation(bool enabled)
	{
		// Each call resets the hat timer and the teleport count before applying the new state.
		m_teleportationHatEnabled = enabled;
		m_showTeleportationHat = enabled;
		m_inTeleportationHatTimeElapsed = 0f;
		m_currentTeleportsAvailable = 0;
		int teleportationHatLevel = m_storeManager.GetCurrentUpgradeLevel(PowerupType.TELEPORTATION_HAT);
		if(true == enabled)
		{
			// Teleports equal the upgrade level plus one, and the sprite index is that count minus
			// one. For example, upgrade level 0 gives 1 teleport and sprite 0; level 2 gives 3 and
			// sprite 2.
			m_currentTeleportsAvailable = teleportationHatLevel + 1;
			m_sprTeleportationHatToUse = m_sprTeleportationHat[m_currentTeleportsAvailable-1];
		}
		else
		{
			int maxTeleportationHats = m_storeManager.GetMaxUpgradeLevel(PowerupType.TELEPORTATION_HAT);
			// Disabling hides every hat sprite up to the maximum upgrade level and clears the
			// timer text drawn 65 above the hero.
			for(int i = 0; i<maxTeleportationHats; i++)
			{
				m_sprTeleportationHat[i].hidden = true;
			}
			m_dynTextTeleportationHatRemainingTimer.Write(string.Empty,m_heroCharacter.m_position.x,m_heroCharacter.m_position.y + 65f,78,gtTextAlignment.Center,0.5f);
		}
		
		// When disabling, the previously chosen sprite is kept but hidden.
		if(null != m_sprTeleportationHatToUse)
		{
			m_sprTeleportationHatToUse.hidden = !enabled;
		}
		m_heroCharacter.ShowTeleportationHat(enabled,m_sprTeleportationHatToUse);
	}
	void UsedTeleportationHat()
	{
		//reduce count of hats
		m_currentTeleportsAvailable--;
		//change the hat image
		if(m_currentTeleportsAvailable > 0)
		{
			if(null != m_sprTeleportationHat)
			{
				int maxTeleportationHats = m_storeManager.GetMaxUpgradeLevel(PowerupType.TELEPORTATION_HAT);
				for(int i = 0; i<maxTeleportationHats; i++)
				{
					m_sprTeleportationHat[i].hidden = true;
				}
				m_sprTeleportationHat[m_currentTeleportsAvailable-1].hidden = false;
				m_sprTeleportationHatToUse = m_sprTeleportationHat[m_currentTeleportsAvailable-1];
				m_heroCharacter.ShowTeleportationHat(true,m_sprTeleportationHatToUse);
				m_heroCharacter.UpdateHatPosition();
			} 			
		}
		else
		{
			m_currentTeleportsAvailable = 0; //safety
			EnableTeleportation(false);
		}
	}
#endregion
	
#region Help & QUest monster handlers
	public void ShowTeleportationHatForCharacter(bool show)
	{
		m_showTeleportationHat = show;
		// Visibility changes only while the hat is enabled; otherwise the show flag is forced back
		// to false.
		if(true == m_teleportationHatEnabled)
		{
			m_sprTeleportationHatToUse.hidden = !show;
		}
		else
		{
			m_showTeleportationHat = false; //safety condition
		}
	}
#endregion
}
