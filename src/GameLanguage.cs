/*
 * Five languages numbered 0 to 4; ENGLISH is zero and so the default.
 */
using UnityEngine;

public enum GameLanguage
{
	ENGLISH,
	FRENCH,
	GERMAN,
	ITALIAN,
	SPANISH
}
