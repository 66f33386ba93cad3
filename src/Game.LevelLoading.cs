/*
 * Builds the playfield for the selected level, or hands off to the match game when one is pending.
 * Outside survival it first resets and opens a tracking session. It then fills m_levelInfo, from a
 * level XML in quest mode or from LoadSurvivalLevelInfo in survival, and loads a tutorial when the
 * level has one. When loading succeeded and the level has floors, the pooled sprite groups are
 * sorted and hidden, and the floors are laid out from the top down, each getting its art, divider,
 * fillers, overlay, collision rect, monsters, hero, doors, hiding spots and pillars at a shared
 * floorY. The HUD, night mode, collectibles, game state and music follow, and a final orientation
 * check may switch to the rotate-device alert.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// Game manager of ToothTopia.. all game logic
public partial class Game : MonoBehaviour
{
	#region Level set & change methods
	
	/// <summary>
	/// Takes no arguments: it reads the selected level and m_gameMode, and writes its results into
	/// m_levelInfo and many scene fields. When m_levelParser or m_levelInfo is null, only the
	/// session setup runs, and neither the layout nor the rotation check happens.
	/// </summary>
	void LoadLevel()
	{
		// If we've a match game to play
		if (CheckMatchGame())
		{
			// Returning here skips the session reset and all level loading below, so a match game
			// never touches m_levelInfo in this method.
			LoadMatchGame();
			return;
		}
		
		// Not match game
		if (m_gameMode != GameMode.SURVIVAL)
		{
			// reset values
			m_currentSessionLevelInfo.ResetValues();
			
			// add a new session
			GameTrackingManager.AddSession();
			
			// start the session
			GameTrackingManager.CurrentSession.StartSession();
		}

		// Set constants
		float[] MONSTER_POSITIONS_HORIZONTAL = { 240.0f, 720.0f };
		// These are the two x slots a monster can stand in on a floor, at a quarter and three
		// quarters of the layout width: 240 and 720 of 960 for horizontal levels, 160 and 480 of
		// 640 for vertical ones. The slot index chosen later must be 0 or 1.
		float[] MONSTER_POSITIONS_VERTICAL   = { 160.0f, 480.0f };
	
		// Both the parser and the info object are required. The XML path appends the selected
		// level to a fixed prefix, so level 7 gives "Levels/Puzzle_7".
		if (null != m_levelParser && null != m_levelInfo)
		{
			// Temporary string to hold path of level xml file
			string xmlLevelPath = "Levels/Puzzle_" + GamePlayerInfo.CurrentLevelSelected;
			
			// Update level info structure before loading every level
			m_levelInfo.candiesToCollect	= 0;
			// Resetting these before the load means that a mode with no loader, or a load that
			// leaves them alone, yields zero floors, and the layout block further down is then
			// skipped because floorsInLevel stays 0.
			m_levelInfo.currentLevel		= 0;
			m_levelInfo.floorsInLevel		= 0;
			m_levelInfo.nightMode			= false;
		
			// Load Level Info
			bool isLevelLoaded = false;
			// Only QUEST and SURVIVAL have a loader; any other mode leaves isLevelLoaded false, so
			// no layout is done, but the rotation check at the end still runs.
			if (GameMode.QUEST == m_gameMode)
			{
				// The parser fills m_levelInfo in place through the ref argument; its return value
				// alone decides whether the level counts as loaded.
				isLevelLoaded = m_levelParser.LoadLevelXML(xmlLevelPath, ref m_levelInfo);
			}
			else if (GameMode.SURVIVAL == m_gameMode)
			{
				isLevelLoaded = LoadSurvivalLevelInfo();
			}
			
			// The tutorial lookup uses currentLevel as set by the loader, which is 0 if loading
			// did not set it.
			bool isTutorialLevel = false;
			if (null != m_tutorials)
			{
				isTutorialLevel = m_tutorials.IsTutorialLevel(m_levelInfo.currentLevel);
			}

			// Managing tutorials
			if (GamePlayerInfo.DisabledTutorials)
			{
				// The player setting overrides the level lookup, so no tutorial is loaded and
				// tutorialInfo and tutorialMonsterInfoList stay null.
				isTutorialLevel = false;
			}

			TutorialInfo tutorialInfo = null;
			List<TutorialMonsterInfo> tutorialMonsterInfoList = null;

			// Tutorial data is loaded only for a loaded tutorial level. Inside the isLevelLoaded
			// block below, a true isTutorialLevel therefore means tutorialInfo was fetched here,
			// which the candy count near the end relies on.
			if (isLevelLoaded && isTutorialLevel)
			{
				m_tutorials.CurrentTutorialLevel = m_levelInfo.currentLevel;
				m_tutorials.LoadTutorial();

				tutorialInfo = m_tutorials.TutorialInfo;
				// Entries are removed from this list as monsters claim them during floor layout,
				// so each tutorial monster entry is used at most once.
				tutorialMonsterInfoList = tutorialInfo.MonsterInfoList;
			}

			if(isLevelLoaded)
			{
				// Level loaded successfully, update UI accordingly!
				bool isLandscapeOrientation = false;
				// The flag passed on is true only for HORIZONTAL levels.
				if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation) 
				{
					// Only HORIZONTAL counts as landscape; any other orientation is passed to the
					// reference-device update as portrait.
					isLandscapeOrientation = true;
				}
				
				// Update device reference
				DeviceManager.Instance.UpdateRefDeviceByGameResolution(isLandscapeOrientation);

				// Vertical offset
				float verticalOffset = 0.0f;

				// The 88-unit offset applies only to vertical levels on the IPHONE_5 reference
				// device. It is subtracted from the starting floor y and added to the y of the
				// HUD, the pause button, the background filler and the lightning icon, so it
				// pushes the floors and the HUD apart.
				if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
				    (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL))
				{
					verticalOffset = 88.0f;
				}

				// Update current rating
				if (GameMode.QUEST == m_gameMode)
				{
					// Ratings are recorded only for quest levels, using the values the XML load
					// has just filled.
					GamePlayerInfo.UpdateQuestModeRatings(m_levelInfo.currentLevel, m_levelInfo.levelRating);
				}

				// Offset to create screw effect
				float dx = 0.0f;

				// Monster positions
				float[] monsterPositions = new float[1];
				
				// Width of the floor collision rects
				float floorRectWidth = 0.0f;
				
				// String to store door status info
				m_doorsInFloorInfo = string.Empty;
				
				// Sort floors & divider
				SortFloors();
				
				// make floors & floor divider invisible
				HideAllFloors();
				
				// Each pooled group is sorted and then hidden before any Add call below runs, so
				// the per-floor loop starts from hidden groups and explicitly shows what it adds.
				SortFloorDividers();
				HideAllFloorDividers();

				SortFloorFillers();
				HideAllFloorFillers();

				SortNightModeOverlays();
				HideAllNightModeOverlays();

				// Reset doors ... to default color & hidden state!
				ResetDoorsInfo();

				// Hide all doors to start with
				HideAllDoors();

				// And hiding spots
				HideAllHidingSpots();

				// Pillars behind floors
				SortFloorPillars();
				HideAllFloorPillars();
				
				// Disable all floor Rects
				DisableAllFloorRect();

				// Hide all monsters to start with
				HideAllMonsters();

				// Hiding spots in one level
				List<HidingSpotType> hidingSpotTypes = new List<HidingSpotType>();

				// Let's animate in only if we've
				// some floor to add.
				if (m_levelInfo.floorsInLevel > 0)
				{
					// Everything from here to the music is skipped for a level with no floors,
					// including the change to SHOWING_CHARACTER_FLOOR_HIGHLIGHT.
					UpdateScreenOrientation();

					// Orientation and bounds are refreshed first because m_screenBounds feeds
					// nearly every position computed below.
					UpdateScreenBounds();
					
					// Update hud position
					m_hudLifePositionHorizontal = new Vector2(450.0f, m_screenBounds.height - 21.0f);
					// Both life positions use screen height minus 21: x 450 in landscape and x 300
					// in portrait, with the portrait one also shifted by verticalOffset.
					m_hudLifePositionVertical = new Vector2(300.0f, m_screenBounds.height - 21.0f + verticalOffset);

					// Calculate boundaries for character movement and filler
					m_characterAndFillerBounds.xMin = m_screenBounds.xMin;
					// The bounds start as a copy of the screen bounds. The 32-unit insets below
					// narrow them on both sides in every case except iPad-class reference devices
					// in vertical levels; for example, bounds from 0 to 960 become 32 to 928.
					m_characterAndFillerBounds.xMax = m_screenBounds.xMax;
					m_characterAndFillerBounds.yMin = m_screenBounds.yMin;
					m_characterAndFillerBounds.yMax = m_screenBounds.yMax;

					if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
					    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
					{
						if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
						{
							m_characterAndFillerBounds.xMin += 32.0f;
							m_characterAndFillerBounds.xMax -= 32.0f;
						}
					}
					else
					{
						m_characterAndFillerBounds.xMin += 32.0f;
						m_characterAndFillerBounds.xMax -= 32.0f;
					}
					
					string floorSpriteName = string.Empty;
					if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
					{
						// dx is the horizontal centre of the layout, 480 of 960 or 320 of 640.
						// Floors, dividers and the hero are placed at it.
						dx = 480.0f;
						monsterPositions = MONSTER_POSITIONS_HORIZONTAL;
						if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
						    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
						{
							// In landscape, iPad-class reference devices get a narrower floor
							// collision rect, 912 instead of 960.
							floorRectWidth = 912.0f;
						}
						else
						{
							floorRectWidth = 960.0f;
						}
					}
					else 
					{
						// Portrait levels use 640 both as the layout width and as the collision
						// rect width.
						dx = 320.0f;
						monsterPositions = MONSTER_POSITIONS_VERTICAL;
						floorRectWidth = 640.0f;
					}

					// Update night mode information
					if (GameMode.QUEST == m_gameMode)
					{
						// In quest mode the level's own night flag is published to GamePlayerInfo.
						// In survival the flag in m_levelInfo is overwritten from the selected sub
						// mode instead, so any value the loader set is ignored there.
						GamePlayerInfo.NightMode = m_levelInfo.nightMode;
					}
					else if (GameMode.SURVIVAL == m_gameMode)
					{
						// Get the current sub game mode
						m_levelInfo.nightMode = (GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected) ? true : false;
					}

					// Each floor appends its background index to a copy of this prefix, so
					// background 3 gives "floor_3".
					floorSpriteName += "floor_";
					
					m_hidingSpotCountInFloors = null;
					// There is one hiding-spot counter per floor, indexed by the zero-based
					// floorIndex; each starts at 0 and rises once for every hiding spot placed on
					// that floor.
					m_hidingSpotCountInFloors = new int[m_levelInfo.floorsInLevel];
					
					// Make the current hiding spot invalid
					m_currentHidingSpot = null;
					
					// Reset hiding spot timer
					m_timeInHidingSpot = 0.0f;
					for (int floorIndex = 0; floorIndex < m_levelInfo.floorsInLevel; floorIndex++)
					{
						m_hidingSpotCountInFloors[floorIndex] = 0;
					}
					
					// Get floor height
					float hFloor = FLOOR_HEIGHT;
					
					// Y-Position of QFloor for floorIndex = zero
					float floorY = hFloor * m_levelInfo.floorsInLevel - hFloor * 0.5f - verticalOffset;

					// Background filler x position
					float fillerBgX = 480.0f;

					// Set filler horizontal -> invisible
					m_fillerRoofHorizontal.hidden = true;
					// All four filler sprites are hidden, and only the pair for the current
					// orientation is shown again below.
					m_fillerRoofVertical.hidden = true;

					m_fillerBgHorizontal.hidden = true;
					m_fillerBgVertical.hidden = true;

					gtSprite gtSpriteRoofToUse = null;
					gtSprite gtSpriteBgToUse = null;

					if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
					{
						// This value is the x of the background filler: the horizontal centre for
						// each orientation.
						fillerBgX = 480.0f;
						gtSpriteRoofToUse = m_fillerRoofHorizontal;
						gtSpriteBgToUse = m_fillerBgHorizontal;
					}
					else 
					{
						fillerBgX = 320.0f;
						gtSpriteRoofToUse = m_fillerRoofVertical;
						gtSpriteBgToUse = m_fillerBgVertical;
					}


					// Make a filler for top
					if (null != gtSpriteRoofToUse)
					{
						// Top
						gtSpriteRoofToUse.hidden = false;

						// The roof starts at half the screen width and is nudged per device, with
						// the first matching branch winning in each orientation. In vertical
						// levels, an IPHONE_5 reference with an actual device of WXGA or WSVGA
						// moves it 22 left, WVGA moves it 40 right, and every other non-iPad case
						// moves it 30 right.
						float roofX = m_screenBounds.width * 0.5f;
						// Fine tune sizes
						if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
						{
							if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
							    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
							{
								roofX += 24.0f;
							}
							else if((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							        (Device.WXGA == DeviceManager.Instance.ActualDevice))
							{
								roofX -= 22.0f;
							}
							else if((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							        (Device.WSVGA == DeviceManager.Instance.ActualDevice))
							{
								roofX -= 22.0f;
							}
							else if((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							        (Device.WVGA == DeviceManager.Instance.ActualDevice))
							{
								roofX += 40.0f;
							}
							else
							{
								roofX += 30.0f;
							}
						}

						else if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
						{
							if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) ||
							    (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA))
							{
								// In landscape, the IPHONE_5 and IOS_UNKNOWN_OR_NEW references get
								// no nudge, and every other non-iPad reference moves 88 right.
								roofX += 186.0f;
							}
							else if ((DeviceManager.Instance.CurrentReferenceDevice != Device.IPHONE_5) && 
							         (DeviceManager.Instance.CurrentReferenceDevice != Device.IOS_UNKNOWN_OR_NEW))
							{
								roofX += 88.0f;
							}
						}

						// floorY still holds the top floor's y here because the floor loop has not
						// run yet, so the roof sits 108 units past the top floor's centre.
						gtSpriteRoofToUse.SetPos(roofX, floorY + 108.0f);
					}
					
					if (null != gtSpriteBgToUse)
					{
						// Filler bg
						gtSpriteBgToUse.hidden = false;
						// The y is the screen height minus half the sprite height (plus
						// verticalOffset), so a sprite centred on its position has its upper edge
						// at the screen height.
						gtSpriteBgToUse.SetPos(fillerBgX, m_screenBounds.height - gtSpriteBgToUse.height * 0.5f + verticalOffset);
					}
					
					// Make floors & floor divider visible
					if (null != m_levelInfo.floorInfoList)
					{

						// floorY begins at hFloor * floorsInLevel - hFloor / 2 - verticalOffset
						// and drops by hFloor after each floor, so floor 0 gets the highest y.
						// With three floors and no offset, the centres are 2.5, 1.5 and 0.5 floor
						// heights. floorInfoList is indexed directly, so it must hold at least
						// floorsInLevel entries.
						for (int floorIndex = 0; floorIndex < m_levelInfo.floorsInLevel; floorIndex++)
						{
							FloorInfo floorInfo = m_levelInfo.floorInfoList[floorIndex];
							
							String floorSprite = floorSpriteName;
							floorSprite += floorInfo.floorBgIndex;
							
							// Offset to create screw effect, only for vertical levels
							float screwDX = 0.0f;
							if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								// Only vertical levels get a per-background x offset, and it
								// shifts the floor art alone, not the divider or the collision
								// rect.
								screwDX = GetVerticalFloorOffset(floorInfo.floorBgIndex);
							}
							
							// Add the floor
							FloorSprite addedFloor = AddFloor(floorInfo.floorBgIndex);
							if (null != addedFloor)
							{
								addedFloor.Show(true);
								addedFloor.SetPosition(dx + screwDX, floorY);
							}
							
							// Add the floor divider
							FloorDividerSprite floorDiv = AddFloorDivider(floorIndex);
							if (null != floorDiv)
							{
								floorDiv.Show(true);
								// The divider is stretched horizontally to SCREEN_SCALE_X and
								// placed one unit beyond the floor's upper half-height edge, where
								// it meets the floor above.
								floorDiv.SetScale(SCREEN_SCALE_X / floorDiv.SpriteWidth, 1.0f);
								floorDiv.SetPosition(dx, floorY + (hFloor * 0.5f) + 1.0f);
							}
							
							// Filler ...
							float fillerX1 = m_characterAndFillerBounds.xMin;
							float fillerX2 = m_characterAndFillerBounds.xMax;
							
							// Add the Filler
							FloorFillersSprite fillerSprite1 = AddFloorFillers(floorIndex, FloorFillersSprite.FloorFillerType.FILLER_BLOCK_1);
							if (null != fillerSprite1)
							{
								fillerSprite1.Show(true);
								// Slot 0 of each filler block goes at the left edge of the
								// character bounds and slot 1 at the right edge. The second block
								// sits 85 units further out on each side.
								fillerSprite1.SetPosition(0, fillerX1, floorY);
								fillerSprite1.SetPosition(1, fillerX2, floorY);
							}
							
							// Add the second filler
							FloorFillersSprite fillerSprite2 = AddFloorFillers(floorIndex, FloorFillersSprite.FloorFillerType.FILLER_BLOCK_2);
							if (null != fillerSprite2)
							{
								fillerSprite2.Show(true);
								fillerSprite2.SetPosition(0, fillerX1 - 85.0f, floorY);
								fillerSprite2.SetPosition(1, fillerX2 + 85.0f, floorY);
							}

							// Add black padding on sides
							float blackBarYScale;
							float blackBarXScale = 5.0f;
							
							// The side bars are repositioned on every floor. The y scale is the
							// screen height divided by the bar height, plus 10, and the x scale is
							// 5.
							blackBarYScale = m_screenBounds.height / m_blackBarLeft.height + 10.0f;
							m_blackBarLeft.SetScale(1.0f);
							m_blackBarLeft.name = "m_blackBarLeft";
							m_blackBarLeft.SetScale(blackBarXScale, blackBarYScale);
							// Each bar's centre lies outside the outer filler block by half of
							// block 2's slot 1 width plus half the bar's scaled width, so the two
							// bars frame the play area on the left and right.
							m_blackBarLeft.SetPos(new Vector2(fillerX1 - 85.0f - (fillerSprite2.GetWidth(1) * 0.5f) - m_blackBarLeft.width  * blackBarXScale * 0.5f, m_screenBounds.height * 0.5f));
							m_blackBarRight.SetScale(1.0f);
							m_blackBarRight.name = "m_blackBarRight";
							m_blackBarRight.SetScale(blackBarXScale, blackBarYScale);
							m_blackBarRight.SetPos(new Vector2(fillerX2 + 85.0f + (fillerSprite2.GetWidth(1) * 0.5f) + m_blackBarLeft.width  * blackBarXScale * 0.5f, m_screenBounds.height * 0.5f));

							// Add night mode overlay
							NightModeOverlaySprite nightModeOverlay = AddNightModeOverlays(floorIndex);
							if (null != nightModeOverlay)
							{
								// The overlay spans the screen width and one floor height, centred
								// at half the screen width on this floor's y. It is only sized and
								// placed here; nothing in this method shows it.
								nightModeOverlay.SetScale(SCREEN_SCALE_X / nightModeOverlay.SpriteWidth, hFloor / nightModeOverlay.SpriteHeight + FLICKER_TIME_2);
								nightModeOverlay.SetPosition(m_screenBounds.width * 0.5f, floorY);
							}

							// Create a Collision Rect for floor
							FloorRect floorRect = AddFloorRect(floorIndex + 1);
							if (null != floorRect)
							{
								// The rect starts at x 0 and at the bottom edge of the floor,
								// spanning floorRectWidth wide and one floor high.
								floorRect.Set(0.0f, floorY - hFloor * 0.5f, floorRectWidth, hFloor);
								// Enable
								floorRect.Enabled = true;
							}
							
							// Add monsters
							MonsterInfo monsterInfo = floorInfo.monsterInfo;
							if (monsterInfo.monsterPresent)
							{
								// When two monsters share a floor, each uses its list position as
								// its slot, so the second one gets slot 1, the larger x.
								for (int monsterIndex = 0; monsterIndex < monsterInfo.monsterCount; monsterIndex++)
								{
									MonsterType newMonsterType = monsterInfo.monsterList[monsterIndex];
									MonsterAsset monsterAsset = AddMonster(newMonsterType);
									Character monster = monsterAsset.Character;
									if (null != monster)
									{
										// Get a monster index
										int index = monsterIndex;
										
										// Random is fun
										if (1 == monsterInfo.monsterCount)
										{
											// Random between 0 & 200
											int rnd = UnityEngine.Random.Range(0, 200);
											// For integers, Range(0, 200) returns 0 to 199. Values
											// 101 to 199 (99 of 200) pick slot 1, and 0 to 100
											// (101 of 200) keep slot 0.
											if (rnd > 100)
											{
												index = 1;
											}
										}

										// Position and movement direction from tutorial info, if any
										MovementDirection movementDirection = MovementDirection.NONE;
										if (null != tutorialMonsterInfoList)
										{
											// The first tutorial entry with the same monster type
											// overrides the slot and supplies a start direction.
											// Removing that entry lets a second monster of the
											// same type claim the next matching one.
											for (int tutorialMonstersIndex = 0; tutorialMonstersIndex < tutorialMonsterInfoList.Count; tutorialMonstersIndex++)
											{
												TutorialMonsterInfo tid = tutorialMonsterInfoList[tutorialMonstersIndex];
												if (tid.Type == monsterInfo.monsterList[monsterIndex])
												{
													index = tid.PositionIndex;
													movementDirection = tid.Direction;
													tutorialMonsterInfoList.RemoveAt(tutorialMonstersIndex);
													break;
												}
											}
										}

										// index must be 0 or 1 here, because monsterPositions has
										// two entries.
										Vector2 monsterPos = new Vector2(monsterPositions[index], floorY);
										// Setup character info
										monster.Setup(this, m_levelInfo, 
													  CharacterType.MONSTER, HeroType.NONE, 
													  monsterInfo.monsterList[monsterIndex],
													  m_characterAndFillerBounds, (floorIndex + 1));

										// This receives the slot index, not the floor number,
										// which was already passed to Setup.
										monster.SetMonsterFloorIndex(index);
										monster.SetPosition(monsterPos);

										// Has to be set only after monster type is decided
										if (MovementDirection.NONE != movementDirection)
										{
											// The tutorial direction is applied after Setup and
											// SetPosition; it is stored as the original direction
											// and also made current.
											monster.SetOriginalMovementDirection(movementDirection);
											monster.SetDirection(movementDirection);
											monster.UpdateDirection();
										}

										monster.name = "Monster -> " + monster.m_monsterType;
										// Enable
										monsterAsset.Enabled = true;
										monsterAsset.UpdateParent();
									}
								}
							}
							
							CharacterInfo characterInfo = floorInfo.characterInfo;
							// Check to see if hero is present in current floor
							if (characterInfo.characterPresent)
							{
								// Create hero if required
								if (null == m_heroAsset)
								{
									// The hero asset is created once and then kept in m_heroAsset,
									// so later levels reuse the same object. The character
									// argument only matters on that first creation.
									m_heroAsset = new HeroAsset(m_characterPrefab, characterInfo.character);
								}
								
								if (null != m_heroAsset)
								{
									m_heroCharacter = m_heroAsset.Character;
								}
								
								// If more than one floor marks a hero, each one reruns Setup on
								// the same character, so the last such floor decides where the
								// hero starts. The hero stands at the layout centre, 15 units
								// below the floor centre.
								if (null != m_heroCharacter)
								{
									// Hero position
									Vector2 heroPosition = new Vector2(dx, floorY - 15.0f);
									
									m_heroCharacter.Setup(this, m_levelInfo, CharacterType.HERO, characterInfo.character, 
														  MonsterType.NONE, m_characterAndFillerBounds, (floorIndex + 1));
									m_heroCharacter.SetPosition(heroPosition);
									m_heroCharacter.name = "Hero - " + m_heroCharacter.m_heroType;
									// Enable
									m_heroAsset.Enabled = true;
									m_heroAsset.UpdateParent();
								}
							}
							
							if (floorInfo.doorsInFloor > 0)
							{
								// Appends the door count and a space for every floor that has
								// doors; floors with 2 and 3 doors give "2 3 ". Floors without
								// doors add nothing, so positions in this string do not map to
								// floor numbers.
								m_doorsInFloorInfo += floorInfo.doorColorList.Count + " ";
								for (int doorIndex = 0; doorIndex < floorInfo.doorColorList.Count; doorIndex++)
								{
									DoorColor color = floorInfo.doorColorList[doorIndex];
									DoorPair doors = AddDoor(color);
									if (null != doors)
									{
										// The pair's DoorsUpdated count is read before
										// UpdateDoorInfo and is passed into it as the index.
										int index = doors.DoorsUpdated;
										// Door y is 10 units above the floor centre; x comes from
										// the door's place in the floor and from the orientation.
										Vector2 doorPos = GetDoorPosition(doorIndex, floorInfo.doorPositionsInFloor, floorY + 10.0f, m_levelInfo.levelOrientation);
										doors.ShowDoors(true);
										doors.UpdateDoorInfo(ref m_doorPrefab, index, floorIndex + 1, doorIndex, doorPos);
									}
								}
							}

							// Clear hiding spot types of the previous floor
							hidingSpotTypes.Clear();
							// The list is cleared for each floor and refilled through the ref
							// argument, so it holds only this floor's hiding spot types.
							if (DoesFloorHaveHidingSpot(floorIndex, floorInfo.floorBgIndex, ref hidingSpotTypes))
							{
								int numHidingSpots = hidingSpotTypes.Count;
								for (int hidingSpotIndex = 0; hidingSpotIndex < numHidingSpots; hidingSpotIndex++)
								{
									HidingSpotType hidingSpotType = hidingSpotTypes[hidingSpotIndex];
									// Find a usable hiding spot which when recycled can be usable
									HidingSpotAsset hidingSpotAsset = AddHidingSpotAsset(hidingSpotType);
									if (null != hidingSpotAsset)
									{
										// Current added hiding spot count
										int numHidingSpotOfSameTypeAdded = hidingSpotAsset.CurrentAddedCount;
										
										// Invalid index
										HidingSpotInfo hidingSpotInfo = null;
										// A new instance is added from m_hidingSpotPrefab when the
										// asset has none of this type yet, or when
										// GetFreeHidingSpotIndex returns -1. Otherwise the free
										// existing instance is reused.
										bool addNewHidingSpot = false;

										// Let's add a new one
										if (0 == numHidingSpotOfSameTypeAdded)
										{
											addNewHidingSpot = true;
										}
										else
										{
											// See if there's a free one
											int index = hidingSpotAsset.GetFreeHidingSpotIndex();
											if (-1 == index)
											{
												addNewHidingSpot = true;
											}
											else
											{
												// A valid one available
												// Get usable hiding spot instance
												hidingSpotInfo = hidingSpotAsset.GetHidingSpotInfo(index);
											}
										}
										
										if (addNewHidingSpot)
										{
											// Add a new hiding spot object
											hidingSpotInfo = hidingSpotAsset.AddHidingSpotInfo(m_hidingSpotPrefab);
										}
										
										if (null != hidingSpotInfo)
										{
											// hidingSpotIndex is the spot's position within this
											// floor's list, not a global index.
											hidingSpotInfo.UpdateHidingSpotInfo(hidingSpotIndex, floorIndex + 1, 
											                                    floorInfo.floorBgIndex, m_levelInfo.floorsInLevel, m_levelInfo.levelOrientation);
											// Enable
											hidingSpotInfo.Enabled = true;
											// The counter rises only when an instance was
											// obtained, so a failed add leaves the floor's count
											// below the number of types.
											m_hidingSpotCountInFloors[floorIndex]++;
										}
									}
								}
							}
							

							// Managing pillars
							float[] PILLAR_POSITIONS_HORIZONTAL = { 80.0f, 880.0f };
							// Two pillars per floor, 80 units in from each edge of the 960 or 640
							// layout width (960 - 80 = 880, 640 - 80 = 560).
							float[] PILLAR_POSITIONS_VERTICAL   = { 80.0f, 560.0f };
							
							// Pillar positions
							float[] pillarPositions = null;
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								pillarPositions = PILLAR_POSITIONS_HORIZONTAL;
							}
							else
							{
								pillarPositions = PILLAR_POSITIONS_VERTICAL;
							}
							
							FloorPillarsSprite floorPillars = AddFloorPillars(floorIndex + 1);
							if (null != floorPillars)
							{
								// Exactly two pillar slots are placed, both at this floor's y.
								for (int pillarIndex = 0; pillarIndex < 2; pillarIndex++)
								{
									floorPillars.SetPosition(pillarIndex, pillarPositions[pillarIndex], floorY);
								}
								
								floorPillars.Show(true);
							}

							// Move to next position
							floorY -= hFloor;
						}
					}
					
					Vector2 hudTaskbarPos = Vector2.zero;
					Vector2 hudCandyPos   = Vector2.zero;
					Vector2 hudClockPos   = Vector2.zero;
					Vector2 hudTrophyPos  = Vector2.zero;
					Vector2 hudLifePos    = Vector2.zero;
					
					if (null != m_butPause)
					{
						// The default is 24 units inside the right bound. The device and
						// orientation cases below replace it, with the first matching branch
						// winning, and some of them use fixed x values such as 956 instead of a
						// bound-relative one. An IPHONE_5 reference whose actual device is not
						// WXGA, WSVGA or WVGA falls through to the last branch.
						float xPosPause = m_screenBounds.xMax - 24.0f;
						if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
						    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
						{
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax - 32.0f;
							}
							else if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax + 14.0f;
							}
						}
						else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
						         (Device.WXGA == DeviceManager.Instance.ActualDevice))
						{
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								xPosPause = 956.0f;
							}
							else if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax - 24.0f;
							}
						}
						else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
						         (Device.WSVGA == DeviceManager.Instance.ActualDevice))
						{
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								xPosPause = 936.0f;
							}
							else if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax - 24.0f;
							}
						}
						else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
						         (Device.WVGA == DeviceManager.Instance.ActualDevice))
						{
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								xPosPause = 966.0f;
							}
							else if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax - 24.0f;
							}
						}
						else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) ||
						         (Device.IOS_UNKNOWN_OR_NEW == DeviceManager.Instance.CurrentReferenceDevice))
						{
							if (LevelOrientation.HORIZONTAL == m_levelInfo.levelOrientation)
							{
								xPosPause = 1016.0f;
							}
							else if (LevelOrientation.VERTICAL == m_levelInfo.levelOrientation)
							{
								xPosPause = m_screenBounds.xMax - 48.0f;
							}
						}
						
						// The button is placed 20 units inside the upper bound, plus
						// verticalOffset.
						m_butPause.SetPosition(xPosPause, m_screenBounds.yMax - 20.0f + verticalOffset);
					}
					
					// Each orientation sets the HUD x values and then gives all five elements one
					// shared y, screen height minus 21, with verticalOffset added in vertical
					// levels. The device branches only nudge the trophy.
					switch (m_levelInfo.levelOrientation)
					{
						case LevelOrientation.HORIZONTAL:
						{
							hudTaskbarPos.x = m_screenBounds.width * 0.5f;
							hudCandyPos.x   = 300.0f;
							hudClockPos.x   = 610.0f;
							hudTrophyPos.x  = 50.0f;
							hudLifePos = m_hudLifePositionHorizontal;
							
							if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
							    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
							{
								hudTrophyPos.x += 50.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) && 
							         (Device.WXGA == DeviceManager.Instance.ActualDevice))
							{
								hudTrophyPos.x += 5.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							         (Device.WSVGA == DeviceManager.Instance.ActualDevice))
							{
								hudTrophyPos.x -= 15.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							         (Device.WVGA == DeviceManager.Instance.ActualDevice))
							{
								hudTrophyPos.x -= 65.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) || 
							         (Device.IOS_UNKNOWN_OR_NEW == DeviceManager.Instance.CurrentReferenceDevice))
							{
								hudTrophyPos.x -= 102.0f;
							}
							
							// Vector2 is a struct, so hudLifePos is a copy, and writing its y
							// leaves m_hudLifePositionHorizontal unchanged.
							hudTrophyPos.y = hudClockPos.y = hudCandyPos.y = hudTaskbarPos.y = hudLifePos.y = m_screenBounds.height - 21.0f;
							
						}
							break;
							
						case LevelOrientation.VERTICAL:
						{
							hudTaskbarPos.x = m_screenBounds.width * 0.5f;
							hudCandyPos.x   = 200.0f;
							hudClockPos.x   = 410.0f;
							// In portrait the trophy x comes from the trophy icon's own width
							// minus 10 rather than from a fixed value.
							hudTrophyPos.x  = m_bestTrophyIcon.width - 10.0f;
							hudLifePos = m_hudLifePositionVertical;
							
							if ((Device.IPAD == DeviceManager.Instance.CurrentReferenceDevice) ||
							    (Device.IPAD_RETINA == DeviceManager.Instance.CurrentReferenceDevice))
							{
								hudTrophyPos.x -= 30.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) && 
							         (Device.WXGA == DeviceManager.Instance.ActualDevice))
							{
								hudTrophyPos.x += 5.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) &&
							         (Device.WSVGA == DeviceManager.Instance.ActualDevice))
							{
								hudTrophyPos.x -= 15.0f;
							}
							else if ((Device.IPHONE_5 == DeviceManager.Instance.CurrentReferenceDevice) || 
							         (Device.IOS_UNKNOWN_OR_NEW == DeviceManager.Instance.CurrentReferenceDevice))
							{
								hudTrophyPos.x += 10.0f;
							}
							
							hudTrophyPos.y = hudClockPos.y = hudCandyPos.y = hudTaskbarPos.y = hudLifePos.y = m_screenBounds.height - 21.0f + verticalOffset;
							
						}
							break;
					}

					// fine tune survival
					if (GameMode.SURVIVAL == m_gameMode)
					{
						// Survival moves the candy icon 10 left, the clock 40 right and the life
						// icon 20 right, on top of the orientation values.
						hudCandyPos.x  -= 10.0f;
						hudClockPos.x  += 40.0f;
						hudLifePos.x += 20.0f;
					}

					if (null != m_spriteHudBg && null != m_spriteHudCandyIcon &&
					    null != m_spriteHudTimeIcon && null != m_bestTrophyIcon)
					{
						m_spriteHudBg.SetPos(hudTaskbarPos);
						m_spriteHudCandyIcon.SetPos(hudCandyPos);
						m_spriteHudTimeIcon.SetPos(hudClockPos);
						// The time-freeze icon shares the clock's position and starts hidden.
						m_spriteHudTimeFreezeIcon.SetPos(hudClockPos);
						m_spriteHudTimeFreezeIcon.hidden = true;
						m_bestTrophyIcon.SetPos(hudTrophyPos);
					}

					// Lives for SURV
					if ((GameMode.SURVIVAL == m_gameMode) && (null != m_sprLives))
					{
						// The lives icon and text are shown only in survival; the else branch also
						// runs in survival when m_sprLives is null.
						m_sprLives.hidden = false;
						m_sprLives.SetPos(hudLifePos);
						m_dynLivesText.Show(true);
					}
					else
					{
						m_sprLives.hidden = true;
						m_dynLivesText.Show(false);
					}

					// End of day
					if ((GameMode.SURVIVAL == m_gameMode) && (null != m_survivalRoundEndOverlay))
					{
						// The end-of-round overlay is scaled to the screen width and height, and
						// centred 40 units below the screen centre.
						m_survivalRoundEndOverlay.SetScale(SCREEN_SCALE_X / m_survivalRoundEndOverlay.width, m_screenBounds.height / m_survivalRoundEndOverlay.height);
						m_survivalRoundEndOverlay.SetPos(m_screenBounds.width * 0.5f, m_screenBounds.height * 0.5f - 40.0f);
					}
						
					// Night mode
					if (m_levelInfo.nightMode)
					{
						// The lightning icon is shown and placed only at night, 75 units left of
						// the candy icon, with its upper edge at the screen height plus
						// verticalOffset. It is not hidden here for day levels.
						m_spriteLightningIcon.hidden = false;

						Vector2 lightningPos = Vector2.zero;
						lightningPos.x = hudCandyPos.x - 75.0f;
						lightningPos.y = m_screenBounds.height - m_spriteLightningIcon.height * 0.5f + verticalOffset;
						m_spriteLightningIcon.SetPos(lightningPos.x, lightningPos.y);
					}

					// This is called for both day and night levels, so the current flag is applied
					// either way.
					SetNightModeEnabled(m_levelInfo.nightMode);


					// Update target doors y positions
					UpdateTargetDoors();
					
					// Restore door sprite states
					RestoreDoorStates();


					m_miniGameState = MiniGameState.NONE;
					m_isMiniGameLevel = IsMiniGameLevel(m_levelInfo.currentLevel);
					int candiesToCollect = -1;
					if (m_isMiniGameLevel)
					{
						m_miniGameState = MiniGameState.IN_PROGRESS;

						ShowDoorColorSprites(false);
						// The mini-game path uses m_heroCharacter, so a mini-game level needs a
						// hero, either placed on one of its floors or left over from an earlier
						// level.
						StartPowerupEffect(true, PowerupType.SUGAR_RUSH, EffectType.SUGAR_RUSH_POWERUP_COLLECTED, true, true, m_heroCharacter.m_position);
						m_heroCharacter.UpdatePowerupEffect(false);

						// Both branches take the level's candy count; they differ only in the door
						// colour sprites and the sugar rush effect.
						candiesToCollect = m_levelInfo.candiesToCollect;
					}
					else
					{
						ShowDoorColorSprites(true);
						candiesToCollect = m_levelInfo.candiesToCollect;
					}

					// tutorials seem important
					if (isTutorialLevel)
					{
						// A tutorial level overrides the candy count with the number of tutorial
						// candies. tutorialInfo is non-null here because isTutorialLevel inside
						// this block implies it was loaded above.
						candiesToCollect = tutorialInfo.CandyInfoList.Count;
					}

					m_collectibleItemManager.SetLevelInfo(m_gameMode, m_levelInfo.currentLevel, candiesToCollect, m_levelInfo.floorsInLevel,
					                                      m_levelInfo.levelOrientation, isTutorialLevel, tutorialInfo, m_isMiniGameLevel);
					
					UpdateHeroPresentGlowPosition();
					
					// Update session level info
					UpdateCurrentSessionInfo();
					
					// The rotation check at the end of the method can replace this state with
					// ROTATE_DEVICE_ALERT straight away.
					SetState(GameState.SHOWING_CHARACTER_FLOOR_HIGHLIGHT);
					
					// Play music -> If required only
					if (m_isMiniGameLevel)
					{
						// Music is started only when it is not already playing, so the same track
						// carries on across levels without restarting.
						if (!AudioManager.IsPlayingThis(MusicFile.MINI_GAMES_BG))
						{
							AudioManager.PlayMusic(MusicFile.MINI_GAMES_BG, true);
						}
					}
					else
					{
						// Quest, survival and the default all resolve to QUEST_BG.
						MusicFile bgMusic = MusicFile.QUEST_BG;
						if (GameMode.QUEST == m_gameMode)
						{
							bgMusic = MusicFile.QUEST_BG;
						}
						else if (GameMode.SURVIVAL == m_gameMode)
						{
							bgMusic = MusicFile.QUEST_BG;
						}

						if (!AudioManager.IsPlayingThis(bgMusic))
						{
							AudioManager.PlayMusic(bgMusic, true);
						}
					}
				}
			} 
			else
			{
				// Oops .. level not found
			}
			
			// Check if we've to rotate alert on level start
			if (NotificationManager.Instance.CurrentScreenOrientation != m_levelInfo.levelOrientation)
			{
				// This check runs after the load block whether or not loading succeeded. When the
				// level's orientation differs from the stored one, the new orientation is stored,
				// the alert timer is set to ROTATE_ALERT_TIME and the state switches to the rotate
				// alert, overriding any state set above. Otherwise the alert background is hidden.
				NotificationManager.Instance.CurrentScreenOrientation = m_levelInfo.levelOrientation;
				m_rotateAlertTimer = ROTATE_ALERT_TIME;
				SetState(GameState.ROTATE_DEVICE_ALERT);
			}
			else
			{
				m_rotateAlertBG.hidden = true;
			}
		}
	}
	#endregion
}
