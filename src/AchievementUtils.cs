/*
 * Maps each achievement value to a localization key and a point value, both hard-coded in separate
 * switch statements. GetAchievementTag supplies the base key. GetAchievementInfo appends a suffix
 * chosen by the info type and passes the result to GameTextManager.GetLocalizedString.
 * GetGameCenterPoints returns points independently of the tag. Adding an achievement means adding
 * a case to both switches, because each one falls back silently to an empty tag or zero points
 * instead of failing.
 */
using UnityEngine;

public class AchievementUtils
{
	public AchievementUtils ()
	{
	}
	
	/// <summary>
	/// Builds a key from the achievement's tag and the requested info type, then returns whatever
	/// GetLocalizedString gives for that key.
	/// </summary>
	public static string GetAchievementInfo (Achievement achievement, AchievementInfoType type)
	{
		// Computed before the switch because all three cases build on it. An achievement with no
		// case in GetAchievementTag gives an empty tag, so the keys shrink to the bare suffixes.
		string achievementTag = GetAchievementTag (achievement);
		// Stays empty if type matches none of the three cases, and that empty key is still passed
		// to the lookup below.
		string achievementInfo = string.Empty;
		
		switch (type)
		{
			// Example: CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2 gives "candy_sarge" here,
			// "candy_sarge_pre_earned" for PRE_EARNED_DESCRIPTION and "candy_sarge_earned" for
			// EARNED_DESCRIPTION.
			case AchievementInfoType.TITLE:
				achievementInfo = achievementTag;
				break;
				
			// The suffixes are joined directly to the tag, so the text table needs entries under
			// exactly these combined names for every achievement.
			case AchievementInfoType.PRE_EARNED_DESCRIPTION:
				achievementInfo = achievementTag + "_pre_earned";
				break;
				
			case AchievementInfoType.EARNED_DESCRIPTION:
				achievementInfo = achievementTag + "_earned";
				break;		
		}
		
		
		return GameTextManager.GetLocalizedString (achievementInfo);
	}
	
	/// <summary>
	/// This is the only source of text keys for GetAchievementInfo, so renaming a tag here means
	/// renaming its three localized entries as well.
	/// </summary>
	public static string GetAchievementTag (Achievement achievement)
	{
		// Returned unchanged for any achievement without a case, so an unmapped value yields an
		// empty string rather than an exception.
		string achievementTag = string.Empty;
		switch (achievement)
		{
			// Tags do not follow the enum names; for example, the candy rush powerup maps to
			// "first_energy_drink". Keys therefore cannot be derived from the enum and must be
			// listed case by case.
			case Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME: 										achievementTag = "first_energy_drink"; break;
			case Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME: 									achievementTag = "first_monster_costume"; break;
			case Achievement.COLLECTED_CANDY_BASKET_POWERUP_FIRST_TIME: 									achievementTag = "first_candy_basket"; break;
			case Achievement.SURVIVAL_MODE_UNLOCKED: 														achievementTag = "survival_mode_unlocked"; break;
			case Achievement.COLLECTED_CANDY_RUSH_X_TIMES: 													achievementTag = "energy_drinker"; break;
			case Achievement.COLLECTED_MONSTER_COSTUME_X_TIMES: 											achievementTag = "monster_costumer"; break;
			case Achievement.COLLECTED_CANDY_BASKET_X_TIMES: 												achievementTag = "candy_basketeer"; break;
			case Achievement.ENTERS_DOOR_WHERE_MONSTER_IS_COMING: 											achievementTag = "monstered_through_door"; break;
			case Achievement.STAYING_IN_HIDING_SPOT_FOR_MORE_THAN_A_MINUTE: 								achievementTag = "monster_fearer"; break;
			// The five survival candy targets get rising rank tags from "candy_cadet" to
			// "candy_colonel", matching the rising points in GetGameCenterPoints.
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1: 									achievementTag = "candy_cadet"; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2: 									achievementTag = "candy_sarge"; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3: 									achievementTag = "candy_captain"; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4: 									achievementTag = "candy_major"; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_5: 									achievementTag = "candy_colonel"; break;
			case Achievement.SCORED_TARGET_1_IN_SURVIVAL_WITHOUT_USING_POWERUPS: 							achievementTag = "fearless"; break;
			case Achievement.SCORED_TARGET_2_IN_SURVIVAL_WITHOUT_USING_POWERUPS:							achievementTag = "god_mode"; break;
			case Achievement.NO_CANDIES_COLLECTED_DURING_SUGAR_RUSH: 										achievementTag = "unlucky_drink"; break;
			case Achievement.NO_CANDIES_COLLECTED_DURING_MONSTER_COSTUME: 									achievementTag = "unlucky_costume"; break;
			case Achievement.CANDIES_COLLECTED_DURING_SUGAR_RUSH: 											achievementTag = "lucky_drink"; break;
			case Achievement.CANDIES_COLLECTED_DURING_MONSTER_COSTUME:										achievementTag = "lucky_costume"; break;
			case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1:									achievementTag = "double_match_two"; break;
			case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2: 									achievementTag = "quadruple_match_two"; break;
			case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1: 									achievementTag = "double_match_three"; break;
			case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2: 									achievementTag = "quadruple_match_three"; break;
			case Achievement.FINISHED_NIGHT_MODE_LEVEL_WITHOUT_HIDING:										achievementTag = "the_dark_night"; break;
			case Achievement.CAUGHT_BY_MONSTER_TARGET_1: 													achievementTag = "monster_lover"; break;
			case Achievement.CAUGHT_BY_MONSTER_TARGET_2: 													achievementTag = "monster_magnet"; break;
			case Achievement.QUEST_MODE_COMPLETED: 															achievementTag = "quest_finisher"; break;
			case Achievement.GOT_THREE_STAR_RATING_IN_ALL_THE_QUEST_LEVELS: 								achievementTag = "legend_of_harry"; break;
			case Achievement.RATED_GAME: 																	achievementTag = "game_rater"; break;
			case Achievement.LIKED_GAME_IN_FACEBOOK: 														achievementTag = "game_liker"; break;
			case Achievement.POSTED_GAME_INFO_ON_FACEBOOK_WALL: 											achievementTag = "game_poster"; break;
			case Achievement.TWEETED_GAME_INFO_IN_TWITTER: 													achievementTag = "game_tweeter"; break;
			case Achievement.SQUISHED_THE_SPIDER:															achievementTag = "spider_smasher"; break;
			case Achievement.SPIDER_HATER:																	achievementTag = "spider_hater"; break;
		}
		
		return achievementTag;
	}
	
