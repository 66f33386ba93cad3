/*
 * Runs the per-frame gameplay checks of a floor-based level and builds the random door layout for
 * survival mode. The hero's sprite rectangle is tested against hiding spots, the active powerup
 * and each monster, and these checks change shared state such as the current hiding spot, the
 * hero's powerup, the monster-freeze flag and the game timer. Door travel finds the source door in
 * the enabled pairs and moves the hero to the target door's floor and position. Survival door
 * generation runs in three steps: random door counts per floor, then pairing doors between floors,
 * then giving each pair a shuffled colour.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Determines whether is character in front of hiding spot.
	/// </summary>
	/// <returns><c>true</c> if is character in front of hiding spot; otherwise, <c>false</c>.</returns>
	bool IsCharacterInFrontOfHidingSpot()
	{
		// Returns false while the hero is already using a hiding spot, so this method cannot find
		// a second spot; m_currentHidingSpot is only set by this method.
		if (null != m_currentHidingSpot)
		{
			return false;
		}

		bool bResult = false;
		
		// Floors are numbered from 1, so floor N reads index N-1 of the per-floor hiding spot
		// counts; a floor with no spots skips the whole search.
		int nHidingSpotsInFloor = m_hidingSpotCountInFloors[m_heroCharacter.m_currentFloor-1];
		if (nHidingSpotsInFloor > 0 && (null != m_heroCharacter) )
		{
			// Builds the hero's rectangle centred on its position with the sprite's width and
			// height, so a 40x60 sprite at (100, 200) covers x 80..120 and y 170..230.
			Rect charRect = new Rect(m_heroCharacter.m_position.x-m_heroCharacter.m_spriteToUse.width*0.5f, m_heroCharacter.m_position.y-m_heroCharacter.m_spriteToUse.height*0.5f,
								m_heroCharacter.m_spriteToUse.width, m_heroCharacter.m_spriteToUse.height);
			
			// Searches every asset's added spots, checking only those that are enabled, have a
			// HidingSpot and are on the hero's floor.
			for (int i = 0; i < m_hidingSpotAssetList.Count; ++i)
			{
				HidingSpotAsset hsa = m_hidingSpotAssetList[i];

				int nCurrentAddedCount = hsa.CurrentAddedCount;
				for (int j = 0; j < nCurrentAddedCount; ++j)
				{
					HidingSpotInfo info = hsa.GetHidingSpotInfo(j);
					if ( (null != info) && (info.Enabled) )
					{
						HidingSpot hs = info.HidingSpot;
					
						if ( (null != hs) && (m_heroCharacter.m_currentFloor == hs.Floor))
						{
							Vector2 posi = hs.Position;
							Vector2 dimen = hs.Dimension;
						
							Rect hsRect = new Rect(posi.x-dimen.x*0.5f, posi.y-dimen.y*0.5f, dimen.x, dimen.y);
						
							// A spot counts only if the rectangles overlap and the spot's centre
							// lies inside the hero's rectangle, so a slight edge overlap is not
							// enough.
							if ( (RectRectIntersect(charRect, hsRect)) && (charRect.Contains(posi)))
							{
								HidingSpotState hsState = hs.State;
								HidingSpotType type = hs.Type;
								// Toggles the spot: a NORMAL spot takes the hero in and hides the
								// teleportation hat; any other state sends the hero back out with
								// type NONE and shows the hat again.
								if (hs.State == HidingSpotState.NORMAL)
								{
									hsState = HidingSpotState.HAS_CHARACTER;
									ShowTeleportationHatForCharacter(false);
								}
								else
								{
									hsState = HidingSpotState.NORMAL;
									type = HidingSpotType.NONE;
									ShowTeleportationHatForCharacter(true);
								}
							
								// The spot, the hero and m_currentHidingSpot are all updated
								// together so later checks (such as IsHeroCaught reading the
								// hero's hiding state) see the same state.
								hs.SetState(hsState, m_heroCharacter.m_heroType);
								bResult = true;

								m_heroCharacter.SetHidingSpotState(type, hsState);
								m_currentHidingSpot = hs;

								// Records that the hero hid at least once during this level.
								m_hidInHidingSpotInThisQuestLevel = true;

								break;
							}
						}
					}
				}
				
				// The inner break only leaves the loop over one asset's spots; this second break
				// stops the search over the remaining assets after the first match.
				if (bResult)
				{
					break;
				}
			}
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Determines whether the hero has collided with a powerup, in a collectible level (Caster level) or a
	/// mini-game
	/// </summary>
	/// <returns><c>true</c> if hero has collided with a powerup; otherwise, <c>false</c>.</returns>
	bool CheckIfCharacterTakesPowerup()
	{
		bool bResult = false;
		if (null != m_heroCharacter)
		{
			// Update character bounding box
			Rect charRect = new Rect(m_heroCharacter.m_position.x-m_heroCharacter.m_spriteToUse.width*0.5f, m_heroCharacter.m_position.y-m_heroCharacter.m_spriteToUse.height*0.5f,
								m_heroCharacter.m_spriteToUse.width, m_heroCharacter.m_spriteToUse.height);

			// Only one powerup is tested, the rectangle that the collectible manager reports for
			// its current powerup item.
			Rect powerupRect = m_collectibleItemManager.GetPowerupRect();
			if (RectRectIntersect(charRect, powerupRect))
			{
				// Any looping sound on the second looping channel is stopped before the pickup
				// sound plays at the end.
				AudioManager.StopLoopingSfx2();
				SfxFile sfxPowerupTaken = SfxFile.POWERUP_MONSTER_COSTUME_TAKEN;
				EffectType newEffectType = EffectType.NONE;
				
				Achievement achiev = Achievement.NONE;
				// Chooses the visual effect, pickup sound, achievement and session counter for
				// each powerup type; teleportation hat and time stopper keep the default effect
				// NONE and the monster costume sound.
				switch(m_collectibleItemManager.m_powerupItem.m_powerupType)
				{
				case PowerupType.MONSTER_COSTUME:
					newEffectType = EffectType.MONSTER_COSTUME_POWERUP_COLLECTED;
					sfxPowerupTaken = SfxFile.POWERUP_MONSTER_COSTUME_TAKEN;
					achiev = Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME;
					m_currentSessionLevelInfo.m_monsterRushPowerupCollectedCount++;
					break;
				case PowerupType.SUGAR_RUSH:
					newEffectType = EffectType.SUGAR_RUSH_POWERUP_COLLECTED;
					sfxPowerupTaken = SfxFile.POWERUP_SUGAR_RUSH_TAKEN;
					achiev = Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME;
					m_currentSessionLevelInfo.m_sugarRushPowerupCollectedCount++;
					break;
				case PowerupType.FREEZE:
					newEffectType = EffectType.FREEZE_POWERUP_COLLECTED;
					break;
				case PowerupType.TELEPORTATION_HAT:
					break;
				case PowerupType.TIME_STOPPER:
					break;
				case PowerupType.CANDY_BASKET:
					newEffectType = EffectType.CANDY_COLLECTED;
					achiev = Achievement.CANDY_BASKET_POWERUP_COLLECTED;
					m_currentSessionLevelInfo.m_candyBasketPowerupCollectedCount++;
					break;
				}

				// Picking up anything other than a freeze powerup resets the survival counter of
				// points scored without powerups.
				if (m_collectibleItemManager.m_powerupItem.m_powerupType != PowerupType.FREEZE &&
				    m_collectibleItemManager.m_powerupItem.m_powerupType != PowerupType.MAX)
				{
					m_scoredInSurvivalWithoutPowerups = 0;
				}

				// Only these three types pass their achievement on; for the others achiev is still
				// NONE.
				if (m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.SUGAR_RUSH ||
				    m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.MONSTER_COSTUME ||
				    m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.CANDY_BASKET)
				{
					m_achievementsInfo.UpdateAchievementInfo(achiev);
				}

				// Defaults: the effect loops, plays at the hero's position, is attached to the
				// hero, and the item is marked COLLECTED.
				bool loopPowerup	= true;
				Vector2 pos 		= m_heroCharacter.m_position;
				bool addPowerupToCharacter 	= true;
				bool addBonus				= false;
				CollectibleState powerupState = CollectibleState.COLLECTED;
				// A candy basket plays a single effect where the basket was, is not attached to
				// the hero and instead grants a bonus below, and the item is hidden rather than
				// collected.
				if (m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.CANDY_BASKET)
				{
					pos = m_collectibleItemManager.PowerupPosition;
					loopPowerup = false;
					addPowerupToCharacter = false;
					addBonus = true;
					powerupState = CollectibleState.NOT_VISIBLE;
				}
				else if (m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.TELEPORTATION_HAT ||
				         m_collectibleItemManager.m_powerupItem.m_powerupType == PowerupType.TIME_STOPPER)
				{
					addPowerupToCharacter = false;
					powerupState = CollectibleState.NOT_VISIBLE;
				}
				StartPowerupEffect(false, m_collectibleItemManager.m_powerupItem.m_powerupType, newEffectType, loopPowerup, addPowerupToCharacter, pos);
				// The candy basket bonus adds time set by the store upgrade and shows floating
				// text with the candy and time amounts, then may mark the level's high score as
				// beaten.
				if (addBonus)
				{
					int nCurrentCandyBasketUpgradeLevel = m_storeManager.GetCurrentUpgradeLevel(PowerupType.CANDY_BASKET);
					float fExtraTimeToAdd = m_storeManager.GetUpgradeTimeDuration(PowerupType.CANDY_BASKET);
					AddTime(fExtraTimeToAdd);
					GameObject go = (GameObject) Instantiate(m_timedTextPrefab);
					go.name = "Timed Text - Candies Added";
					
					TimedText timedText = (TimedText) go.GetComponent("TimedText");
					// The bonus candy count is read from BONUS_CANDIES_TO_ADD at the current
					// upgrade level, so that array must have an entry for every upgrade level the
					// store can report.
					string strCandiesAdded = "Bonus: +"+m_collectibleItemManager.BONUS_CANDIES_TO_ADD[nCurrentCandyBasketUpgradeLevel]
						+" candies\nTime: +"+fExtraTimeToAdd+" secs";
					timedText.SetText(strCandiesAdded, FontName.HELP_FONT, pos, 76, Color.white, 1f, TimedText.MovementDirection.UP, gtTextAlignment.Left);
					
					m_collectibleItemManager.AddBonus();

					m_scoredInSurvivalWithoutPowerups = 0;

					if ((CheckForHighScore()) && (false == m_beatenHighScoreThisLevel))
					{
						m_beatenHighScoreThisLevel = true;
					}
				}
				AudioManager.PlaySfx(sfxPowerupTaken);

				// The powerup is removed last, after all branches above have read its type from
				// m_powerupItem.
				m_collectibleItemManager.RemovePowerup(powerupState);
				
				bResult = true;
			}
		}
		
		return bResult;
	}
	
		
	/// <summary>
	/// Starts the power up effect.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="addPowerupToCharacter">If set to <c>true</c> add powerup to character.</param>
	/// <param name="powerupType">Powerup type.</param>
	void StartPowerupEffect(bool restartGame, PowerupType powerupType, EffectType type, bool loop, bool addPowerupToCharacter, Vector2 position)
	{
		// If no effect asset is returned, nothing at all happens: no glow, no powerup on the hero,
		// no teleportation and no timer stop.
		EffectAsset newAsset = GetEffectAsset(type, loop, false, 31);
		EffectAsset glowEffect = null;
		
		if (null != newAsset)
		{
			// Create powerup glow effect if needed.
			Vector2 extraPos = new Vector2(0, 0);
			// Sugar rush also gets a glow effect at the unshifted position, while the main effect
			// is shifted by extraPos: x by SURVIVAL_WARNING_TIME, and y by -25 unless the game is
			// restarting.
			if (powerupType == PowerupType.SUGAR_RUSH)
			{
				extraPos.x = SURVIVAL_WARNING_TIME;
				if (false == restartGame)
				{
					extraPos.y = -25;
				}
				glowEffect = GetEffectAsset(EffectType.SUGAR_RUSH_GLOW, loop, false, 29);
				
				if (null != glowEffect)
				{
					Effect glowEffectController = glowEffect.Effect;
					glowEffectController.SetPosition(position);
					glowEffectController.Play();
					glowEffectController.SetHidden(false);
					// Marking an asset unavailable keeps GetEffectAsset from handing the same
					// effect out again while it is playing.
					glowEffect.Available = false;
				}
			}
			
			Effect effect = newAsset.Effect;
			effect.SetPosition(position+extraPos);
			effect.Play();
			newAsset.Available = false;

			// When attached to the hero, the effect object (and the glow, if any) goes to the hero
			// so it follows the hero, and the hero's direction is refreshed to orient it.
			if (true == addPowerupToCharacter)
			{
				m_heroCharacter.SetPowerupTaken(powerupType);
				
				if (null != glowEffect)
				{
					m_heroCharacter.SetPowerupEffect(newAsset.EffectGO, glowEffect.EffectGO);
				}
				else
				{
					m_heroCharacter.SetPowerupEffect(newAsset.EffectGO, null);
				}
				
				
				m_heroCharacter.UpdateDirection();
				m_heroCharacter.UpdatePowerupTakenEffect(true);
				
				// Freezing the monsters is undone by UpdatePowerupEffectCompleted once the powerup
				// ends.
				if (powerupType == PowerupType.FREEZE)
				{
					FreezeMonstersInLevel(true);
				}
			}
			else if (powerupType == PowerupType.TELEPORTATION_HAT)
			{
				// Hides every teleportation hat sprite up to the store's maximum upgrade level, so
				// m_sprTeleportationHat must hold at least that many entries.
				int nMaxUpgradeLevel = m_storeManager.GetMaxUpgradeLevel(PowerupType.TELEPORTATION_HAT);
				for (int i = 0; i < nMaxUpgradeLevel; ++i)
				{
					m_sprTeleportationHat[i].hidden = true;
				}
				EnableTeleportation(true);
			}
			else if (powerupType == PowerupType.TIME_STOPPER)
			{
				StopGameTimer(true);
			}
		}
	}
	
	/// <summary>
	/// Determines whether hero is caught
	/// </summary>
	/// <returns></returns>
    bool IsHeroCaught()
	{
		bool bResult = false;

		// Returns false while teleporting, before any other check.
		if (m_telePortationAnimationEnabled)
		{
			// Don't check while teleporting
			return bResult;
		}

		// The hero cannot be caught while wearing the monster costume, while in a door transition,
		// or while in a hiding spot (any state other than NORMAL).
		if ( (null != m_heroCharacter) && (m_heroCharacter.CurrentPowerupType != PowerupType.MONSTER_COSTUME) &&
				(false == IsHeroMovingThroughDoors()) &&
				(HidingSpotState.NORMAL == m_heroCharacter.m_hidingSpotState))
		{
			int nCurrentHeroFloor = m_heroCharacter.m_currentFloor;
			
			if (null != m_monsterAssetList)
			{
				// Only enabled monsters on the hero's floor that are idle or walking along the
				// floor can catch; the first catch found stops the loop.
				foreach ( MonsterAsset ma in m_monsterAssetList)
				{
					if (false == ma.Enabled)
					{
						continue;
					}
					
					Character character = ma.Character;
					if ( (null != character) && (nCurrentHeroFloor == character.m_currentFloor) )
					{
						Vector2 monsterPos = character.m_position;
						Vector2 heroPos =  m_heroCharacter.m_position;
						
						if ((character.CharacterState == CharacterState.IDLE) ||
						    (character.CharacterState == CharacterState.MOVING) ||
						    (character.CharacterState == CharacterState.MOVING_TO_DOOR_IN_FLOOR) )
						{
							// Ghosts moving up or down are skipped and cannot catch the hero
							// during that movement.
							if (character.MovementDirection == MovementDirection.DOWN || character.MovementDirection == MovementDirection.UP )
							{
								if (character.MonsterType == MonsterType.GHOST)
								{
									continue;
								}
							}						
							
							// Every test compares the monster's x with the hero's left edge (x
							// minus half the collision width). With the hero at x 200 and width
							// 40, the edge is 180: a monster looking right catches at x <= 180, a
							// monster looking left catches at x >= 180, whichever way the hero
							// looks.
							if (character.LookDirection == m_heroCharacter.LookDirection)
							{
								if (character.LookDirection == LookDirection.RIGHT && (m_heroCharacter.LookDirection == LookDirection.RIGHT))
								{
									if (monsterPos.x <=  heroPos.x - m_heroCharacter.m_collisionDimension.x*0.5f)
									{
										bResult = true;
									}
								}
								else if (character.LookDirection == LookDirection.LEFT && (m_heroCharacter.LookDirection == LookDirection.LEFT) )
								{
									if (monsterPos.x >=  heroPos.x - m_heroCharacter.m_collisionDimension.x*0.5f)
									{
										bResult = true;
									}
								}
							}
							else if (character.LookDirection != m_heroCharacter.LookDirection)
							{
								if ((character.LookDirection == LookDirection.RIGHT) && (m_heroCharacter.LookDirection == LookDirection.LEFT))
								{
									if (monsterPos.x <= heroPos.x - m_heroCharacter.m_collisionDimension.x*0.5f)
									{
										bResult = true;
									}
								}
								else if ((character.LookDirection == LookDirection.LEFT) && (m_heroCharacter.LookDirection == LookDirection.RIGHT))
								{
									if (monsterPos.x >= heroPos.x - m_heroCharacter.m_collisionDimension.x*0.5f)
									{
										bResult = true;
									}
								}
							}
						}
						// Because bResult is only set inside the checks above, this block runs
						// once, for the first monster that catches the hero.
						if (bResult)
						{
							character.StartPlayingMonsterSound();
							character.SetMonsterCaughtHero(false, LookDirection.NONE);
							// The hero is turned to face the opposite way of the catching monster.
							LookDirection oppositeLookDirection = GetOppositeLookDirection(character.LookDirection);
							m_heroCharacter.SetMonsterCaughtHero(true, oppositeLookDirection);

							// The monster type is stored twice, once for the dialog manager and
							// once in m_monsterCaughtType.
							m_dialogManager.MonsterCaughtType = character.m_monsterType;
	                        m_monsterCaughtType = character.MonsterType;

							break;
						}
					}
				}
			}
		}

		
		return bResult;
	}
	
	/// <summary>
	/// Returns true for every hero state except idle, moving, and moving to a door on the same
	/// floor, and also returns true when there is no hero.
	/// </summary>
	bool IsHeroMovingThroughDoors()
	{
		if (null != m_heroCharacter)
		{
			if ((m_heroCharacter.m_characterState == CharacterState.IDLE) ||
			    (m_heroCharacter.m_characterState == CharacterState.MOVING) ||
			    (m_heroCharacter.m_characterState == CharacterState.MOVING_TO_DOOR_IN_FLOOR))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Lets each door pair fill in its doors' target information; no effect if the pair list has
	/// not been created.
	/// </summary>
	void UpdateTargetDoors()
	{
		if (null != m_doorPairsList)
		{
			foreach (DoorPair pair in m_doorPairsList)
			{
				pair.AssignTargetDoorInformation();
			}
		}
	}
	
	/// <summary>
	/// Only enabled pairs are changed; disabled pairs keep their current colour visibility.
	/// </summary>
	void ShowDoorColorSprites(bool show)
	{
		if (null != m_doorPairsList)
		{
			foreach (DoorPair pair in m_doorPairsList)
			{
				if (pair.Enabled)
				{
					pair.HideDoorColors(!show);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a floor background index 1 to 16 to a fixed vertical offset; any other index gives 0.
	/// </summary>
	float GetVerticalFloorOffset(int floorBgIndex)
	{
		float ret = 0f;
		switch (floorBgIndex)
		{
		case 1:
			ret = -160;
			break;
		case 2:
			ret = -20;
			break;
		case 3:
			ret = 1;
			break;
		case 4:
			ret = 91;
			break;
		case 5:
			ret = 1;
			break;
		case 6:
			ret = 160;
			break;
		case 7:
			ret = 9;
			break;
		case 8:
			ret = 0;
			break;
		case 9:
			ret = 160;
			break;
		case 10:
			ret = 0;
			break;
		case 11:
			ret = 160;
			break;
		case 12:
			ret = 9;
			break;
		case 13:
			ret = 0;
			break;
		case 14:
			ret = 160;
			break;
		case 15:
			ret = 1;
			break;
		case 16:
			ret = 160;
			break;
		default:
			ret = 0f;
			break;
		}
		return ret;
	}
	
	/// <summary>
	/// Moves the character to target door
	/// </summary>
	/// <param name="nFloor">N floor.</param>
	/// <param name="nDoorIndex">N door index.</param>
	void MoveCharacterToTargetDoor(int nFloor, int nDoorIndex)
	{
		// On the iPhone 5 reference device in vertical levels, door heights are lowered by 88
		// units, the same adjustment GetMonsterPosition uses.
		float fOffsetHeightForIPhone5 = 0f;
		if ( (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5) &&
		    (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL) )
		{
			fOffsetHeightForIPhone5 = 88f;
		}
		
		// Finds the enabled pair holding the door at the given floor and index, checking the
		// pair's first door before its second.
		foreach ( DoorPair pair in m_doorPairsList)
		{
			if (pair.Enabled)
			{
				Door door = null;
				Door doorStart = pair.GetDoor(0);
				Door doorEnd = pair.GetDoor(1);
				
				bool bDone = false;
				if ( (null != doorStart) && (nFloor == doorStart.m_floor) &&
				     (nDoorIndex == doorStart.m_indexInFloor))
				{
					door = doorStart;
					bDone = true;
				}
				else if ( (null != doorEnd) && (nFloor == doorEnd.m_floor) &&
				         (nDoorIndex == doorEnd.m_indexInFloor) )
				{
					door = doorEnd;
					bDone = true;
				}
				
				// A door whose target floor or index is -1 has no destination; in that case the
				// search goes on with the next pairs and the hero may not move.
				if (bDone && (null != m_heroCharacter) && (door.m_targetDoorFloor != -1) && (door.m_targetDoorIndexInFloor != -1))
				{
					// The floor is set first because doorY below reads m_currentFloor.
					m_heroCharacter.m_currentFloor = door.m_targetDoorFloor;
					FloorInfo floorInfo = m_levelInfo.floorInfoList[door.m_targetDoorFloor-1];
					
					// Floor heights are counted from the top: floor 1 sits at FLOOR_HEIGHT times
					// the floor count minus the constant, and each higher floor number is one
					// FLOOR_HEIGHT lower.
					float fFloorDifference = FLOOR_HEIGHT*m_levelInfo.floorsInLevel-SURVIVAL_MODE_TIME;
					float doorY = fFloorDifference-(m_heroCharacter.m_currentFloor-1)*FLOOR_HEIGHT-fOffsetHeightForIPhone5;
					
					Vector2 doorPos = GetDoorPosition(door.m_targetDoorIndexInFloor, floorInfo.doorPositionsInFloor, doorY, m_levelInfo.levelOrientation);
					m_heroCharacter.SetPosition(doorPos);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Uses strict comparisons, so rectangles that only touch share no area and do not count: x
	/// 0..10 and x 10..20 do not intersect.
	/// </summary>
	public static bool RectRectIntersect(Rect rect1, Rect rect2)
	{
		if ( (rect1.xMin < rect2.xMax) && (rect1.xMax > rect2.xMin) && (rect1.yMin < rect2.yMax) &&
			(rect1.yMax > rect2.yMin) )
		{
			return true;
		}
		return false;
	}
	
	#region Properties
	public List<DoorPair> DoorPairsList
	{
		get { return m_doorPairsList; }
	}

	public List<HidingSpotAsset> HidingSpotAssetList
	{
		get { return m_hidingSpotAssetList; }
	}

	/// <summary>
	/// Each of these three properties is true only in its one game state.
	/// </summary>
	public bool LevelLost
	{
		get 
		{ 
			return (m_gameState == GameState.LOST_LEVEL);
		}
	}
	public bool LevelWon
	{
		get 
		{ 
			return (m_gameState == GameState.WON_LEVEL);
		}
	}

	public bool SurvivalLevelWon
	{
		get
		{
			return m_gameState == GameState.FINISHED_SURVIVAL_GAME;
		}
	}
	#endregion

	/// <summary>
	/// There is a single hero, so its position is returned whatever hero type and index are passed.
	/// </summary>
	public Vector2 GetHeroPosition(HeroType heroType, int heroIndex)
	{
		return m_heroCharacter.m_position;
	}

	public int GetHeroCurrentFloor()
	{
		return m_heroCharacter.m_currentFloor;
	}
	
	public LookDirection GetHeroLookDirection(HeroType heroType, int heroIndex)
	{
		return m_heroCharacter.LookDirection;
	}

	/// <summary>
	/// Computes a monster's spawn point: x comes from a two-entry table per orientation, so
	/// floorMonsterIndex must be 0 or 1, and y uses the same floor-height formula as door
	/// positions.
	/// </summary>
	public static Vector2 GetMonsterPosition(int floor, int floorMonsterIndex, int floorsInLevel, LevelOrientation orientation)
	{
		float fOffsetHeightForIPhone5 = 0f;
		if ( (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5) &&
		    (orientation == LevelOrientation.VERTICAL) )
		{
			fOffsetHeightForIPhone5 = 88f;
		}
		
		Vector2 result = Vector2.zero;
		
		float[] monsterPosX = new float[] {240, 720}; 
		float[] monsterPosXPortrait = new float[] {160, 480}; 

		float f1 = SURVIVAL_MODE_TIME;
		float ft = FLOOR_HEIGHT*floorsInLevel - f1;
		// With three floors, floor 1 is at 3*FLOOR_HEIGHT minus the constant, and floor 3 is two
		// FLOOR_HEIGHTs lower.
		float f2 = ft-(floor-1)*FLOOR_HEIGHT-fOffsetHeightForIPhone5;
		
		// For any orientation other than these two, x stays 0.
		switch (orientation)
		{
		case LevelOrientation.HORIZONTAL:
			result.x = monsterPosX[floorMonsterIndex];
			break;
		case LevelOrientation.VERTICAL:
			result.x = monsterPosXPortrait[floorMonsterIndex];
			break;
		}
		result.y = f2;
		
		return result;
	}

	/// <summary>
	/// Adds to the caller's list the hiding spot types drawn on this floor's background and returns
	/// whether the list ends up non-empty; the list is not cleared first.
	/// </summary>
	bool DoesFloorHaveHidingSpot(int whichFloor, int floorBgIndex, ref List<HidingSpotType> hidingSpotsInFloor)
	{
		// whichFloor is used directly as the list index here, unlike the floor-1 indexing
		// elsewhere in this class.
		int hidingSpotsForCurrentFloor = m_levelInfo.floorInfoList[whichFloor].hidingSpotsInFloor;
		if (hidingSpotsForCurrentFloor == 0)
		{
			return false;
		}
		
		bool bResult = false;
		
		// Horizontal levels offer two spot types per background, vertical levels one; a background
		// index outside 1 to 16 adds nothing.
		if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
		{
			switch(floorBgIndex)
			{
			case 1:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LIBRARY);
				hidingSpotsInFloor.Add(HidingSpotType.BEAR_HEAD);
				break;
			case 2:
				hidingSpotsInFloor.Add(HidingSpotType.BED);
				hidingSpotsInFloor.Add(HidingSpotType.FRAME);
				break;
			case 3:
				hidingSpotsInFloor.Add(HidingSpotType.KNIGHT);
				hidingSpotsInFloor.Add(HidingSpotType.CHAIR);
				break;
			case 4:
				hidingSpotsInFloor.Add(HidingSpotType.DINING_TABLE);
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LAB);
				break;
			case 5:
				hidingSpotsInFloor.Add(HidingSpotType.CHEMISTRY_TABLE);
				hidingSpotsInFloor.Add(HidingSpotType.METER);
				break;
			case 6:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_BEDROOM);
				hidingSpotsInFloor.Add(HidingSpotType.SOFA_2);
				break;
			case 7:
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_1);
				hidingSpotsInFloor.Add(HidingSpotType.SOFA_1);
				break;
			case 8:
				hidingSpotsInFloor.Add(HidingSpotType.SOFA_2);
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_2);
				break;
			case 9:
				hidingSpotsInFloor.Add(HidingSpotType.METER);
				hidingSpotsInFloor.Add(HidingSpotType.STOVE);
				break;
			case 10:
				hidingSpotsInFloor.Add(HidingSpotType.FRAME);
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_BEDROOM);
				break;
			case 11:
				hidingSpotsInFloor.Add(HidingSpotType.CHAIR);
				hidingSpotsInFloor.Add(HidingSpotType.CURTAINS);
				break;
			case 12:
				hidingSpotsInFloor.Add(HidingSpotType.STOVE);
				hidingSpotsInFloor.Add(HidingSpotType.BEAR_HEAD);
				break;
			case 13:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LAB);
				hidingSpotsInFloor.Add(HidingSpotType.CHEMISTRY_TABLE);
				break;
			case 14:
				hidingSpotsInFloor.Add(HidingSpotType.MOOSE_HEAD);
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_1);
				break;
			case 15:
				hidingSpotsInFloor.Add(HidingSpotType.SOFA_1);
				hidingSpotsInFloor.Add(HidingSpotType.DINING_TABLE);
				break;
			case 16:
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_2);
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LIBRARY);
				break;
			}
		}
		else
		{
			switch(floorBgIndex)
			{
			case 1:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LIBRARY);
				break;
			case 2:
				hidingSpotsInFloor.Add(HidingSpotType.BED);
				break;
			case 3:
				hidingSpotsInFloor.Add(HidingSpotType.KNIGHT);
				break;
			case 4:
				hidingSpotsInFloor.Add(HidingSpotType.DINING_TABLE);
				break;
			case 5:
				hidingSpotsInFloor.Add(HidingSpotType.METER);
				break;
			case 6:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_BEDROOM);
				break;
			case 7:
				hidingSpotsInFloor.Add(HidingSpotType.SOFA_1);
				break;
			case 8:
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_2);
				break;
			case 9:
				hidingSpotsInFloor.Add(HidingSpotType.CABINET_LAB);
				break;
			case 10:
				hidingSpotsInFloor.Add(HidingSpotType.FRAME);
				break;
			case 11:
				hidingSpotsInFloor.Add(HidingSpotType.CURTAINS);
				break;
			case 12:
				hidingSpotsInFloor.Add(HidingSpotType.STOVE);
				break;
			case 13:
				hidingSpotsInFloor.Add(HidingSpotType.CHEMISTRY_TABLE);
				break;
			case 14:
				hidingSpotsInFloor.Add(HidingSpotType.FIRE_PLACE_1);
				break;
			case 15:
				hidingSpotsInFloor.Add(HidingSpotType.MOOSE_HEAD);
				break;
			case 16:
				hidingSpotsInFloor.Add(HidingSpotType.BEAR_HEAD);
				break;
			}
		}
		
		// When the floor allows only one spot, the list is cut down to its first element:
		// RemoveRange(1, Count-1) removes everything after index 0.
		if ((hidingSpotsForCurrentFloor == 1) &&
		    (hidingSpotsInFloor.Count > 1))
		{
			hidingSpotsInFloor.RemoveRange(hidingSpotsForCurrentFloor, hidingSpotsInFloor.Count - 1);
		}
		
		if (hidingSpotsInFloor.Count > 0)
		{
			bResult = true;
		}
		
		return bResult;
	}
	
	/// <summary>
	/// LEFT and RIGHT swap; any other direction gives NONE.
	/// </summary>
	LookDirection GetOppositeLookDirection(LookDirection currentDirection)
	{
		LookDirection oppositeDirection = LookDirection.NONE;
		switch (currentDirection)
		{
		case LookDirection.LEFT:
			oppositeDirection = LookDirection.RIGHT;
			break;
		case LookDirection.RIGHT:
			oppositeDirection = LookDirection.LEFT;
			break;
		}
		return oppositeDirection;	
	}
	
	string GetTimeInMinutesAndSeconds(float timeElapsed)
	{
		string strSeconds = string.Empty;
		// Seconds are whole seconds mod 60 with a leading zero below 10, so 65.7 gives "05";
		// minutes are the time divided by SURVIVAL_MODE_TIME, truncated.
		int minutes 		= (int) (timeElapsed/SURVIVAL_MODE_TIME);
		int seconds 		= ((int) timeElapsed % 60);
		
		if (seconds < 10)
		{
			strSeconds = "0";
		}
		strSeconds += seconds;
		
		return string.Empty+minutes+":"+strSeconds;
	}
	
	/// <summary>
	/// Highlight 0 marks the source door and highlight 1 the target door.
	/// </summary>
	public void ShowDoorHighlight(bool show, Vector2 doorPositionSource, Vector2 doorPositionTarget)
	{
		if (null != m_sprDoorHighlight)
		{
			for (int i = 0; i < 2; ++i)
			{
				// In mini-game levels the target door highlight is always hidden; the source
				// highlight follows show, and both positions are still updated.
				if ((IsMiniGameLevel(m_levelInfo.currentLevel)) && (i != 0))
				{
					show = false;
				}
				m_sprDoorHighlight[i].hidden = !show;
				if (i == 0)
				{
					m_sprDoorHighlight[i].SetPos(doorPositionSource);
				}
				else
				{
					m_sprDoorHighlight[i].SetPos(doorPositionTarget);
				}
			}
		}
	}

	/// <summary>
	/// Called when a powerup runs out: clears the collectible manager's taken-powerup info and, for
	/// freeze, unfreezes the monsters.
	/// </summary>
	public void UpdatePowerupEffectCompleted(PowerupType type)
	{
		m_collectibleItemManager.ResetPowerupTakenInfo();
		
		if (type == PowerupType.FREEZE)
		{
			FreezeMonstersInLevel(false);
		}
	}

	/// <summary>
	/// Fills doorsInEachFloorList with a random door count per floor, between 2 and
	/// maxDoorsPerFloor, with an even total, then pairs the doors and colours the pairs into
	/// customDoorColorsTable. Nothing happens if the list is null.
	/// </summary>
	void GetSurvivalModeDoorsInEachFloorList(ref List<int> doorsInEachFloorList, ref CustomKeyValueTable<DoorColor, int> customDoorColorsTable, int floors, int maxDoorsPerFloor)
	{
		if (null != doorsInEachFloorList)
		{
			doorsInEachFloorList.Clear();
			
			// Distribution of Doors in each floor is randomized with the following constraints:
			// Total number of doors will be even (not an odd number) divisible by 2
			// Each floor should have at least 2 doors
			// Number of pairs of doors are decided by actualNumberOfDoors/2
			
			// First, initialize the number of doors in each floor to the minimum of 2 doors
			int nInitialDoorsTotal = 0;
			int nRemainder;
			int nMaxDoors = floors*maxDoorsPerFloor;
			nRemainder = nMaxDoors % 2;
			// The total is capped at the largest even number not above floors*maxDoorsPerFloor;
			// for 3 floors of 5 doors that is 14.
			int maxAllowedDoors = nMaxDoors - nRemainder;
			for (int i = 0; i < floors; ++i)
			{
				if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
				{
					doorsInEachFloorList.Add(2);
				}
				else
				{
					doorsInEachFloorList.Add(2);
				}
				nInitialDoorsTotal += 2;
			}
			
			// In either orientation the minimum comes to 2 doors per floor, matching the starting
			// counts above.
			int nCurrentMinimumDoors = 2*(floors-1);
			if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
			{
				nCurrentMinimumDoors += 2;
			}
			else if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
			{
				nCurrentMinimumDoors += 2;
			}
			
			// Get the final actual value likely to be needed depending on a rand number
			int nActualDoorsForThisLevel = UnityEngine.Random.Range(nCurrentMinimumDoors, maxAllowedDoors);
			nRemainder = nActualDoorsForThisLevel % 2;
			if (nRemainder != 0)
			{
				nActualDoorsForThisLevel += 1;
			}
			
			// Always even and zero or more, because both the target total and the starting 2 doors
			// per floor are even.
			int nRemainingDoorsNeeded = nActualDoorsForThisLevel-nInitialDoorsTotal;
			
			List<int> floorsNonRepeatList = new List<int>();
			List<int> floorsNonRepeatList2 = new List<int>();
			for (int i = 0; i < floors; ++i)
			{
				floorsNonRepeatList.Add(i+1);
				floorsNonRepeatList2.Add(i+1);
			}
			CollectibleItemManager.ShuffleList(ref floorsNonRepeatList, 3);
			CollectibleItemManager.ShuffleList(ref floorsNonRepeatList2, 3);
			
			if (nRemainingDoorsNeeded > 0)
			{
				// Splits the extra doors into two passes of at least one door each; with 4 extra
				// doors the first pass gets 1 to 3 and the second pass the rest.
				int nExtraDoorsFirstPass = Random.Range(1, nRemainingDoorsNeeded);
				int nExtraDoorsSecondPass = nRemainingDoorsNeeded - nExtraDoorsFirstPass;
				int k = 0;
				// Each extra door goes to the first floor in shuffled order that is still below
				// maxDoorsPerFloor. k is not reset between doors, so one floor keeps taking doors
				// until it is full, then the search moves on to the next floor.
				for (int i = 0; i < nExtraDoorsFirstPass; ++i)
				{
					for (; k < floors; ++k)
					{
						int floorPos = floorsNonRepeatList[k];
						int floorCount = doorsInEachFloorList[floorPos-1];
						if (floorCount < maxDoorsPerFloor)
						{
							doorsInEachFloorList[floorPos-1]++;
							break;
						}
					}
				}
				
				// The second pass starts again from the beginning of the same shuffled floor
				// order.
				k = 0;
				for (int i = 0; i < nExtraDoorsSecondPass; ++i)
				{
					for (; k < floors; ++k)
					{
						int floorPos = floorsNonRepeatList[k];
						int floorCount = doorsInEachFloorList[floorPos-1];
						if (floorCount < maxDoorsPerFloor)
						{
							doorsInEachFloorList[floorPos-1]++;
							break;
						}
					}
				}
			}
			
			// First, create the door pairs list
			List<Pair<int, int>> doorPairsList = new List<Pair<int, int>>();
			GetSurvivalModeDoorPairs(floors, maxDoorsPerFloor, nActualDoorsForThisLevel, doorsInEachFloorList, ref doorPairsList);
			
			// Then, assign the colors for them
			AssignColorsToSurvivalModeDoors(doorPairsList, ref customDoorColorsTable);
		}
	}
	
	/// <summary>
	/// Pairs global door indexes into doorPairsList, one pair per two doors, always joining the
	/// floor with the fewest remaining doors to the one with the most.
	/// </summary>
	void GetSurvivalModeDoorPairs(int floors, int maxDoorsPerFloor, int actualDoorsForThisLevel, List<int> doorsInEachFloorList, ref List<Pair<int, int>> doorPairsList)
	{
		// Calculate how many pairs we need
		int doorPairsNeeded = actualDoorsForThisLevel / 2;
		
		// Keep track of the floors and the global door indexes in each floor.
		// For instance, 2 doors in floor 0 are 0 and 1.
		// 3 doors in floor 1 are 2, 3, 4.
		// and so on...
		List<FloorDoorInfo> listOfFloorDoorInfo = new List<FloorDoorInfo>();
		
		// Initialize this info
		int nRunningDoorIndex = 0;
		int nFloorDoorIndex = 0;
		for (int i = 0; i < floors; ++i)
		{
			// Gives each floor a run of global indexes: with 2 and 3 doors, floor 0 gets 0 to 1
			// and floor 1 gets 2 to 4, which is why the floors' doors must be counted in order.
			nFloorDoorIndex = nRunningDoorIndex + doorsInEachFloorList[i];
			FloorDoorInfo fdi = new FloorDoorInfo(i, doorsInEachFloorList[i], nRunningDoorIndex, nFloorDoorIndex);
			nRunningDoorIndex = nFloorDoorIndex;
			
			listOfFloorDoorInfo.Add(fdi);
		}
		
		// Now, connect the doors.
		int counter = 0;
		while (counter < doorPairsNeeded)
		{
			// Sort the list to find the floor with less doors 
			listOfFloorDoorInfo.Sort(delegate(FloorDoorInfo fd1, FloorDoorInfo fd2)
                {
					return fd1.doorsInFloor.CompareTo(fd2.doorsInFloor);
                });
			
			// Pair a door of the floor with the fewest doors with a door of the floor with the most doors.
			int fdIndex1 = 0;
			int fdIndex2 = listOfFloorDoorInfo.Count-1;
			
			FloorDoorInfo fdi1 = listOfFloorDoorInfo[fdIndex1];
			FloorDoorInfo fdi2 = listOfFloorDoorInfo[fdIndex2];
			
			int count1 = fdi1.doorIndexList.Count;
			int count2 = fdi2.doorIndexList.Count;
			
			// Door indexes for the selected random floors
			int rInd = UnityEngine.Random.Range(0, count1-1);
			int rInd2 = UnityEngine.Random.Range(0, count2-1);
			
			// The selected door indexes for the next door pair
			int nDoor1Index = fdi1.doorIndexList[rInd];
			int nDoor2Index = fdi2.doorIndexList[rInd2];
			
			Pair<int, int> doorPair = new Pair<int, int>(nDoor1Index, nDoor2Index);
			doorPairsList.Add(doorPair);
			
			// Erase the doors that we paired up, so they are not paired more than once.
			fdi1.doorIndexList.RemoveAt(rInd);
			fdi2.doorIndexList.RemoveAt(rInd2);
			
			// The counts are refreshed from the shrunken lists so the next sort and the
			// empty-floor check see the current numbers.
			fdi1.doorsInFloor = fdi1.doorIndexList.Count;
			fdi2.doorsInFloor = fdi2.doorIndexList.Count;
			
			// Find floors with doors in zero, and remove them from the list
			for (int i = 0; i < listOfFloorDoorInfo.Count; ++i)
			{
				FloorDoorInfo fdi = listOfFloorDoorInfo[i];
				if (fdi.doorsInFloor == 0)
				{
					listOfFloorDoorInfo.RemoveAt(i);
				}
			}
			
			++counter;
		}
	}
	
	/// <summary>
	/// Gives pair i the i-th colour from a shuffled list of 8 and records that colour for both
	/// doors of the pair, so there can be at most 8 pairs.
	/// </summary>
	void AssignColorsToSurvivalModeDoors(List<Pair<int, int>> doorPairsList, ref CustomKeyValueTable<DoorColor, int> customDoorColorsTable)
	{
		// Assign colors to door pairs
		List<int> colorList = new List<int>();
		for (int i = 0; i < 8; ++i)
		{
			colorList.Add(i);
		}
		CollectibleItemManager.ShuffleList(ref colorList, 3);
		
		int count = doorPairsList.Count;
		DoorColor [] originalDoorColorsList = new DoorColor[count];
		for (int i = 0; i < count; ++i)
		{
			DoorColor color = originalDoorColorsList[i] = (DoorColor) colorList[i];
			Pair<int, int> pair = doorPairsList[i];
			customDoorColorsTable.Add(color, pair.first);
			customDoorColorsTable.Add(color, pair.second);
		}
	}

	/// <summary>
	/// Gives each pair count a shuffled colour, then assigns colours door by door through the
	/// floors sorted by door count, cycling through the colours. With 3 pairs and 6 doors the
	/// colours run c0, c1, c2, c0, c1, c2, so each colour ends up on two doors.
	/// </summary>
	void GetSurvivalModeDoorsColorsList(int floors, int actualDoorsForThisLevel, List<int> doorsInEachFloorList, ref CustomKeyValueTable<DoorColor, int> customDoorColorsTable)
	{
		// Calculate how many pairs we need
		int doorPairsNeeded = actualDoorsForThisLevel / 2;
		
		// 1 Pick a shuffled color for each door pair
		// 2 Go floor by floor, sorted by the number of doors ascending, and
		//   assign the colors correspondingly
		
		// 1 Assign colors the doors in pairs
		List<int> colorList = new List<int>();
		for (int i = 0; i < 8; ++i)
		{
			colorList.Add(i);
		}
		CollectibleItemManager.ShuffleList(ref colorList, 3);
		
		DoorColor [] originalDoorColorsList = new DoorColor[doorPairsNeeded];
		for (int i = 0; i < doorPairsNeeded; ++i)
		{
			originalDoorColorsList[i] = (DoorColor) colorList[i];
		}
		
		// 2 Assign the colors to doors, from the floors that have fewer doors to the ones that have more.
		List<FloorDoorInfo> listOfFloorDoorInfo = new List<FloorDoorInfo>();
		
		// Initialize this info
		int nRunningDoorIndex = 0;
		int nFloorDoorIndex = 0;
		for (int i = 0; i < floors; ++i)
		{
			nFloorDoorIndex = nRunningDoorIndex + doorsInEachFloorList[i];
			FloorDoorInfo fdi = new FloorDoorInfo(i, doorsInEachFloorList[i], nRunningDoorIndex, nFloorDoorIndex);
			nRunningDoorIndex = nFloorDoorIndex;
			
			listOfFloorDoorInfo.Add(fdi);
		}
		
		// Order the list by number of doors
		listOfFloorDoorInfo.Sort(delegate(FloorDoorInfo fd1, FloorDoorInfo fd2)
		                         {
			return fd1.doorsInFloor.CompareTo(fd2.doorsInFloor);
		});
		
		int nDoorColorIndex = 0;
		// For each floor
		for (int i = 0; i < listOfFloorDoorInfo.Count; ++i)
		{
			// For each door of the floor
			FloorDoorInfo fdi = listOfFloorDoorInfo[i];
			for (int j = 0; j < fdi.doorsInFloor; ++j)
			{
				int nGlobalDoorIndex = fdi.doorIndexList[j];
				DoorColor doorColor = originalDoorColorsList[nDoorColorIndex++];
				// Wrapping the index restarts the colours after each pair count; doorPairsNeeded
				// must be at most 8 to fit the colour list.
				if (nDoorColorIndex >= doorPairsNeeded)
				{
					nDoorColorIndex = 0;
				}
				
				customDoorColorsTable.Add(doorColor, nGlobalDoorIndex);
			}
		}
	}
}
