using UnityEngine;

/// <summary>
/// Sprite depths of the framed scrolling screens, as StoreScreen draws the same sprites: the frame
/// at 84, in front of the rows, and the scroll bar parts and inner block behind them.
/// </summary>
public enum DepthLayerOrdering
{
	DepthLayer4 = 84,
	DepthLayer17 = -17,
	DepthLayer18 = -18,
	DepthLayer19 = -19,
	DepthLayer20 = -20
}
