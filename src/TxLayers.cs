using UnityEngine;

/// <summary>
/// Sheet index of the menu animations (spider, bat); an int, as AddAnimatedSprite takes it.
/// </summary>
public class TxLayers
{
	public const int DEFAULT = (int)SpriteSheet.HIGH_QUALITY_ALPHA;
}
