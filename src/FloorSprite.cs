using UnityEngine;

/// <summary>
/// The background of a floor, "floor_" + background index (1..16); one per index, reused by every
/// floor that shows it.
/// </summary>
public class FloorSprite
{
	private int m_bgIndex;
	private gtSprite m_sprite;

	public FloorSprite(int bgIndex)
	{
		m_bgIndex = bgIndex;
		// the same sheet and depth as the match game's floors
		m_sprite = gtSpriteManager.AddSprite((int)SpriteSheet.WITHOUT_ALPHA_1, "floor_" + bgIndex, -18);
		m_sprite.hidden = true;
	}

	public int BgIndex
	{
		get { return m_bgIndex; }
	}

	public void Show(bool show)
	{
		m_sprite.hidden = !show;
	}

	public void SetPosition(float x, float y)
	{
		m_sprite.SetPos(x, y);
	}
}