	/// <summary>
	/// Reads no state and shares nothing with the tag lookup, so the two switches must be kept in
	/// step by hand when achievements change.
	/// </summary>
	public static int GetGameCenterPoints (Achievement achievement)
	{
		// Any achievement without a case below returns this zero.
		int points = 0;
		switch (achievement)
		{
			case Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME: 										points = 5; break;
			case Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME: 									points = 5; break;
			case Achievement.COLLECTED_CANDY_BASKET_POWERUP_FIRST_TIME: 									points = 5; break;
			case Achievement.SURVIVAL_MODE_UNLOCKED: 														points = 5; break;
			case Achievement.COLLECTED_CANDY_RUSH_X_TIMES: 													points = 5; break;
			case Achievement.COLLECTED_MONSTER_COSTUME_X_TIMES: 											points = 5; break;
			case Achievement.COLLECTED_CANDY_BASKET_X_TIMES: 												points = 5; break;
			case Achievement.ENTERS_DOOR_WHERE_MONSTER_IS_COMING: 											points = 10; break;
			case Achievement.STAYING_IN_HIDING_SPOT_FOR_MORE_THAN_A_MINUTE: 								points = 10; break;
			// Tiered achievements scale with their target. The survival candy targets give 5, 10,
			// 15, 25 and 50, and the two-tier achievements give 5 for target 1 and 10 for target
			// 2.
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1: 									points = 5; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2: 									points = 10; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3: 									points = 15; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4: 									points = 25; break;
			case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_5: 									points = 50; break;
			case Achievement.SCORED_TARGET_1_IN_SURVIVAL_WITHOUT_USING_POWERUPS: 							points = 5; break;
			case Achievement.SCORED_TARGET_2_IN_SURVIVAL_WITHOUT_USING_POWERUPS:							points = 10; break;
			case Achievement.NO_CANDIES_COLLECTED_DURING_SUGAR_RUSH: 										points = 5; break;
			case Achievement.CANDIES_COLLECTED_DURING_SUGAR_RUSH: 											points = 10; break;
			case Achievement.NO_CANDIES_COLLECTED_DURING_MONSTER_COSTUME: 									points = 5; break;
			case Achievement.CANDIES_COLLECTED_DURING_MONSTER_COSTUME:										points = 10; break;
			case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1:									points = 5; break;
			case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2: 									points = 10; break;
			case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1: 									points = 5; break;
			case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2: 									points = 10; break;
			case Achievement.FINISHED_NIGHT_MODE_LEVEL_WITHOUT_HIDING:										points = 10; break;
			case Achievement.CAUGHT_BY_MONSTER_TARGET_1: 													points = 5; break;
			case Achievement.CAUGHT_BY_MONSTER_TARGET_2: 													points = 10; break;
			// Completing quest mode gives 50, and three stars on every quest level gives 100, the
			// largest value in this table.
			case Achievement.QUEST_MODE_COMPLETED: 															points = 50; break;
			case Achievement.GOT_THREE_STAR_RATING_IN_ALL_THE_QUEST_LEVELS: 								points = 100; break;
			case Achievement.RATED_GAME: 																	points = 10; break;
			case Achievement.LIKED_GAME_IN_FACEBOOK: 														points = 10; break;
			case Achievement.POSTED_GAME_INFO_ON_FACEBOOK_WALL: 											points = 10; break;
			case Achievement.TWEETED_GAME_INFO_IN_TWITTER: 													points = 10; break;
			case Achievement.SQUISHED_THE_SPIDER:															points = 5; break;
			case Achievement.SPIDER_HATER:																	points = 5; break;
		}
	
		return points;
	}
}
