using UnityEngine;

// The two pillars of a floor (1-based floor), pillar 0 on the left and 1 on the right.
public class FloorPillarsSprite
{
	private const int PILLARS = 2;

	private int m_floor;
	private gtSprite[] m_sprites;

	public FloorPillarsSprite(int floor)
	{
		m_floor = floor;

		m_sprites = new gtSprite[PILLARS];
		for (int i = 0; i < PILLARS; i++)
		{
			// over the floor's background and its wall blocks, under the doors and hiding spots
			m_sprites[i] = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "floor_pillar", -14);
			m_sprites[i].hidden = true;
		}
	}

	public int Floor
	{
		get { return m_floor; }
	}

	public void Show(bool show)
	{
		for (int i = 0; i < PILLARS; i++)
		{
			m_sprites[i].hidden = !show;
		}
	}

	public void SetPosition(int pillar, float x, float y)
	{
		m_sprites[pillar].SetPos(x, y);
	}
}
