/*
 * Keeps the player's achievement progress: nine running counters, plus an unlocked flag and a
 * notification-shown flag for each of 35 achievements, stored together in one binary file. Game
 * code reports events through UpdateAchievementInfo or CheckQuestLevelAchievements. The counters
 * are raised, compared against thresholds, and each newly reached achievement is unlocked through
 * SetAchievementDoneAndShowNotification, which queues a notification and saves at once. After the
 * notification has been displayed, SetNotificationShownFor records it, saves, and reports the
 * achievement to the game center integrator. CheckForAchievementNotificationsToBeShown lists
 * achievements that are unlocked but still waiting for a notification.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsInfo
{
    /// <summary>
    /// Sets the length of both flag arrays and how many flags are written and read per array. An
    /// Achievement value is used directly as an index, so valid indices run from 0 to 34. The
    /// achievements screen keeps its own copy of this count.
    /// </summary>
    private const int m_maxAchievements = 35;
	
	/// <summary>
	/// These public thresholds are not read anywhere in this class.
	/// </summary>
	public static float STAYING_IN_HIDING_SPOT_DURATION = 60.0f;
	public static int MAX_CANDIES_TO_COLLECT_IN_CANDY_RUSH_MODE = 8;
	public static int MAX_CANDIES_TO_COLLECT_IN_MONSTER_COSTUME_MODE = 8;
	public static int MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1 = 2;
	public static int MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2 = 4;
	public static int MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1 = 2;
	public static int MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2 = 3;
	public static int SURVIVAL_MODE_SCORE_WITHOUT_POWERUPS_TARGET_1 = 25;
	public static int SURVIVAL_MODE_SCORE_WITHOUT_POWERUPS_TARGET_2 = 50;
    /// <summary>
    /// On both save and load this name is joined to the documents path with a slash.
    /// </summary>
    private static string ACHIEVEMENTS_INFO_FILE = "achievements.dat";
	/// <summary>
	/// Each powerup counter stops rising at this value. The same value is the count that unlocks
	/// the matching X-times achievement.
	/// </summary>
	private static int MAX_CANDY_RUSH_POWERUP_COLLECTED = 10;
	private static int MAX_MONSTER_COSTUME_POWERUP_COLLECTED = 10;
	private static int MAX_CANDY_BASKET_POWERUP_COLLECTED = 10;
	/// <summary>
	/// The survival thresholds are compared against the candy count of a single run passed in data,
	/// not against m_totalCandyCollected.
	/// </summary>
	private static int SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_1 = 50;
	private static int SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_2 = 100;
	private static int SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_3 = 150;
	private static int SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_4 = 200;
	private static int SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_5 = 250;
	/// <summary>
	/// CAUGHT_TARGET_2 also caps m_playerCaughtCount.
	/// </summary>
	private static int CAUGHT_TARGET_1 = 5;
	private static int CAUGHT_TARGET_2 = 10;
	private static int MAX_SPIDER_CLICKED_TARGET = 10;
	/// <summary>
	/// Ceiling applied to the lifetime candy total in UpdateCandiesCollected.
	/// </summary>
	private static int MAX_CANDY_COLLECTED = 99999;
	
    /// <summary>
    /// These nine counters are written and read in exactly this order. Any change to the fields or
    /// their order must be made in SaveInfoToFile and LoadInfoFromFile together, or existing files
    /// will be read misaligned.
    /// </summary>
    public int m_survivalModeScoreWithoutUsingPowerups = 0;
	public int m_consecutiveMatchesMadeInMatchTwoGame = 0;
	public int m_consecutiveMatchesMadeInMatchThreeGame = 0;
	public int m_totalCandyRushPowerupCollected = 0;
	public int m_totalMonsterCostumePowerupCollected = 0;
	public int m_totalCandyBasketPowerupCollected  = 0;
	public int m_totalCandyCollected = 0;
	public int m_playerCaughtCount = 0;
	private int m_squishedSpiderCount = 0;
	
    /// <summary>
    /// Both arrays are indexed by (int)Achievement. The first marks unlocks; the second marks
    /// unlocks whose notification has already been displayed.
    /// </summary>
    private bool[] m_achievementsCompleted = new bool[m_maxAchievements];
    private bool[] m_shownAchievementNotification = new bool[m_maxAchievements];
	
	/// <summary>
	/// Set whenever an event is reported, an achievement unlocks or a notification is marked shown.
	/// Nothing in this class clears it.
	/// </summary>
	public bool m_updatedAchievementInfo = false;

	/// <summary>
	/// Zeroes only the counters. The unlock and notification flags are left as they are, and
	/// nothing is saved.
	/// </summary>
	public void ResetData()
	{
		m_survivalModeScoreWithoutUsingPowerups = 0;
		m_consecutiveMatchesMadeInMatchTwoGame = 0;
		m_consecutiveMatchesMadeInMatchThreeGame = 0;
		m_totalCandyRushPowerupCollected = 0;
		m_totalMonsterCostumePowerupCollected = 0;
		m_totalCandyBasketPowerupCollected  = 0;
		m_totalCandyCollected = 0;
		m_playerCaughtCount = 0;
		m_squishedSpiderCount = 0;
	}

    /// <summary>
    /// Clears the counters and both flag arrays, then overwrites the file so the reset persists.
    /// </summary>
    public void ResetAllAchievements()
    {
		ResetData();
        for (int i = 0; i < m_maxAchievements; i++)
        {
            m_achievementsCompleted[i] = false;
            m_shownAchievementNotification[i] = false;
        }
        SaveInfoToFile();
    }

    /// <summary>
    /// Creates the documents folder if it is missing, so the first save can open its file, then
    /// loads the saved state or creates it.
    /// </summary>
    public AchievementsInfo()
    {
        string path = string.Empty;
		path = FileUtils.GetAndroidDocumentsPath();
        if (Directory.Exists(path) == false)
        {
            DirectoryInfo dirInfo = Directory.CreateDirectory(path);
            if (dirInfo.Exists)
            {
            }
        }
        LoadInfoFromFile();
    }

    /// <summary>
    /// Writes nine Int32 counters (36 bytes), then 35 completed flags and 35 shown flags of one
    /// byte each, 106 bytes in all. FileMode.Create truncates any earlier file.
    /// </summary>
    public void SaveInfoToFile()
    {
        string path = string.Empty;
		path = FileUtils.GetAndroidDocumentsPath();
        string fileName = path + "/" + ACHIEVEMENTS_INFO_FILE;
        FileStream file = new FileStream(fileName, FileMode.Create);
        if (file != null)
        {
            BinaryWriter writer = new BinaryWriter(file);
            if (writer != null)
            {
                writer.Write(m_survivalModeScoreWithoutUsingPowerups);
				writer.Write(m_consecutiveMatchesMadeInMatchTwoGame);
				writer.Write(m_consecutiveMatchesMadeInMatchThreeGame);
				writer.Write(m_totalCandyRushPowerupCollected);
				writer.Write(m_totalMonsterCostumePowerupCollected);
				writer.Write(m_totalCandyBasketPowerupCollected);
				writer.Write(m_totalCandyCollected);
				writer.Write(m_playerCaughtCount);
				writer.Write(m_squishedSpiderCount);
				
                for (int i = 0; i < m_maxAchievements; i++)
                {
                    writer.Write(m_achievementsCompleted[i]);
                }

                for (int i = 0; i < m_maxAchievements; i++)
                {
                    writer.Write(m_shownAchievementNotification[i]);
                }

                // Closing the writer also flushes and closes the underlying FileStream.
                writer.Close();
            }
        }

        DisplaySavedInfo();
        DisplayAchievementsInfo();
    }

    /// <summary>
    /// If the file exists, the counters and flags are read back in the order they were written.
    /// Otherwise the counters are zeroed and a fresh file is written.
    /// </summary>
    public void LoadInfoFromFile()
    {
        string path = FileUtils.GetiPhoneDocumentsPath();
        string fileName = path + "/" + ACHIEVEMENTS_INFO_FILE;
        if (File.Exists(fileName))
        {
            FileStream file = new FileStream(fileName, FileMode.Open);
            if (file != null)
            {
                BinaryReader reader = new BinaryReader(file);
                if (reader != null)
                {
                    // A short file makes ReadInt32 or ReadBoolean throw EndOfStreamException. The
                    // finally block still closes the reader, but the exception propagates, and
                    // fields read before it keep their new values.
                    try
                    {
                    m_survivalModeScoreWithoutUsingPowerups = reader.ReadInt32();
					m_consecutiveMatchesMadeInMatchTwoGame = reader.ReadInt32();
					m_consecutiveMatchesMadeInMatchThreeGame = reader.ReadInt32();
					m_totalCandyRushPowerupCollected = reader.ReadInt32();
					m_totalMonsterCostumePowerupCollected = reader.ReadInt32();
					m_totalCandyBasketPowerupCollected = reader.ReadInt32();
					m_totalCandyCollected = reader.ReadInt32();
					m_playerCaughtCount = reader.ReadInt32();
					m_squishedSpiderCount = reader.ReadInt32();

                    for (int i = 0; i < m_maxAchievements; i++)
                    {
                        m_achievementsCompleted[i] = reader.ReadBoolean();
                    }

                    for (int i = 0; i < m_maxAchievements; i++)
                    {
                        m_shownAchievementNotification[i] = reader.ReadBoolean();
                    }

                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
            DisplaySavedInfo();
            DisplayAchievementsInfo();
        }
        else
        {
            // With no file yet, the flag arrays are still false from field initialisation, so only
            // the counters need zeroing before the first save.
            ResetData();
            SaveInfoToFile();
        }
    }
	
	/// <summary>
	/// Adds to the lifetime candy total, clamps it at 99999 and saves immediately. Example: a total
	/// of 99990 plus 20 gives 100010, which is stored as 99999.
	/// </summary>
	public void UpdateCandiesCollected(int candiesCollected)
	{
		int totalCandiesCollected = m_totalCandyCollected + candiesCollected;
		if(totalCandiesCollected >= MAX_CANDY_COLLECTED)
		{
			totalCandiesCollected = MAX_CANDY_COLLECTED;
		}
		m_totalCandyCollected = totalCandiesCollected;
		SaveInfoToFile();
	}

    /// <summary>
    /// Builds a numbered summary of the nine counters, one line each, in a local string.
    /// </summary>
    public void DisplaySavedInfo()
    {
        string savedInfo = string.Empty;
		int index = 1;
        savedInfo += "\nCurrent Saved Info";
		
        savedInfo += "\n"+index+". Survival Mode Score Without Using Powerups = "+m_survivalModeScoreWithoutUsingPowerups;
		index++;
		savedInfo += "\n"+index+". Consecutive Matches Made In Match Two Game = "+m_consecutiveMatchesMadeInMatchTwoGame;
		index++;
		savedInfo += "\n"+index+". Consecutive Matches Made In Match Three Game = "+m_consecutiveMatchesMadeInMatchThreeGame;
		index++;
		savedInfo += "\n"+index+". Total Candy Rush Powerup Collected = "+m_totalCandyRushPowerupCollected;
		index++;
		savedInfo += "\n"+index+". Total Monster Costume Powerup Collected = "+m_totalMonsterCostumePowerupCollected;
		index++;
		savedInfo += "\n"+index+". Total Candy Basket Powerup Collected = "+m_totalCandyBasketPowerupCollected;
		index++;
		savedInfo += "\n"+index+". Total Candy Collected = "+m_totalCandyCollected;
		index++;
		savedInfo += "\n"+index+". Player Caught Count = "+m_playerCaughtCount;
		index++;
		savedInfo += "\n"+index+". Player Squished Spider Count = "+m_squishedSpiderCount;
		index++;
        savedInfo += "\n";
    }

    /// <summary>
    /// Builds a numbered list of all 35 achievements in a local string, with each title and both
    /// flags. Each index is cast to Achievement to look up its text.
    /// </summary>
    public void DisplayAchievementsInfo()
    {
        string achievementsInfo = string.Empty;

        achievementsInfo += "\nCurrent Achievements\n";
        string achievementTitle = string.Empty;
        string achievementDesc = string.Empty;
        Achievement achievement = Achievement.NONE;
        bool achievementCompleted = false;
        bool shownNotification = false;
        for (int i = 0; i < m_maxAchievements; i++)
        {
            achievementTitle = string.Empty;
            achievementDesc = string.Empty;
            achievementCompleted = false;
            shownNotification = false;

            achievement = (Achievement)i;
            achievementTitle = AchievementUtils.GetAchievementInfo(achievement, AchievementInfoType.TITLE);
            achievementDesc = AchievementUtils.GetAchievementInfo(achievement, AchievementInfoType.PRE_EARNED_DESCRIPTION);
            achievementCompleted = m_achievementsCompleted[i];
            shownNotification = m_shownAchievementNotification[i];
            achievementsInfo += "\n" + (i + 1) + ". " + achievementTitle + " ->>> Completed = " + achievementCompleted + ", Notification Shown = " + shownNotification;
        }
    }

	
	/// <summary>
	/// Runs the three-star check before the completion check. Both do nothing unless GamePlayerInfo
	/// reports quest mode completed, and both return early once their achievement is unlocked.
	/// </summary>
	public void CheckQuestLevelAchievements()
	{
		CheckIfAllQuestLevelsHaveThreeStarRating();
		CheckIfQuestModeHasBeenCompleted();
	}
	
	private void CheckIfAllQuestLevelsHaveThreeStarRating()
	{
		Achievement achievement = Achievement.GOT_THREE_STAR_RATING_IN_ALL_THE_QUEST_LEVELS;
		if(IsAchievementMade(achievement))
			return;
		
		if(GamePlayerInfo.QuestModeCompleted)
		{
			bool gotThreeStarRatingInAllQuestLevels = true;
			int count = GamePlayerInfo.TotalQuestLevels;
			int currentQuestTime = -1;
			bool isMiniGameLevel = false;
			int rating = 1;
			string ratingLimits = string.Empty;
			int minTimeLimit = -1;
			int maxTimeLimit = -1;
			for(int i = 0; i < count; i++)
			{
				currentQuestTime = GamePlayerInfo.GetQuestModeTime(i, false);
				// The level number passed to IsMiniGameLevel is one-based, while quest time and
				// rating are fetched with the zero-based index.
				isMiniGameLevel = IsMiniGameLevel((i+1));
				rating = 1;
				// The rating limits are a "min;max" pair of times. An empty string falls back to
				// the game's default limits.
				ratingLimits = GamePlayerInfo.GetQuestModeRating(i);
				if(ratingLimits.CompareTo(string.Empty) == 0)
				{
					ratingLimits = GameConstants.DEFAULT_RATING_TIMES;
				}
				string[] arr = ratingLimits.Split(';');
				minTimeLimit = int.Parse(arr[0]);
				maxTimeLimit = int.Parse(arr[1]);
				// Lower times are better. At or under min gives 3 stars; over min up to max gives
				// 2; over max, a time equal to DefaultQuestTime gives 0 and any other time gives
				// 1. Example with limits 30;60: a time of 25 gives 3, 45 gives 2 and 70 gives 1.
				if(currentQuestTime <= minTimeLimit)
				{
					rating = 3;
				}
				else if(currentQuestTime > minTimeLimit && currentQuestTime <= maxTimeLimit)
				{
					rating = 2;
				}
				else if(GamePlayerInfo.DefaultQuestTime == currentQuestTime)
				{
					rating = 0;
				}
				else
				{
					rating = 1;
				}
				// Mini-game levels invert the scale as 4 minus the rating: 1 becomes 3, 2 stays 2,
				// 3 becomes 1 and 0 becomes 4. So on these levels only a raw 1 counts as three
				// stars.
				if(isMiniGameLevel)
				{
					rating = (3 - (rating-1));
				}
				// A single level below three stars ends the scan and leaves the achievement
				// locked.
				if(rating != 3)
				{
					gotThreeStarRatingInAllQuestLevels = false;
					break;
				}
			}
			if(gotThreeStarRatingInAllQuestLevels)
			{
				SetAchievementDoneAndShowNotification(achievement);
			}
		}
	}
	
	private void CheckIfQuestModeHasBeenCompleted()
	{
		Achievement achievement = Achievement.QUEST_MODE_COMPLETED;
		if(IsAchievementMade(achievement))
			return;
		if(GamePlayerInfo.QuestModeCompleted)
		{
			SetAchievementDoneAndShowNotification(achievement);
		}
	}

    /// <summary>
    /// Reports an event with no payload. The survival candy case needs data, so it must go through
    /// the two-argument overload.
    /// </summary>
    public void UpdateAchievementInfo(Achievement achievement)
    {
        UpdateAchievementInfo(achievement, null);
    }

    /// <summary>
    /// Achievements handled in the switch are events: they update a counter and unlock the
    /// milestone achievements they feed, but are never unlocked themselves. Any other achievement
    /// passed in is unlocked directly after the switch.
    /// </summary>
    public void UpdateAchievementInfo(Achievement achievement, System.Object data)
    {
		bool sendAchievementDoneNotification = true;
		m_updatedAchievementInfo = true;
        switch (achievement)
        {
			case Achievement.CANDY_RUSH_POWERUP_COLLECTED:
				// The counter rises only while it is between 0 and 9, so it stops at 10, and a
				// negative value read from the file stays where it is. The first-time milestone
				// unlocks at 1 and the X-times milestone at 10.
				if(m_totalCandyRushPowerupCollected >= 0 && m_totalCandyRushPowerupCollected < MAX_CANDY_RUSH_POWERUP_COLLECTED)
				{
					m_totalCandyRushPowerupCollected++;
				}
				if(IsAchievementMade(Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME) == false && m_totalCandyRushPowerupCollected >= 1)
				{
					 SetAchievementDoneAndShowNotification(Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME);
				}
				if(IsAchievementMade(Achievement.COLLECTED_CANDY_RUSH_X_TIMES) == false && m_totalCandyRushPowerupCollected >= MAX_CANDY_RUSH_POWERUP_COLLECTED)
				{
					SetAchievementDoneAndShowNotification(Achievement.COLLECTED_CANDY_RUSH_X_TIMES);
				}
				sendAchievementDoneNotification = false;
				break;
			case Achievement.MONSTER_COSTUME_POWERUP_COLLECTED:
				if(m_totalMonsterCostumePowerupCollected >= 0 && m_totalMonsterCostumePowerupCollected < MAX_MONSTER_COSTUME_POWERUP_COLLECTED)
				{
					m_totalMonsterCostumePowerupCollected++;
				}
				if(IsAchievementMade(Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME) == false && m_totalMonsterCostumePowerupCollected >= 1)
				{
					 SetAchievementDoneAndShowNotification(Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME);
				}
				if(IsAchievementMade(Achievement.COLLECTED_MONSTER_COSTUME_X_TIMES) == false && m_totalMonsterCostumePowerupCollected >= MAX_MONSTER_COSTUME_POWERUP_COLLECTED)
				{
					SetAchievementDoneAndShowNotification(Achievement.COLLECTED_MONSTER_COSTUME_X_TIMES);
				}
				sendAchievementDoneNotification = false;
				break;
			case Achievement.CANDY_BASKET_POWERUP_COLLECTED:
				if(m_totalCandyBasketPowerupCollected >= 0 && m_totalCandyBasketPowerupCollected < MAX_CANDY_BASKET_POWERUP_COLLECTED)
				{
					m_totalCandyBasketPowerupCollected++;
				}
				if(IsAchievementMade(Achievement.COLLECTED_CANDY_BASKET_POWERUP_FIRST_TIME) == false && m_totalCandyBasketPowerupCollected >= 1)
				{
					 SetAchievementDoneAndShowNotification(Achievement.COLLECTED_CANDY_BASKET_POWERUP_FIRST_TIME);
				}
				if(IsAchievementMade(Achievement.COLLECTED_CANDY_BASKET_X_TIMES) == false && m_totalCandyBasketPowerupCollected >= MAX_CANDY_BASKET_POWERUP_COLLECTED)
				{
					SetAchievementDoneAndShowNotification(Achievement.COLLECTED_CANDY_BASKET_X_TIMES);
				}
				sendAchievementDoneNotification = false;
				break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE:
				// data must be a boxed int holding the candies collected in one survival run.
				// Every threshold among 50, 100, 150, 200 and 250 that it meets is unlocked.
				// Example: 160 unlocks the 50, 100 and 150 targets.
				int candiesCollected = (int)data;
				if(IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1) == false && candiesCollected >= SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_1)
				{
					 SetAchievementDoneAndShowNotification(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1);
				}
				if(IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2) == false && candiesCollected >= SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_2)
				{
					SetAchievementDoneAndShowNotification(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2);
				}
				if(IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3) == false && candiesCollected >= SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_3)
				{
					SetAchievementDoneAndShowNotification(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3);
				}
				if(IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4) == false && candiesCollected >= SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_4)
				{
					SetAchievementDoneAndShowNotification(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4);
				}
				if(IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_5) == false && candiesCollected >= SURVIVAL_MODE_CANDIES_COLLECTED_TARGET_5)
				{
					SetAchievementDoneAndShowNotification(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_5);
				}
				sendAchievementDoneNotification = false;
				break;
			case Achievement.CAUGHT_BY_MONSTER:
				// The caught count is capped at 10. A count of 5 unlocks the first target and 10
				// unlocks the second.
				if(m_playerCaughtCount >= 0 && m_playerCaughtCount < CAUGHT_TARGET_2)
				{
					m_playerCaughtCount++;
				}
				if(IsAchievementMade(Achievement.CAUGHT_BY_MONSTER_TARGET_1) == false && m_playerCaughtCount >= CAUGHT_TARGET_1)
				{
					SetAchievementDoneAndShowNotification(Achievement.CAUGHT_BY_MONSTER_TARGET_1);
				}
				if(IsAchievementMade(Achievement.CAUGHT_BY_MONSTER_TARGET_2) == false && m_playerCaughtCount >= CAUGHT_TARGET_2)
				{
					SetAchievementDoneAndShowNotification(Achievement.CAUGHT_BY_MONSTER_TARGET_2);
				}
				sendAchievementDoneNotification = false;
				break;
			case Achievement.CLICKED_ON_SPIDER:
				// Unlike the powerup cases, the milestone checks sit inside the increment branch,
				// so once the count reaches 10, further clicks change nothing.
				if(m_squishedSpiderCount >= 0 && m_squishedSpiderCount < MAX_SPIDER_CLICKED_TARGET)
				{
					m_squishedSpiderCount++;
					if(IsAchievementMade(Achievement.SQUISHED_THE_SPIDER) == false && m_squishedSpiderCount >= 1)
					{
						 SetAchievementDoneAndShowNotification(Achievement.SQUISHED_THE_SPIDER);
					}
					if(IsAchievementMade(Achievement.SPIDER_HATER) == false && m_squishedSpiderCount >= MAX_SPIDER_CLICKED_TARGET)
					{
						SetAchievementDoneAndShowNotification(Achievement.SPIDER_HATER);
					}
				}
				sendAchievementDoneNotification = false;
				break;
        }
		if(sendAchievementDoneNotification)
		{
			SetAchievementDoneAndShowNotification(achievement);
		}
    }
    
    /// <summary>
    /// Returns false for NONE and for any value at or above 35, instead of indexing into the array.
    /// </summary>
    public bool IsAchievementMade(Achievement achievement)
    {
        if (achievement == Achievement.NONE || (int)achievement >= m_maxAchievements)
        {
            return false;
        }
        if (m_achievementsCompleted != null)
        {
            return m_achievementsCompleted[((int)achievement)];
        }
        return false;
    }

    /// <summary>
    /// Unlocks only once. An already-set flag returns immediately, so the notification is queued
    /// and the file saved only on the first unlock.
    /// </summary>
    private void SetAchievementDoneAndShowNotification(Achievement achievement)
    {
        if (m_achievementsCompleted != null)
        {
            int index = (int)achievement;
			if(m_achievementsCompleted[index] == true)
				return;
            m_achievementsCompleted[index] = true;
            NotificationManager.Instance.AddNotification(achievement);
            m_updatedAchievementInfo = true;
			SaveInfoToFile();
        }
    }

    /// <summary>
    /// Marks the notification as shown, saves, then reports the achievement to the game center
    /// integrator. After this the achievement no longer appears in
    /// CheckForAchievementNotificationsToBeShown.
    /// </summary>
    public void SetNotificationShownFor(Achievement achievement)
    {
        if (m_shownAchievementNotification != null)
        {
            m_shownAchievementNotification[(int)achievement] = true;
            m_updatedAchievementInfo = true;
			SaveInfoToFile();
            GameCenterIntegrator.Instance.SetAchievementDone(achievement);
        }
    }

    /// <summary>
    /// Appends, in index order, every achievement that is unlocked but whose notification has not
    /// yet been shown. The caller's list is not cleared first.
    /// </summary>
    public void CheckForAchievementNotificationsToBeShown(ref List<Achievement> achievements)
    {
        if (m_achievementsCompleted != null && m_shownAchievementNotification != null)
        {
            for (int i = 0; i < m_maxAchievements; i++)
            {
                if (m_achievementsCompleted[i] && m_shownAchievementNotification[i] == false)
                {
                    achievements.Add((Achievement)i);
                }
            }
        }
    }
	
	/// <summary>
	/// Does a linear search for the one-based level number in the mini-game level table.
	/// </summary>
	private bool IsMiniGameLevel(int level)
	{
		int[] arr = GameConstants.MEMORY_GAME_LEVELS;
		foreach(int a in arr)
		{
			if(a == level)
				return true;
		}
        return false;
	}
}
