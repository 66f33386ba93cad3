using UnityEngine;

// The area of a floor (1-based) that a tap on the floor must hit.
public class FloorRect
{
	private int m_floor;
	private Rect m_rect;
	private bool m_enabled;

	public FloorRect(int floor)
	{
		m_floor = floor;
		m_rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
		m_enabled = false;
	}

	public int Floor
	{
		get { return m_floor; }
	}

	public bool Enabled
	{
		get { return m_enabled; }
		set { m_enabled = value; }
	}

	public Rect Rectangle
	{
		get { return m_rect; }
	}

	// x, y is the lower left corner
	public void Set(float x, float y, float width, float height)
	{
		m_rect = new Rect(x, y, width, height);
	}
}
