/*
 * Keeps one persistent component that serves as the game's entry point for a game service. It maps
 * each achievement to a completion percentage, reports whether the device has any network route,
 * and offers hooks for sign-in, showing the service UI and posting survival scores. Callers reach
 * it through the static Instance. That property is only set once the first instance's Start has
 * run, and that instance survives scene loads.
 */
using UnityEngine;

public class GameCenterIntegrator : MonoBehaviour 
{
	/// <summary>
	/// Holds the first instance that ran Start and stays null until then, so code reading Instance
	/// from another Awake, or from a Start that ran earlier, gets null.
	/// </summary>
	private static GameCenterIntegrator _instance = null;
  
    void Start()
    {
		// Only the first instance registers and is marked to survive scene loads. Any later
		// instance returns here, keeps its own GameObject and is never reachable through Instance.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
        else
        {
			return;
        }
    }

    void Awake()
    {
    }
	
	void Update () 
    {
    }
	
	/// <summary>
	/// Static accessor to the registered instance; it is null before the first Start and keeps
	/// pointing at that instance afterwards, since nothing here clears it.
	/// </summary>
	public static GameCenterIntegrator Instance
	{
		get { return _instance; }
	}
	
	public void LoginToGameCenter()
	{	
		
	}
	
	/// <summary>
	/// Picks a completion percentage for the achievement. Every listed achievement maps to 100, so
	/// each one counts as done in a single step; a value that is not listed falls to default and
	/// leaves the percentage at 0.
	/// </summary>
	public void SetAchievementDone(Achievement achievement)
	{
		// The tag is looked up before the switch, so it is computed for every value, including
		// those that reach default.
		string sAchievement = AchievementUtils.GetAchievementTag(achievement);
		float percentage = 0.0f;
		
		switch (achievement)
		{
		case Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME:
        	percentage = 100.0f;
			break;
            
        case Achievement.COLLECTED_MONSTER_COSTUME_POWERUP_FIRST_TIME:
           	percentage = 100.0f;
            break;
            
        case Achievement.COLLECTED_CANDY_BASKET_POWERUP_FIRST_TIME:
           percentage = 100.0f;
            break;
            
        case Achievement.SURVIVAL_MODE_UNLOCKED:
           percentage = 100.0f;
            break;
            
        case Achievement.COLLECTED_CANDY_RUSH_X_TIMES:
			percentage = 100.0f;
            break;
            
        case Achievement.COLLECTED_MONSTER_COSTUME_X_TIMES:
           percentage = 100.0f;
            break;
            
        case Achievement.COLLECTED_CANDY_BASKET_X_TIMES:
            percentage = 100.0f;
            break;
            
        case Achievement.ENTERS_DOOR_WHERE_MONSTER_IS_COMING:
           	percentage = 100.0f;
            break;
            
        case Achievement.STAYING_IN_HIDING_SPOT_FOR_MORE_THAN_A_MINUTE:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_2:
            percentage = 100.0f;
            break;
           	
        case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_5:
           	percentage = 100.0f;
            break;
            
        case Achievement.SCORED_TARGET_1_IN_SURVIVAL_WITHOUT_USING_POWERUPS:
           	percentage = 100.0f;
            break;
            
        case Achievement.SCORED_TARGET_2_IN_SURVIVAL_WITHOUT_USING_POWERUPS:
           	percentage = 100.0f;
            break;
            
        case Achievement.NO_CANDIES_COLLECTED_DURING_SUGAR_RUSH:
           	percentage = 100.0f;
            break;
            
        case Achievement.NO_CANDIES_COLLECTED_DURING_MONSTER_COSTUME:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_DURING_SUGAR_RUSH:
           	percentage = 100.0f;
            break;
            
        case Achievement.CANDIES_COLLECTED_DURING_MONSTER_COSTUME:
           	percentage = 100.0f;
            break;
            
        case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_1:
           	percentage = 100.0f;
            break;
            
        case Achievement.GOT_MATCH_TWO_CONSECUTIVE_MATCHES_TARGET_2:
           	percentage = 100.0f;
            break;
            
        case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_1:
           	percentage = 100.0f;
            break;
            
        case Achievement.GOT_MATCH_THREE_CONSECUTIVE_MATCHES_TARGET_2:
           	percentage = 100.0f;
            break;
            
        case Achievement.FINISHED_NIGHT_MODE_LEVEL_WITHOUT_HIDING:
           	percentage = 100.0f;
            break;
			
		case Achievement.CAUGHT_BY_MONSTER_TARGET_1:
					percentage = 100.0f;
					break;
		case Achievement.CAUGHT_BY_MONSTER_TARGET_2:
					percentage = 100.0f;	
					break;
           
       	case Achievement.QUEST_MODE_COMPLETED:
           	percentage = 100.0f;
            break;
            
        case Achievement.GOT_THREE_STAR_RATING_IN_ALL_THE_QUEST_LEVELS:
           	percentage = 100.0f;
            break;
            
        case Achievement.RATED_GAME:
           	percentage = 100.0f;
            break;
            
        case Achievement.LIKED_GAME_IN_FACEBOOK:
           	percentage = 100.0f;
            break;
            
        case Achievement.POSTED_GAME_INFO_ON_FACEBOOK_WALL:
           	percentage = 100.0f;
            break;
            
        case Achievement.TWEETED_GAME_INFO_IN_TWITTER:
           	percentage = 100.0f;
            break;
            
        case Achievement.SQUISHED_THE_SPIDER:
           	percentage = 100.0f;
            break;
            
        case Achievement.SPIDER_HATER:
           	percentage = 100.0f;
            break;

        default:
            break;
		}
	}
	
	/// <summary>
	/// Answers only from Application.internetReachability, so true means the device has a LAN or
	/// carrier route, not that the service itself responds. NotReachable is the only case that
	/// yields false; Wi-Fi, carrier data and any other value keep the initial true.
	/// </summary>
	public bool CheckNetworkAvailability()
	{
        bool canAccessAchievements = true;
 
        NetworkReachability networkReachability = Application.internetReachability;

	
        switch(networkReachability)
        {
        case NetworkReachability.NotReachable:
            // Access to no network reachable
            canAccessAchievements = false;
            break;
        case NetworkReachability.ReachableViaLocalAreaNetwork:
            // Here the device can access the network via LAN ( Wifi )
            break;
        case NetworkReachability.ReachableViaCarrierDataNetwork:
            // Here the device can access the network via carrier data
            // Example: Edge, 3G
            break;
        default:
            break;
        }
        return canAccessAchievements;
	}
	
	public void ShowGameCenter(GCType type)
	{
	}

	
	public void PostSurvivalHighScoreToLeaderboard(long score)
	{
	}
	
	private void OnApplicationExit()
	{
	}
}
