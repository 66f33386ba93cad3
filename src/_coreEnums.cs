public enum SpriteSheet
{
	ALPHA_1,
	ALPHA_2,
	GAME_ASSETS,
	WITHOUT_ALPHA_1,
	WITHOUT_ALPHA_2,
	HIGH_QUALITY_ALPHA,
	/// <summary>
	/// Count of the real sheets; stays last so its value (5) equals the number of members above and
	/// can size per-sheet arrays.
	/// </summary>
	TOTAL_SHEETS
}
public enum UpgradeItemType
{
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
	/// Sentinel after the last real item; leave it last so loops stopping below it see every item.
	/// </summary>
	MAX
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
	/// <summary>
	/// Placed last, so the real screens keep values counting from zero.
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
