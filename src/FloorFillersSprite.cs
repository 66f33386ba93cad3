using UnityEngine;

/// <summary>
/// The wall blocks at both ends of a floor (0-based floor index): side 0 on the left, side 1 on
/// the right, mirrored. FILLER_BLOCK_2 sits further out than FILLER_BLOCK_1.
/// </summary>
public class FloorFillersSprite
{
	public enum FloorFillerType
	{
		FILLER_BLOCK_1,
		FILLER_BLOCK_2
	}

	private const int SIDES = 2;

	private int m_floor;
	private gtSprite[] m_sprites;

	public FloorFillersSprite(int floor, FloorFillerType type)
	{
		m_floor = floor;

		string spriteName = "floor_filler_block";
		int depth = -16;
		if (FloorFillerType.FILLER_BLOCK_2 == type)
		{
			spriteName = "floor_filler_block2";
			depth = -15;
		}

		m_sprites = new gtSprite[SIDES];
		for (int i = 0; i < SIDES; i++)
		{
			m_sprites[i] = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, spriteName, depth);
			m_sprites[i].hidden = true;
		}

		m_sprites[1].SetScale(-1.0f, 1.0f);
	}

	public int Floor
	{
		get { return m_floor; }
	}

	public float GetWidth(int side)
	{
		return m_sprites[side].width;
	}

	public void Show(bool show)
	{
		for (int i = 0; i < SIDES; i++)
		{
			m_sprites[i].hidden = !show;
		}
	}

	public void SetPosition(int side, float x, float y)
	{
		m_sprites[side].SetPos(x, y);
	}
}
