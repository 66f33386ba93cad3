using UnityEngine;

/// <summary>
/// A monster of one type made from the character prefab, kept from level to level; Enabled says
/// whether it plays in the current level.
/// </summary>
public class MonsterAsset
{
	private MonsterType m_type;
	private GameObject m_characterGO;
	private Character m_character;
	private bool m_enabled;

	public MonsterAsset(GameObject characterPrefab, MonsterType type)
	{
		m_type = type;

		m_characterGO = (GameObject)Object.Instantiate(characterPrefab);
		m_characterGO.name = "Monster - " + type;
		m_character = (Character)m_characterGO.GetComponent("Character");

		m_enabled = false;
	}

	public MonsterType Type
	{
		get { return m_type; }
	}

	public Character Character
	{
		get { return m_character; }
	}

	// enabled after Setup: shown and updated; disabled: hidden, still and cleared of the level it
	// played in (its door trip, behaviour, power-up), so the next Setup starts afresh
	public bool Enabled
	{
		get { return m_enabled; }
		set
		{
			m_enabled = value;
			m_character.Show(value, false);

			if (!m_enabled)
			{
				m_character.Zero();
			}
		}
	}

	// puts the character's sprites under its GameObject, so they move (shake) with it
	public void UpdateParent()
	{
		m_character.SetParent(m_characterGO);
	}
}
