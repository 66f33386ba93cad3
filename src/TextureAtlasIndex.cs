using UnityEngine;

public enum TextureAtlasIndex
{
	GAME = (int)SpriteSheet.GAME_ASSETS,
	OVERLAY = (int)SpriteSheet.HIGH_QUALITY_ALPHA
}
