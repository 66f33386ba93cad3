/*
 * Two economy kinds; CURRENCY is zero and so the default, CANDIES is one.
 */
using UnityEngine;

public enum EconomyType
{
	CURRENCY,
	CANDIES
}
