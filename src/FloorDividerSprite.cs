using UnityEngine;

// The line along the top edge of a floor (0-based floor index).
public class FloorDividerSprite
{
	private int m_floor;
	private gtSprite m_sprite;

	public FloorDividerSprite(int floor)
	{
		m_floor = floor;
		m_sprite = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "floor_divider", -17);
		m_sprite.hidden = true;
	}

	public int Floor
	{
		get { return m_floor; }
	}

	// unscaled width
	public float SpriteWidth
	{
		get { return m_sprite.width; }
	}

	public void Show(bool show)
	{
		m_sprite.hidden = !show;
	}

	public void SetScale(float sx, float sy)
	{
		m_sprite.SetScale(sx, sy);
	}

	public void SetPosition(float x, float y)
	{
		m_sprite.SetPos(x, y);
	}
}
