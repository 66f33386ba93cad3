using UnityEngine;

/// <summary>
/// The hero made from the character prefab, kept from level to level.
/// </summary>
public class HeroAsset
{
	private GameObject m_characterGO;
	private Character m_character;
	private bool m_enabled;

	public HeroAsset(GameObject characterPrefab, HeroType type)
	{
		m_characterGO = (GameObject)Object.Instantiate(characterPrefab);
		m_characterGO.name = "Hero - " + type;
		m_character = (Character)m_characterGO.GetComponent("Character");

		m_enabled = false;
	}

	public Character Character
	{
		get { return m_character; }
	}

	public bool Enabled
	{
		get { return m_enabled; }
		set
		{
			m_enabled = value;
			m_character.Show(value, false);
		}
	}

	// puts the character's sprites under its GameObject
	public void UpdateParent()
	{
		m_character.SetParent(m_characterGO);
	}
}
