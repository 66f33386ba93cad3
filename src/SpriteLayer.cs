using UnityEngine;

/// <summary>
/// Sheet of the collectible items (candies, power-ups).
/// </summary>
public enum SpriteLayer
{
	ITEM = (int)SpriteSheet.GAME_ASSETS
}
