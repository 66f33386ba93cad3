/*
 * Fixed values shared across the game: screen sizes per device and orientation, a reference world
 * size, a color conversion factor, app identity, store and social links, and two lists of level
 * numbers. Every member is static, so code reads them through the class name without an instance.
 */
using UnityEngine;

public class GameConstants 
{
	public const int SCREEN_WIDTH_IPAD_LANDSCAPE = 1024;
	public const int SCREEN_HEIGHT_IPAD_LANDSCAPE = 768;
	public const int SCREEN_WIDTH_IPHONE_RETINA_LANDSCAPE = 960;
	public const int SCREEN_HEIGHT_IPHONE_RETINA_LANDSCAPE = 640;
	public const int SCREEN_WIDTH_IPHONE_NORMAL_LANDSCAPE = 480; 
	public const int SCREEN_HEIGHT_IPHONE_NORMAL_LANDSCAPE = 320;
	public const int SCREEN_WIDTH_IPHONE_5_RETINA_LANDSCAPE = 1136;
	public const int SCREEN_HEIGHT_IPHONE_5_RETINA_LANDSCAPE = 640;
	
	/// <summary>
	/// Portrait sizes are the landscape sizes with width and height swapped, e.g. 1024x768 becomes
	/// 768x1024.
	/// </summary>
	public const int SCREEN_WIDTH_IPAD_PORTRAIT = 768;
	public const int SCREEN_HEIGHT_IPAD_PORTRAIT = 1024;
	public const int SCREEN_WIDTH_IPHONE_RETINA_PORTRAIT = 640;
	public const int SCREEN_HEIGHT_IPHONE_RETINA_PORTRAIT = 960;
	public const int SCREEN_WIDTH_IPHONE_NORMAL_PORTRAIT = 320; 
	public const int SCREEN_HEIGHT_IPHONE_NORMAL_PORTRAIT = 480;
	public const int SCREEN_WIDTH_IPHONE_5_RETINA_PORTRAIT = 640;
	public const int SCREEN_HEIGHT_IPHONE_5_RETINA_PORTRAIT = 1136;
	
	public const int SCREEN_WIDTH_WORLD_REFERENCE_LANDSCAPE = 960;
	public const int SCREEN_HEIGHT_WORLD_REFERENCE_LANDSCAPE = 640;
	/// <summary>
	/// Half sizes are precomputed from the reference above (960 / 2 = 480, 640 / 2 = 320), so
	/// change them together with the full sizes.
	/// </summary>
	public const int SCREEN_HALF_WIDTH_WORLD_REFERENCE_LANDSCAPE = 480;
	public const int SCREEN_HALF_HEIGHT_WORLD_REFERENCE_LANDSCAPE = 320;
	
	public const int SCREEN_WIDTH_WORLD_REFERENCE_PORTRAIT = 640;
	public const int SCREEN_HEIGHT_WORLD_REFERENCE_PORTRAIT = 960;
	public const int SCREEN_HALF_WIDTH_WORLD_REFERENCE_PORTRAIT = 320;
	public const int SCREEN_HALF_HEIGHT_WORLD_REFERENCE_PORTRAIT = 480;
	
	public const float SCREEN_SCALE_REFERENCE = 1280f;
	
	public const string DEFAULT_RATING_TIMES = "75;150";
	
	/// <summary>
	/// Multiplying a 0–255 color channel by this gives Unity's 0–1 float range, e.g. 255 gives 1.0
	/// and 51 gives 0.2.
	/// </summary>
	public const float COLOR_MULTIPLIER = 1 / 255f;
	
	public const string VERSION = "1.1";
	
	public static readonly string APP_NAME = "Spooky Treats";
	public static readonly string APP_ID = "YOUR_APP_ID";
	
	/// <summary>
	/// Built at static initialization from APP_ID, which works because static field initializers
	/// run in textual order; placed above APP_ID, it would concatenate a null and the link would
	/// lack the id.
	/// </summary>
	public static string SPOOKY_TREATS_ITUNES_HTTP_LINK = "http://itunes.apple.com/app/id" + APP_ID + "?mt=8";
	public static string SPOOKY_TREATS_ITUNES_SHORT_URL_LINK = "http://tinyurl.com/c7e6xqc";
	public static string SPOOKY_TREATS_GOOGLE_PLAY_LINK = "https://play.google.com/store/apps/details?id=com.qualenex.spookytreats";
	public static string SPOOKY_TREATS_GOOGLE_SHORT_URL_LINK = "http://tinyurl.com/q6z3pd9";
	public static string SPOOKY_TREATS_FACEBOOK_IMAGE_LINK = "http://www.studio.example/images/spookytreats.png";
	public static string SPOOKY_TREATS_FACEBOOK_LINK = "http://www.facebook.com/spookytreats";
	public static string SPOOKY_TREATS_AMAZON_DIRECT_LINK = "http://www.amazon.com/gp/mas/dl/android?p=com.qualenex.spookytreats&showAll=1";
	public static string SPOOKY_TREATS_AMAZON_TINY_URL_LINK = "http://tinyurl.com/kmgcw9l";
	
	/// <summary>
	/// Both arrays hold ascending level numbers, all within the 45 quest levels counted by
	/// GamePlayerInfo.TotalQuestLevels.
	/// </summary>
	public static int[] MEMORY_GAME_LEVELS = new int[]{10, 16, 25, 33};
	public static int[] MATCH_GAME_LEVELS = new int[]{7, 13, 22, 31, 39, 42, 44};
}
