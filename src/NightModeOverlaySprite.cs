using UnityEngine;

/// <summary>
/// The dark over a floor (0-based floor index) in night mode; its alpha is the darkness, 0 lights
/// on and 1 lights off.
/// </summary>
public class NightModeOverlaySprite
{
	private int m_floor;
	private gtSprite m_sprite;

	public NightModeOverlaySprite(int floor)
	{
		m_floor = floor;
		// over the characters, under the roof filler (72) and the floor glow and overlays (73, 74)
		m_sprite = gtSpriteManager.AddSprite((int)SpriteSheet.GUI_ASSETS, "flat", 70);
		m_sprite.SetColor(Color.black);
		m_sprite.hidden = true;
	}

	public int Floor
	{
		get { return m_floor; }
	}

	// unscaled size
	public float SpriteWidth
	{
		get { return m_sprite.width; }
	}

	public float SpriteHeight
	{
		get { return m_sprite.height; }
	}

	public void Show(bool show)
	{
		m_sprite.hidden = !show;
	}

	public void SetAlpha(float alpha)
	{
		m_sprite.SetAlpha(alpha);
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
