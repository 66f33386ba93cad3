/*
 * Builds a teleport pose under one root game object: the hero's front sprite plus one hat sprite
 * per teleport upgrade level, all hidden at first. Positioning and scaling act only on the root,
 * so every child sprite follows it. Show reveals the hero with one chosen hat, or hides them all.
 */
using UnityEngine;

public class TelePortationAnim 
{
	private GameObject m_teleportAnimGO;
	private gtSprite m_heroCharacterFront;
	private gtSprite[] m_sprTeleportationHat;		
	
	public TelePortationAnim(string heroFrontSpriteFile, int maxTeleportUpgrades)
	{		
		m_teleportAnimGO = new GameObject("TelePortAnimGO");
		m_teleportAnimGO.transform.localPosition = Vector3.zero;
		
		m_heroCharacterFront = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_SPRITESHEET, heroFrontSpriteFile, 41);
		m_heroCharacterFront.SetPos(0.0f, -10.0f);
		m_heroCharacterFront.transform.parent = m_teleportAnimGO.transform;
		m_heroCharacterFront.hidden = true;
		
		m_sprTeleportationHat = new gtSprite[maxTeleportUpgrades];
		
		for(int i=0; i<maxTeleportUpgrades; i++)
		{
			// Index 0 uses the base name and later ones append _i, so 3 upgrades load the base
			// name, _1 and _2.
			string spriteName = "powerup_teleportation_hat";
			if (i > 0) {
				spriteName += "_" + i;
			}
			m_sprTeleportationHat[i] = gtSpriteManager.AddSprite((int)SpriteSheet.LEVEL_SPRITESHEET, spriteName, 41);
			m_sprTeleportationHat[i].SetPos(0.0f, 30.0f);
			m_sprTeleportationHat[i].transform.parent = m_teleportAnimGO.transform;
			m_sprTeleportationHat[i].hidden = true;
		}		
	}
	
	public void SetScale(float scale)
	{
		m_teleportAnimGO.transform.localScale = Vector3.one * scale;
	}
	
	public void SetPosition(Vector2 position)
	{
		m_teleportAnimGO.transform.localPosition = position;
	}
	
	public void Show(bool show)
	{
		Show(show, 0);
	}
	
	public void Show(bool show, int hatSpriteToshow)
	{
		if(show)
		{
			// Other hats are not hidden here, so a hat shown earlier stays visible until
			// Show(false). The index must be below maxTeleportUpgrades.
			m_sprTeleportationHat[hatSpriteToshow].hidden = false;
		}
		else
		{
			for(int i=0; i<m_sprTeleportationHat.Length; i++)
			{
				m_sprTeleportationHat[i].hidden = true;
			}
		}
		m_heroCharacterFront.hidden = !show; 
	}
}
