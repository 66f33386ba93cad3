/*
 * Runs the per-frame gameplay and HUD logic for the Game controller. UpdateGame handles a won
 * level (quest or survival), the survival countdown, the teleportation-hat and time-stopper
 * timers, invincibility and hero-caught handling, and finally advances the night-mode lighting
 * state machine. A winning frame or a survival time-up returns early, so the later timer, catch
 * and night-mode steps do not run on those frames. UpdateGameScores advances the level clock and
 * lays out the HUD text for each orientation and reference device. Helpers test whether the hero
 * stands at a door and pick up at most one overlapping candy per call; in survival a pickup adds
 * time and can record a new high score through CheckForHighScore.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Main Game controller that handles all In-Game UI and events.
/// </summary>
public partial class Game : MonoBehaviour
{
    private void UpdateGame()
    {
        // True when the player chose the night sub-mode; it selects which best-time record
        // UpdateQuestModeLevelWon updates.
        bool currentSelectedModeNight = GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected ? true : false;

        // The quest test uses currentLevel > 2, so the hiding-spot timer runs from level 3 onward;
        // in survival it runs on every level.
        if ((m_gameMode == GameMode.QUEST && m_levelInfo.currentLevel > 2) ||
            m_gameMode == GameMode.SURVIVAL)  // show achievement only for when its 3rd Quest Level or Survival mode
        {
            // Frame deltas accumulate only while the hero is in a hiding spot and the achievement
            // has not yet been earned.
            if (m_currentHidingSpot != null && m_achievementsInfo.IsAchievementMade(Achievement.STAYING_IN_HIDING_SPOT_FOR_MORE_THAN_A_MINUTE) == false)
            {
                m_timeInHidingSpot += Time.deltaTime;

                if (m_timeInHidingSpot >= AchievementsInfo.STAYING_IN_HIDING_SPOT_DURATION)
                {
                    // Resetting the timer as the achievement is recorded starts a fresh count. The
                    // IsAchievementMade check above then stops any further accumulation.
                    m_timeInHidingSpot = 0;
                    m_achievementsInfo.UpdateAchievementInfo(Achievement.STAYING_IN_HIDING_SPOT_FOR_MORE_THAN_A_MINUTE);
                }
            }
        }

        // A quest win runs over two phases across frames. The first frame that sees LevelWon
        // starts the win animation. Later frames poll that animation until it completes, then save
        // the result and change the game state.
        if (m_gameMode == GameMode.QUEST)
        {
            // if won level and hero reached top step
            bool levelWon = m_collectibleItemManager.LevelWon;

            
            if (levelWon == true)
            {
                // While the level stays won, every frame marks the session result WON and ends
                // with UpdateCurrentSessionInfo and a return. The power-up timers, catch check and
                // night-mode update below are therefore skipped.
                m_currentSessionLevelInfo.m_resultType = SessionResultType.WON;

                if (m_shownHeroLevelWinAnim == false)
                {
                    // Setting this flag first makes the setup block run once. Following frames go
                    // to the else branch that waits for the animation.
                    m_shownHeroLevelWinAnim = true;

                    // Stop all updates and Disable teleportation
                    StopAllGameRelatedUpdates(true);
                    // Gameplay updates are stopped and teleportation is turned off so the hero
                    // cannot act while the win animation plays.
                    EnableTeleportation(false);

                    // show hero win level animation
                    m_heroCharacter.Show(false, false);
                    m_heroCharacter.StopPowerupEffect();


                    // The hero sprite is hidden and the win animation is placed at the hero's last
                    // position. The animation plays three loop cycles before IsAnimationCompleted
                    // is checked below.
                    m_heroWinLevelAnim.SetPos(m_heroCharacter.m_position);
                    m_completedShowingLevelWinAnimation = false;
                    m_heroWinLevelAnim.loopCycles = 3;
                    m_heroWinLevelAnim.PlayAnim();

                    // stop looping sfx and reduce background volume. and play level won sfx
                    AudioManager.StopLoopingSfx2();
                    // Music is lowered to 30% volume so the level-won sound stands out.
                    AudioManager.SetMusicVolume(0.3f);
                    AudioManager.PlaySfx(SfxFile.LEVEL_WON);

                    // The candy total is reported to achievements once, at the start of the win.
                    int candiesCollected = m_collectibleItemManager.CandiesCollected;
                    
                    AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candiesCollected);
                }

                else
                {
                    if (m_heroWinLevelAnim.IsAnimationCompleted() == true)
                    {
                        // The win flags and the shown-animation count are cleared, and completion
                        // is marked for other code that reads m_completedShowingLevelWinAnimation.
                        m_shownHeroLevelWinAnim = false;
                        m_shownHeroLevelWinAnimCount = 0;
                        m_completedShowingLevelWinAnimation = true;

                        // Update Game Mode Completion, Time Taken
                        int currentLevelSelected = GamePlayerInfo.CurrentLevelSelected;
                        // The int cast drops the fraction, so an elapsed time of 83.9 s is saved
                        // as 83 s.
                        int currentLevelTime = (int)m_levelTimeElapsed;

                        // Saves the completion and time for the selected level and day/night
                        // sub-mode. The returned value, whether this was a best time, is kept for
                        // later screens.
                        m_gotBestTimeThisLevel = GamePlayerInfo.UpdateQuestModeLevelWon(currentLevelSelected, currentLevelTime,
                            currentSelectedModeNight, m_isMiniGameLevel);

                        // check whether game ended or level ended
                        if ((GamePlayerInfo.QuestModeCompleted == true) &&
                            (GamePlayerInfo.CurrentLevelSelected >= GamePlayerInfo.TotalQuestLevels))
                        {
                            // The sub-mode counts as finished only when quest mode is flagged
                            // complete and the selected level is the last or a later one. Any
                            // other win goes to WON_LEVEL.
                            SetState(GameState.FINISHED_SUB_MODE_IN_GAME);
                        }
                        else
                        {
                            SetState(GameState.WON_LEVEL);
                        }

                        // A night level won without the hero hiding in this quest level earns the
                        // no-hiding achievement, unless it was already earned.
                        if (m_levelInfo.nightMode == true && m_hidInHidingSpotInThisQuestLevel == false)
                        {
                            if (m_achievementsInfo.IsAchievementMade(Achievement.FINISHED_NIGHT_MODE_LEVEL_WITHOUT_HIDING) == false)
                            {
                                m_achievementsInfo.UpdateAchievementInfo(Achievement.FINISHED_NIGHT_MODE_LEVEL_WITHOUT_HIDING);
                            }
                        }

                        m_achievementsInfo.CheckQuestLevelAchievements();
                    }
                }

                UpdateCurrentSessionInfo();
                return;
            }
        }
        else if (m_gameMode == GameMode.SURVIVAL)
        {
            // A survival round win follows the same two-phase animation flow as the quest win. It
            // does not set a session result or call UpdateCurrentSessionInfo.
            if (m_collectibleItemManager.LevelWon == true)
            {
                if (m_shownHeroLevelWinAnim == false)
                {
                    m_shownHeroLevelWinAnim = true;

                    // The looping game audio is changed through HandleLoopingGameAudio(false,
                    // true) before gameplay stops.
                    HandleLoopingGameAudio(false, true);

                    // Stop all updates and Disable teleportation
                    StopAllGameRelatedUpdates(true);
                    EnableTeleportation(false);

                    m_heroCharacter.Show(false, false);
                    m_heroCharacter.StopPowerupEffect();

                    m_heroWinLevelAnim.SetPos(m_heroCharacter.m_position);
                    m_completedShowingLevelWinAnimation = false;
                    m_heroWinLevelAnim.loopCycles = 3;
                    m_heroWinLevelAnim.PlayAnim();

                    AudioManager.StopLoopingSfx2();
                }

                else
                {
                    if (m_heroWinLevelAnim.IsAnimationCompleted() == true)
                    {
                        m_shownHeroLevelWinAnim = false;
                        m_shownHeroLevelWinAnimCount = 0;
                        m_completedShowingLevelWinAnimation = true;

                        // When the win animation has finished, the round ends and the
                        // completed-round counter goes up by one.
                        SetState(GameState.FINISHED_SURVIVAL_ROUND);

                        m_survivalRoundsCompleted++;
                    }
                }

                // Returning here skips the countdown, the power-up timers and the catch check for
                // every frame the round stays won.
                return;
            }
            else
            {
                
                // The countdown pauses while the time stopper is active or game time is paused
                // after a catch. The survival elapsed time counts up by the same delta.
                if ((m_stopGameTimer == false) && (m_pauseGameTime == false))
                {
                    float deltaTime = Time.deltaTime;

                    m_survivalRoundTimeElapsed += deltaTime;
                    m_levelTimer -= deltaTime;

                    if (m_levelTimer <= 0)
                    {
                        // The timer is clamped at zero so the HUD never shows a negative time.
                        m_levelTimer = 0;

                        // The time text is shown again because UpdateGameScores hides it on
                        // alternate half-seconds during the low-time warning blink.
                        m_dynTextLevelTime.Show(true);
                        HandleLoopingGameAudio(true, false);
                        AudioManager.SetMusicVolume(0.3f);
                        AudioManager.PlaySfx(SfxFile.TIME_UP_SURVIVAL);

                        // A time-up ends the whole survival game, not only the round. The result
                        // is saved, candies are reported, and the played-game count is bumped.
                        m_currentSessionLevelInfo.m_resultType = SessionResultType.TIME_UP;
                        UpdateCurrentSessionInfo();

                        SetState(GameState.FINISHED_SURVIVAL_GAME);

                        int candiesCollected = m_collectibleItemManager.CandiesCollected;
                        AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candiesCollected);

                        GameRatingManager.UpdateSurvivalGamePlayedCount();

                        // Returning skips the catch check, so the hero cannot also be caught on
                        // the frame time runs out.
                        return;
                    }
                }
            }
        }

        // check teleportation hat
        if (m_teleportationHatEnabled == true && m_storeManager.GetUpgradeTimeDuration(PowerupType.TELEPORTATION_HAT) != -1.0f)
        {
            m_inTeleportationHatTimeElapsed += Time.deltaTime;

            if (m_inTeleportationHatTimeElapsed >= m_storeManager.GetUpgradeTimeDuration(PowerupType.TELEPORTATION_HAT))
            {
                // teleportation time finished.
                EnableTeleportation(false);
            }
        }

        // handle time stopper effect
        if (m_stopGameTimer == true)
        {
            // Frames are counted while the time stopper is on. StopGameTimer(false) ends the
            // effect when the TIME_STOPPER duration is reached.
            m_gameTimerStoppedTimeElapsed += Time.deltaTime;

            if (m_gameTimerStoppedTimeElapsed >= m_storeManager.GetUpgradeTimeDuration(PowerupType.TIME_STOPPER))
            {
                StopGameTimer(false);
            }
        }

        // invincibility timer
        if (m_invincibilityEnabled == true)
        {
            if (m_pausedHeroAnimation == true)
            {
                // m_lifeLostAnim is updated directly here because the hero and monster animations
                // are paused during this phase.
                m_lifeLostAnim.Update();

                // When the life-lost animation reaches ENDED_LIFE_GAINED, hero and monster
                // animations resume and game time is unpaused.
                if (m_lifeLostAnim.CurrentAnimState == LifeAnimation.AnimState.ENDED_LIFE_GAINED)
                {
                    PauseHeroAnimation(false);
                    PauseAllMonsterAnimation(false);

                    m_heroCharacter.ChangeToIdleState();
                    // the monster that caught him walks on, out of its catching pose
                    AddMonster(m_monsterCaughtType).Character.ChangeToMovingState();
                    m_pauseGameTime = false;

                    // The hero blinks for the rest of the invincibility period. The blinking stops
                    // when INVINCIBILITY_TIME is reached below.
                    m_heroCharacter.StartBlinking(true);
                }
            }

            else
            {
                // Time counts only after the life-lost animation has ended, so the invincibility
                // period starts when play resumes.
                m_invincibilityTimeElapsed += Time.deltaTime;

                if (m_invincibilityTimeElapsed >= INVINCIBILITY_TIME)
                {
                    m_invincibilityTimeElapsed = 0;
                    m_invincibilityEnabled = false;
                    m_heroCharacter.StartBlinking(false);
                }
            }
        }

        // check if hero is caught
        if (GamePlayerInfo.GodMode == false && m_frozenMonstersInLevel == false && m_invincibilityEnabled == false)
        {
            if (IsHeroCaught())
            {
                if (m_gameMode == GameMode.SURVIVAL)
                {
                    // In survival each catch pauses game time and costs a life. A count of 0 still
                    // plays on, and the game is lost only below 0. For example, with 1 life the
                    // first catch leaves 0 and play continues, and the next catch leaves -1 and
                    // the level is lost.
                    m_pauseGameTime = true;
                    m_currentLives--;

                    if (m_currentLives >= 0)
                    {
                        AudioManager.PlaySfx(SfxFile.WITCH_SOUND);

                        // Pausing every animation freezes the scene while the life-lost animation
                        // is driven by the invincibility block above.
                        PauseAllMonsterAnimation(true);
                        PauseHeroAnimation(true);
                    }
                }

                // In quest mode any catch loses the level. In survival the level is lost only once
                // lives have gone negative.
                if ((m_gameMode == GameMode.QUEST) ||
                    (m_gameMode == GameMode.SURVIVAL && m_currentLives < 0))
                {
                    AudioManager.SetMusicVolume(0.3f);
                    AudioManager.PlaySfx(SfxFile.LEVEL_LOST);
                    HandleLoopingGameAudio(true, false);
                    SetState(GameState.LOST_LEVEL);

                    if (m_gameMode == GameMode.SURVIVAL)
                    {
                        GameRatingManager.UpdateSurvivalGamePlayedCount();
                    }

                    // The loss is saved to the session and the candy count is reported before the
                    // caught-by-monster achievement is recorded.
                    m_currentSessionLevelInfo.m_resultType = SessionResultType.LOST;
                    
                    UpdateCurrentSessionInfo();

                    int candiesCollected = m_collectibleItemManager.CandiesCollected;
                    AchievementsManager.CurrentAchievementsInfo.UpdateCandiesCollected(candiesCollected);

                    AchievementsManager.CurrentAchievementsInfo.UpdateAchievementInfo(Achievement.CAUGHT_BY_MONSTER);
                }
                else
                {
                    // In survival with lives left, invincibility is switched on. Following frames
                    // then skip this catch check and go through the invincibility block, which
                    // waits for the life-lost animation.
                    m_invincibilityEnabled = true;
                }
            }
        }

        // The night-mode lighting advances only on frames that did not return early above.
        UpdateNightModeStates();



    }

    /// <summary>
    /// Submits the current survival candy count, with the day/night sub-mode and orientation, to
    /// the survival records. When UpdateSurvivalModeGameWon reports a new best, the count is also
    /// recorded for the survival-candies achievement, and the method returns whether a new best was
    /// found.
    /// </summary>
    private bool CheckForHighScore()
    {
        bool currentSelectedModeNight = GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected ? true : false;

        bool found = GamePlayerInfo.UpdateSurvivalModeGameWon(m_collectibleItemManager.CandiesCollected, currentSelectedModeNight, m_levelInfo.levelOrientation);
        
        if (found == true)
        {
            m_achievementsInfo.UpdateAchievementInfo(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE, m_collectibleItemManager.CandiesCollected);
        }

        return found;
    }

    /// <summary>
    /// Updates text of the candidate scores and time elapsed in Game.
    /// </summary>
    private void UpdateGameScores()
    {
        // On the iPhone 5 reference device in vertical layout, an 88-unit offset is added to the
        // HUD Y positions below. In every other case the offset is zero.
        float specialFixedOffset = 0f;

        if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5)
        {
            if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
            {
                specialFixedOffset = 88f;
            }
        }

        // Quest Mode and Survival Mode
        bool currentSelectedModeNight = GamePlayerInfo.NIGHT_SUB_MODE == GamePlayerInfo.CurrentSubModeSelected ? true : false;

        // deltaTime stays zero unless the state is STARTED or TUTORIAL. This freezes the level
        // clock, the warning blink and the icon pulse in every other state.
        float deltaTime = 0;
        if (m_gameState == GameState.STARTED || m_gameState == GameState.TUTORIAL)
        {
            deltaTime = Time.deltaTime;
        }

        // The level clock stops once the level is won or while the time stopper is active.
        if ((null != m_collectibleItemManager) &&
            (m_collectibleItemManager.LevelWon == false) &&
            (m_stopGameTimer == false))
        {
            m_levelTimeElapsed += deltaTime;
        }

        Vector2 candyCaptionPos = Vector2.zero;
        Vector2 timeCaptionPos = Vector2.zero;

        // The captions sit at height − 24 + 4, so on a 640-high screen Y is 620. Candies sit left
        // of the centre and time sits right of it.
        int offsetY = 4;

        if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
        {
            candyCaptionPos.x = m_screenBounds.width * 0.5f - 155.0f;
            candyCaptionPos.y = m_screenBounds.height - 24.0f + offsetY;

            timeCaptionPos.x = m_screenBounds.width * 0.5f + 155.0f;
            timeCaptionPos.y = m_screenBounds.height - 24.0f + offsetY;
        }
        

        else
        {
            // The vertical layout uses narrower offsets around the centre and adds the iPhone 5
            // vertical offset to Y.
            candyCaptionPos.x = m_screenBounds.width * 0.5f - 95.0f;
            candyCaptionPos.y = m_screenBounds.height - 24.0f + offsetY + specialFixedOffset;

            timeCaptionPos.x = m_screenBounds.width * 0.5f + 120.0f;
            timeCaptionPos.y = m_screenBounds.height - 24.0f + offsetY + specialFixedOffset;

        }

        if (m_levelInfo != null)
        {
            if (m_gameMode == GameMode.QUEST)
            {
                // currentLevel is 1-based, so the best-time lookup uses currentLevel − 1. A stored
                // value equal to DefaultQuestTime is shown as "---" rather than as a time.
                int levelTime = GamePlayerInfo.GetQuestModeTime(m_levelInfo.currentLevel - 1, currentSelectedModeNight);
                string levelBestTimeString = GetTimeInMinutesAndSeconds(levelTime);
                string levelTimeBestInfo = " ";
                levelTimeBestInfo += (GamePlayerInfo.DefaultQuestTime == levelTime) ? "---" : levelBestTimeString;



                string timeStringInMinutes = GetTimeInMinutesAndSeconds(m_levelTimeElapsed);

                Vector2 levelTimeBestInfoPos = Vector2.zero;


                // In the horizontal layout the best-time X starts at SURVIVAL_MODE_TIME and is
                // then adjusted per device. The else-if chain applies only the first match. The
                // last iPhone 5 branch, which subtracts 102, runs only when the actual device is
                // none of WXGA, WSVGA or WVGA.
                if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
                {
                    levelTimeBestInfoPos.x = SURVIVAL_MODE_TIME;  // stopw width.
                    levelTimeBestInfoPos.y = m_screenBounds.height - 22.0f;

                    if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) ||
                    (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA))
                    {
                        // On iPad reference devices the candy and time captions also move 50 units
                        // right, on top of the base layout.
                        levelTimeBestInfoPos.x += 40;
                        candyCaptionPos.x += 50;
                        timeCaptionPos.x += 50;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
                    {
                        levelTimeBestInfoPos.x += 5;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
                    {
                        levelTimeBestInfoPos.x -= 7;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WVGA)
                    {
                        levelTimeBestInfoPos.x -= 25;
                    }

                    else if( (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5) ||
                             (DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) )
                    {
                        levelTimeBestInfoPos.x -= (125 - 23);
                    }
                }


                else
                {
                    // In the vertical layout the best-time text starts right after the trophy
                    // icon's width.
                    levelTimeBestInfoPos.x = m_bestTrophyIcon.width;
                    levelTimeBestInfoPos.y = m_screenBounds.height - 22.0f + specialFixedOffset;

                    if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) ||
                        (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA))
                    {
                        levelTimeBestInfoPos.x -= 30;
                    }


                }


                // Quest mode shows collected candies against the level total, for example "7/20".
                m_dynTextCandiesCollected.Write("" + m_collectibleItemManager.CandiesCollected + "/" +
                  m_collectibleItemManager.m_totalCandiesToCollectThisLevel, candyCaptionPos.x, candyCaptionPos.y, 
                  78, gtTextAlignment.Left, 1.0f);
                m_dynTextLevelTime.Write(timeStringInMinutes, timeCaptionPos.x, timeCaptionPos.y,
                    78, gtTextAlignment.Left, 1.0f);

                float offsetX = 0;
                // Mini-game levels shift the best-time text 10 units to the right.
                if (m_isMiniGameLevel)
                {
                    offsetX = 10.0f;
                }

                m_dynTextLevelTimeBestInfo.Write(levelTimeBestInfo,
                    levelTimeBestInfoPos.x + offsetX, levelTimeBestInfoPos.y, 78,gtTextAlignment.Left, 1.0f);
            }
            else if (m_gameMode == GameMode.SURVIVAL)
            {
                Vector2 topLeftPos = Vector2.zero;

                Vector2 livesCaptionPos = Vector2.zero;
                
                string stringInMinutesAndSeconds = GetTimeInMinutesAndSeconds(m_levelTimer);
                // The survival best score is shown as a plain number.
                string highScoreText = string.Empty + CurrentSurvivalModeBestScore;

                if (m_levelInfo.levelOrientation == LevelOrientation.HORIZONTAL)
                {
                    topLeftPos.x = 70.0f;
                    // The chained assignment gives the best-score and lives captions the same Y.
                    topLeftPos.y = livesCaptionPos.y = m_screenBounds.height - 22.0f;

                    livesCaptionPos.x = 475.0f;

                    // The iPad adjustment is a separate if, not part of the iPhone 5 else-if chain
                    // that follows, so an iPad reference can never also match those iPhone
                    // branches.
                    if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) ||
                    (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA))
                    {
                        topLeftPos.x += 50;
                        candyCaptionPos.x += 50;
                        timeCaptionPos.x += 50;
                    }

                    if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
                    {
                        topLeftPos.x += 10;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
                    {
                        topLeftPos.x -= 10;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WVGA)
                    {
                        topLeftPos.x -= 58;
                    }

                    else if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5) ||
                             (DeviceManager.Instance.CurrentReferenceDevice == Device.IOS_UNKNOWN_OR_NEW) )
                    {
                        topLeftPos.x -= (125 - 23);
                    }

                }

                else
                {
                    // The vertical survival layout starts the best score at SURVIVAL_MODE_TIME.
                    // Its own device chain uses different offsets from the horizontal one.
                    topLeftPos.x = SURVIVAL_MODE_TIME;                   // For st-watch
                    topLeftPos.y = livesCaptionPos.y = m_screenBounds.height - 20.0f + specialFixedOffset;

                    livesCaptionPos.x = 325.0f;

                    if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WXGA)
                    {
                        topLeftPos.x += 5;
                    }

                    else if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && DeviceManager.Instance.ActualDevice == Device.WSVGA)
                    {
                        topLeftPos.x -= 7;
                    }

                    else if ((DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD) ||
                        (DeviceManager.Instance.CurrentReferenceDevice == Device.IPAD_RETINA))
                    {
                        topLeftPos.x -= 35;
                    }
                }

                // These shifts apply to both orientations after the device adjustments.
                livesCaptionPos.x += 20;
                timeCaptionPos.x += 40;
                candyCaptionPos.x -= 10;

                // Survival shows only the collected count, with no total.
                m_dynTextCandiesCollected.Write(string.Empty + m_collectibleItemManager.CandiesCollected,
                    candyCaptionPos.x, candyCaptionPos.y, 78, gtTextAlignment.Left, 1.0f);

                bool showText = false;

                // The warning phase runs while remaining time is at or below SURVIVAL_WARNING_TIME
                // during play. The looping TIME_END sound starts once, guarded by
                // m_playingWarningTimerSound.
                if (m_levelTimer <= SURVIVAL_WARNING_TIME && m_gameState == GameState.STARTED)
                {
                    if (m_playingWarningTimerSound == false)
                    {
                        m_playingWarningTimerSound = true;
                        AudioManager.PlaySfxWithLoop(SfxLoopingFile.TIME_END);
                    }

                    // The time text blinks on a one-second cycle: visible from 0 to 0.5 s, hidden
                    // from 0.5 to 1.0 s, then the timer resets and the text shows again. For
                    // example, an elapsed value of 0.7 s hides the text.
                    m_levelWarningTimeElapsed += deltaTime;

                    if (m_levelWarningTimeElapsed >= 0.0f && m_levelWarningTimeElapsed < 0.5f)
                    {
                        showText = true;
                    }

                    else if (m_levelWarningTimeElapsed >= 0.5f && m_levelWarningTimeElapsed < 1.0f)
                    {
                        showText = false;
                    }

                    else if (m_levelWarningTimeElapsed >= 1.0f)
                    {
                        m_levelWarningTimeElapsed = 0;
                        showText = true;
                    }


                    // The time icon scale ping-pongs between FLICKER_TIME_7 and 1.0, changing by
                    // one unit per second. For example, 0.95 plus a delta of 0.1 gives 1.05, which
                    // is clamped to 1.0 and turns the direction downward.
                    if (m_timeScaleUp == true)
                    {
                        m_timeIconCurrentScaleValue += deltaTime;
                    }
                    else
                    {
                        m_timeIconCurrentScaleValue -= deltaTime;
                    }

                    if (m_timeScaleUp == true && m_timeIconCurrentScaleValue >= 1.0f)
                    {
                        m_timeIconCurrentScaleValue = 1.0f;
                        m_timeScaleUp = false;
                    }

                    else if (m_timeScaleUp == false && m_timeIconCurrentScaleValue <= FLICKER_TIME_7)
                    {
                        m_timeIconCurrentScaleValue = FLICKER_TIME_7;
                        m_timeScaleUp = true;
                    }

                    m_spriteHudTimeIcon.SetScale(m_timeIconCurrentScaleValue);

                }
                else
                {
                    // Outside the warning phase, the warning loop is stopped once, the text is
                    // kept visible and the icon returns to full scale.
                    if (m_playingWarningTimerSound == true)
                    {
                        m_playingWarningTimerSound = false;
                        AudioManager.StopLoopingSfx();
                    }

                    showText = true;
                    m_spriteHudTimeIcon.SetScale(1.0f);
                }

                

                m_dynTextLevelTime.Write(stringInMinutesAndSeconds, timeCaptionPos.x, timeCaptionPos.y,
                    78, gtTextAlignment.Left, 1.0f);
                m_dynTextLevelTime.Show(showText);

                m_dynTextSurvivalBestScore.Write(highScoreText, topLeftPos.x, topLeftPos.y,
                     78, gtTextAlignment.Left, 1.0f);

                // Lives are shown as "x" plus the count. After the final catch the count is -1, so
                // negative values show as "x0".
                string livesInString = "x";
                if (m_currentLives < 0)
                {
                    livesInString += "0";
                }
                else
                {
                    livesInString += m_currentLives;
                }

                m_dynLivesText.Write(livesInString, livesCaptionPos.x, livesCaptionPos.y,
                    78, gtTextAlignment.Left, 1.0f);
            }
        }
    }


    /// <summary>
    /// Assigning the state is the only thing this does. The next UpdateNightModeStates call acts on
    /// the new state.
    /// </summary>
    private void SetNightModeState(NightModeState state)
    {
        m_nightModeState = state;
    }

    /// <summary>
    /// Only night levels, or a null m_levelInfo, reach the state machine. One cycle runs SHOW →
    /// WAIT → FLICKER → HIDE → WAIT → FADE_IN → SHOW. m_nightModeStateIndex counts the
    /// CHANGE_NIGHT_STATE steps from 1 to 4 to choose the next state.
    /// </summary>
    private void UpdateNightModeStates()
    {
        if (m_levelInfo != null && m_levelInfo.nightMode == false)
            return;

        switch (m_nightModeState)
        {
            case NightModeState.NONE:
                break;

            case NightModeState.INITIALISE:
                {
                    // INITIALISE clears the timers and the step index, then starts the cycle at
                    // SHOW on the next frame.
                    m_nightModeEffectTimeElapsed = 0;
                    m_nightModeWaitTime = 0;
                    m_nightModeStateIndex = 0;
                    m_nightModeState = NightModeState.SHOW;
                }
                break;

            case NightModeState.SHOW:
                {
                    m_nightModeEffectTimeElapsed = 0;

                    // generate a random time to stay shown
                    int randomIndex = UnityEngine.Random.Range(0, NIGHT_MODE_LIGHT_ON_TIME.Length);
                    // SHOW picks a random lit duration from NIGHT_MODE_LIGHT_ON_TIME. Range(0,
                    // Length) with int arguments excludes Length, so the index is always valid.
                    m_nightModeWaitTime = NIGHT_MODE_LIGHT_ON_TIME[randomIndex];

                    // Resetting the step index here is what makes the cycle repeat. The flicker
                    // bookkeeping is also cleared so the next flicker ends by advancing the cycle.
                    m_nightModeStateIndex = 0;
                    m_nightModeOverlayAlpha = 0.0f;

                    m_nightModeStateBeforeFlicker = NightModeState.NONE;
                    m_nightModeFlickerEffectDone = false;
                    m_nightModeFlickerTimeElapsed = 0;

                    if (m_nightModeOverlayList != null)
                    {
                        foreach (NightModeOverlaySprite overlay in m_nightModeOverlayList)
                        {
                            // An overlay alpha of 0 makes the darkness overlays fully transparent
                            // for the lit period.
                            overlay.SetAlpha(0.0f);
                        }
                    }
                    m_nightModeState = NightModeState.WAIT;
                }
                break;


            case NightModeState.HIDE:
                {
                    m_nightModeEffectTimeElapsed = 0;

                    // generate a random time to stay hidden
                    int randomIndex = UnityEngine.Random.Range(0, NIGHT_MODE_LIGHT_OFF_TIME.Length);
                    // HIDE picks a random dark duration and makes the overlays fully opaque.
                    m_nightModeWaitTime = NIGHT_MODE_LIGHT_OFF_TIME[randomIndex];

                    if (m_nightModeOverlayList != null)
                    {
                        foreach (NightModeOverlaySprite overlay in m_nightModeOverlayList)
                        {
                            overlay.SetAlpha(1.0f);
                        }
                    }

                    m_nightModeState = NightModeState.WAIT;

                }
                break;


            case NightModeState.WAIT:
                {
                    // WAIT only counts time. Its elapsed value was reset to 0 by SHOW or HIDE, and
                    // once it reaches the chosen wait time the state moves on.
                    m_nightModeEffectTimeElapsed += Time.deltaTime;

                    if (m_nightModeEffectTimeElapsed >= 0 && m_nightModeEffectTimeElapsed < m_nightModeWaitTime)
                    {

                    }

                    else
                    {
                        m_nightModeState = NightModeState.CHANGE_NIGHT_STATE;
                    }
                }
                break;

            case NightModeState.CHANGE_NIGHT_STATE:
                {
                    // Each visit increments the step index. Index 1 leads to FLICKER, 2 to HIDE, 3
                    // to FADE_IN (with its timer reset) and 4 to SHOW.
                    m_nightModeStateIndex++;

                    if (m_nightModeStateIndex == 1)
                    {
                        m_nightModeState = NightModeState.FLICKER_STATE;
                    }

                    else if (m_nightModeStateIndex == 2)
                    {
                        m_nightModeState = NightModeState.HIDE;
                    }

                    else if (m_nightModeStateIndex == 3)
                    {
                        m_nightModeFadeTimeElapsed = 0;
                        m_nightModeState = NightModeState.FADE_IN;
                    }

                    else if (m_nightModeStateIndex == 4)
                    {
                        m_nightModeState = NightModeState.SHOW;
                    }
                }
                break;

            case NightModeState.FADE_OUT:
                {
                    m_nightModeFadeTimeElapsed += Time.deltaTime;

                    // Linear 0.5 s fade. For example, at 0.2 s the alpha is 0.4.
                    if (m_nightModeFadeTimeElapsed < 0.5f)
                    {
                        // The overlay alpha rises from 0 to 1 over 0.5 s. Once 0.5 s is reached it
                        // is fixed at 1 and the next step is taken.
                        m_nightModeOverlayAlpha = m_nightModeFadeTimeElapsed / 0.5f;
                    }

                    else
                    {
                        m_nightModeOverlayAlpha = 1.0f;
                        m_nightModeState = NightModeState.CHANGE_NIGHT_STATE;
                    }

                    if (m_nightModeOverlayList != null)
                    {
                        foreach (NightModeOverlaySprite overlay in m_nightModeOverlayList)
                        {
                            overlay.SetAlpha(m_nightModeOverlayAlpha);
                        }
                    }

                }
                break;


            case NightModeState.FADE_IN:
                {
                    m_nightModeFadeTimeElapsed += Time.deltaTime;

                    if (m_nightModeFadeTimeElapsed < 0.5f)
                    {
                        // FADE_IN runs the opposite ramp, taking alpha from 1 to 0 over 0.5 s. For
                        // example, at 0.2 s the factor is 0.4 and the alpha is 0.6.
                        float factor = m_nightModeFadeTimeElapsed / 0.5f;
                        m_nightModeOverlayAlpha = 1.0f - factor;
                    }

                    else
                    {
                        m_nightModeOverlayAlpha = 0.0f;
                        m_nightModeState = NightModeState.CHANGE_NIGHT_STATE;
                    }

                    if (m_nightModeOverlayList != null)
                    {
                        foreach (NightModeOverlaySprite overlay in m_nightModeOverlayList)
                        {
                            overlay.SetAlpha(m_nightModeOverlayAlpha);
                        }
                    }
                }
                break;


            case NightModeState.FLICKER_STATE:
                {
                    m_nightModeFlickerTimeElapsed += Time.deltaTime;

                    float curOpacity = 0;

                    // The flicker switches opacity by elapsed time. It is 1 in [0, FLICKER_TIME_1)
                    // and [FLICKER_TIME_2, 0.3), and 0 in [FLICKER_TIME_1, FLICKER_TIME_2) and
                    // [0.3, FLICKER_TIME_4).
                    if ((m_nightModeFlickerTimeElapsed >= FLICKER_TIME_1 && m_nightModeFlickerTimeElapsed < FLICKER_TIME_2) ||
                        (m_nightModeFlickerTimeElapsed >= 0.3f && m_nightModeFlickerTimeElapsed < FLICKER_TIME_4))
                    {
                        curOpacity = 0;
                    }

                    else if ((m_nightModeFlickerTimeElapsed >= 0.0f && m_nightModeFlickerTimeElapsed < FLICKER_TIME_1) ||
                        (m_nightModeFlickerTimeElapsed >= FLICKER_TIME_2 && m_nightModeFlickerTimeElapsed < 0.3f))
                    {
                        curOpacity = 1.0f;
                    }

                    else
                    {
                        // Any other elapsed time ends the flicker. The opacity goes back to the
                        // stored overlay alpha and the flicker timer resets.
                        curOpacity = m_nightModeOverlayAlpha;
                        m_nightModeFlickerTimeElapsed = 0;

                        // With no saved state the flicker advances the cycle through
                        // CHANGE_NIGHT_STATE. Otherwise it returns to the saved state, which is
                        // then cleared.
                        if (m_nightModeStateBeforeFlicker == NightModeState.NONE)
                        {
                            m_nightModeState = NightModeState.CHANGE_NIGHT_STATE;
                        }

                        else
                        {
                            m_nightModeState = m_nightModeStateBeforeFlicker;
                        }

                        m_nightModeStateBeforeFlicker = NightModeState.NONE;
                        m_nightModeFlickerEffectDone = true;
                    }

                    if (m_nightModeOverlayList != null)
                    {
                        foreach (NightModeOverlaySprite overlay in m_nightModeOverlayList)
                        {
                            overlay.SetAlpha(curOpacity);
                        }
                    }

                }

                break;

        }
    }


    /// <summary>
    /// Checks if the character is in front of any door or not.
    /// </summary>
    /// <returns>The if character is in front of door.</returns>
    private bool CheckIfCharacterIsInFrontOfDoor(ref int nWhichDoor)
    {
        // Returns true only when the hero's position lies inside a door's sprite rectangle on the
        // hero's current floor. In that case nWhichDoor is set to that door's index and the first
        // match wins. When no door matches, nWhichDoor is left unchanged.
        bool bFrontOfDoor = false;

        if (null != m_heroCharacter)
        {
            float specialFixedOffset = 0;

            if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5)
            {
                if (m_levelInfo.levelOrientation == LevelOrientation.VERTICAL)
                {
                    // The same iPhone 5 vertical offset used by the HUD shifts the door row down
                    // so it matches the drawn layout.
                    specialFixedOffset = 88f;
                }
            }

            Vector2 dimens = gtSpriteManager.GetSpriteDimension((int)SpriteSheet.GAME_ASSETS, "Door/door");

            // The floor's Y is found from the top of all floors less SURVIVAL_MODE_TIME, then
            // stepping down one FLOOR_HEIGHT per floor below. For example, with 3 floors and the
            // hero on floor 2, deltaY is 3·FLOOR_HEIGHT − SURVIVAL_MODE_TIME − FLOOR_HEIGHT.
            float heroYfloor = ((FLOOR_HEIGHT * m_levelInfo.floorsInLevel) - SURVIVAL_MODE_TIME);
            float deltaY = heroYfloor - ((m_heroCharacter.m_currentFloor - 1) * FLOOR_HEIGHT) - specialFixedOffset;

            // m_currentFloor is 1-based, so the floor list is indexed with m_currentFloor − 1.
            FloorInfo floor = m_levelInfo.floorInfoList[m_heroCharacter.m_currentFloor - 1];
            for (int i = 0; i < floor.doorsInFloor; i++)
            {
                Vector2 doorPos = GetDoorPosition(i, 
                    floor.doorPositionsInFloor,
                    deltaY, m_levelInfo.levelOrientation);

                // The door rectangle is centred on the door position and sized from the door
                // sprite.
                if (new Rect(doorPos.x - (dimens.x * 0.5f), doorPos.y - (dimens.y * 0.5f), dimens.x, dimens.y).Contains(m_heroCharacter.m_position) == true)
                {
                    // A hero looking left counts only at or left of the door's centre, and a hero
                    // looking right only at or right of it.
                    if ((m_heroCharacter.LookDirection == LookDirection.LEFT && m_heroCharacter.m_position.x <= doorPos.x) ||
                        (m_heroCharacter.LookDirection == LookDirection.RIGHT && m_heroCharacter.m_position.x >= doorPos.x))
                    {
                        bFrontOfDoor = true;
                        nWhichDoor = i;
                        break;
                    }
                }
            }
        }

        return bFrontOfDoor;
    }


    /// <summary>
    /// Checks if character takes candy or not, if candy taken increments current available candies
    /// count to collect in this level.
    /// </summary>
    /// <returns>The if character takes candy.</returns>
    private bool CheckIfCharacterTakesCandy()
    {
        // At most one candy is collected per call. The loop breaks after the first pickup, which
        // also keeps the index valid after RemoveCandyFromPool(i) changes the list.
        bool bTakesCandy = false;

        if (null != m_heroCharacter)
        {
            // The hero's hit box is the current sprite's size, centred on the hero position.
            Rect characterRect = new Rect(m_heroCharacter.m_position.x - (m_heroCharacter.m_spriteToUse.width * 0.5f),
                m_heroCharacter.m_position.y - (m_heroCharacter.m_spriteToUse.height * 0.5f),
                m_heroCharacter.m_spriteToUse.width,
                m_heroCharacter.m_spriteToUse.height);

            List<CollectibleItem> candyList = m_collectibleItemManager.CandiesList;
            for (int i = 0; i < candyList.Count; i++)
            {
                CollectibleItem ci = candyList[i];
                // Only candies with Available false, in VISIBLE state, on the hero's floor are
                // tested. ci.m_floor is 0-based, so it is compared with m_currentFloor − 1.
                if (ci.Available == false && ci.m_floor == (m_heroCharacter.m_currentFloor - 1) && (ci.m_state == CollectibleState.VISIBLE))
                {
                    Vector2 position = ci.m_position;
                    Vector2 dimens = new Vector2(ci.m_sprite.width, ci.m_sprite.height);

                    Rect candyRect = new Rect(position.x - (dimens.x * 0.5f), position.y - (dimens.y * 0.5f), dimens.x, dimens.y);

                    if (RectRectIntersect(characterRect, candyRect) == true)
                    {
                        // The collect effect plays only if GetEffectAsset returns an asset. The
                        // asset is marked unavailable after it starts.
                        EffectAsset eff = GetEffectAsset(EffectType.CANDY_COLLECTED, false, false, 50);
                        if (eff != null)
                        {
                            Effect ef = eff.Effect;
                            ef.SetPosition(position);
                            ef.Play();
                            eff.Available = false;
                        }

                        m_collectibleItemManager.RemoveCandyFromPool(i);
                        AudioManager.PlaySfx(SfxFile.CANDY_TAKEN);

                        if (m_gameMode == GameMode.SURVIVAL)
                        {
                            // Each survival candy adds 3 s to the countdown and spawns floating
                            // text. The float 3.0f formats as "3", so the text reads "+3 secs".
                            AddTime(3.0f);

                            GameObject obj = (GameObject)Instantiate(m_timedTextPrefab);
                            obj.name = "Timed Text - Points Added";

                            TimedText tText = (TimedText)obj.GetComponent("TimedText");

                            string text = "+" + 3.0f + " secs";
                            tText.SetText(text, FontName.HELP_FONT, position, 76, Color.white, 1.0f,
                                TimedText.MovementDirection.UP, gtTextAlignment.Left);

                            // The pickup counter is compared with two score targets, and each
                            // achievement is recorded the first time its target is reached.
                            m_scoredInSurvivalWithoutPowerups++;

                            if (m_achievementsInfo.IsAchievementMade(Achievement.SCORED_TARGET_1_IN_SURVIVAL_WITHOUT_USING_POWERUPS) == false &&
                                m_scoredInSurvivalWithoutPowerups >= AchievementsInfo.SURVIVAL_MODE_SCORE_WITHOUT_POWERUPS_TARGET_1)
                            {
                                m_achievementsInfo.UpdateAchievementInfo(Achievement.SCORED_TARGET_1_IN_SURVIVAL_WITHOUT_USING_POWERUPS);
                            }

                            if (m_achievementsInfo.IsAchievementMade(Achievement.SCORED_TARGET_2_IN_SURVIVAL_WITHOUT_USING_POWERUPS) == false &&
                                m_scoredInSurvivalWithoutPowerups >= AchievementsInfo.SURVIVAL_MODE_SCORE_WITHOUT_POWERUPS_TARGET_2)
                            {
                                m_achievementsInfo.UpdateAchievementInfo(Achievement.SCORED_TARGET_2_IN_SURVIVAL_WITHOUT_USING_POWERUPS);
                            }

                            
                            // CheckForHighScore sits on the left of the &&, so it runs and submits
                            // the score on every survival pickup. The trophy effect and high-score
                            // sound play only the first time a new best is found in this level.
                            if (CheckForHighScore() == true && m_beatenHighScoreThisLevel == false)
                            {
                                m_beatenHighScoreThisLevel = true;

                                // High Score Occured ;)
                                EffectAsset effHigh = GetEffectAsset(EffectType.CANDY_COLLECTED, false, false, 80);
                                if (effHigh != null)
                                {
                                    Effect ef = effHigh.Effect;
                                    // The celebration effect is placed on the best-score trophy
                                    // icon, not on the candy.
                                    ef.SetPosition(m_bestTrophyIcon.GetPos());
                                    ef.Play();
                                    effHigh.Available = false;
                                }

                                AudioManager.PlaySfx(SfxFile.HIGH_SCORE);
                            }
                        }

                        // Outside mini-game levels, a candy taken while a power-up is in use is
                        // counted toward that power-up.
                        if (m_isMiniGameLevel == false)
                        {
                            if (m_heroCharacter.IsPowerupTakenInUse() == true)
                            {
                                m_heroCharacter.UpdateCandiesCollectedDuringPowerupTaken();
                            }
                        }


                        bTakesCandy = true;

                        break;
                    }
                }
            }
        }

        return bTakesCandy;
    }

}
