using UnityEngine;

/// <summary>
/// The playable character of one floor. Declared in the global namespace, so it is the one the
/// game's files see rather than UnityEngine.CharacterInfo.
/// </summary>
public class CharacterInfo
{
	public HeroType character;
	public int characterCount;
	public bool characterPresent;

	public CharacterInfo()
	{
		character = HeroType.NONE;
		characterCount = 0;
		characterPresent = false;
	}
}
