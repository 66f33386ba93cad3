using UnityEngine;

public enum CollectibleState
{
	/// <summary>
	/// Inactive is zero: an item not yet spawned.
	/// </summary>
	Inactive,
	VISIBLE,
	NOT_VISIBLE,
	COLLECTED
}
