using UnityEngine;

public enum CollectibleType
{
	COIN
}
