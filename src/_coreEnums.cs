/// <summary>
/// Shared enumerations for sprite sheets, store upgrade items and their purchase states, screen
/// IDs, text alignment and transition phases; each alias reuses a real member's numeric value, so
/// aliases add no new values and two aliases of one value cannot both be case labels in one switch.
/// </summary>
public enum SpriteSheet
{
	ALPHA_1,
	ALPHA_2,
	GAME_ASSETS,
	WITHOUT_ALPHA_1,
	WITHOUT_ALPHA_2,
	HIGH_QUALITY_ALPHA,
	/// <summary>
	/// Equals 6, the count of real sheets, because numbering starts at 0.
	/// </summary>
	TOTAL_SHEETS,
	// Other names for the real sheets, as the code loading the same sprites shows.
	NUM_SHEETS = TOTAL_SHEETS,
	UI_ASSETS = ALPHA_1,
	INTRO = ALPHA_1,
	ANIMATIONS_HARRY_MOVE = ALPHA_1,
	BACKGROUND_ASSETS = ALPHA_2,
	MAINMENU_1 = ALPHA_2,
	LEVEL_MENU = ALPHA_2,
	GAME = GAME_ASSETS,
	LEVEL_SPRITESHEET = GAME_ASSETS,
	FACEBOOK_ICON_SPRITESHEET = WITHOUT_ALPHA_1,
	LEVEL_MENU_2 = WITHOUT_ALPHA_2,
	GUI_ASSETS = HIGH_QUALITY_ALPHA,
	ANIMATIONS = HIGH_QUALITY_ALPHA
}
public enum UpgradeItemType
{
	/// <summary>
	/// NONE is 0, so an unset UpgradeItemType field reads as NONE.
	/// </summary>
	NONE,
	CANDY_PACK_1,
	CANDY_PACK_2,
	CANDY_PACK_3,
	CANDY_PACK_4,
	SUGAR_RUSH_UPGRADE_1,
	SUGAR_RUSH_UPGRADE_2,
	MONSTER_COSTUME_UPGRADE_1,
	MONSTER_COSTUME_UPGRADE_2,
	FREEZE_UPGRADE_1,
	FREEZE_UPGRADE_2,
	TELEPORTATION_HAT_UPGRADE_1,
	TELEPORTATION_HAT_UPGRADE_2,
	TIME_STOPPER_UPGRADE_1,
	TIME_STOPPER_UPGRADE_2,
	CANDY_BASKET_UPGRADE_1,
	CANDY_BASKET_UPGRADE_2,
	LIFE_UPGRADE_1,
	LIFE_UPGRADE_2,
	LIFE_UPGRADE_3,
	LIFE_UPGRADE_4,
	/// <summary>
	/// MAX is 21 with NONE counted, so the twenty real items run 1 to 20.
	/// </summary>
	MAX,
	// Other names for the items above: the store's range tests and level arithmetic use them.
	TOTAL_ITEMS = MAX,
	LIVES_100 = CANDY_PACK_1,
	LIVES_1000 = CANDY_PACK_4,
	LIFELONG_UPGRADE_1 = LIFE_UPGRADE_1,
	LIFELONG_UPGRADE_4 = LIFE_UPGRADE_4
}
public enum UpgradeItemPurchaseState
{
	NONE,
	LOCKED,
	UNLOCKED,
	PURCHASED
}
public enum SubScreenID
{
	Game,
	MainMenu,
	ModeSelection,
	ModeSubSelection,
	CharacterSelection,
	LevelSelection,
	LevelOrientationSelection,
	Options,
	Extras,
	Tutorial,
	AchievementsScreen,
	Credits,
	Store,
	GameMenu,
	/// <summary>
	/// None is 14, after every real screen (0 to 13).
	/// </summary>
	None
}
public enum gtTextAlignment
{
	Left,
	Center,
	Right
}
public enum TransitionState
{
	TransOut,
	TransIn,
	TransNone
}
