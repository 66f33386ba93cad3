using UnityEngine;

/// <summary>
/// The last tap on the level: its screen position, its world position and the floor it landed
/// on (1-based, -1 when on no floor).
/// </summary>
public class TouchFloorInfo
{
	public bool m_updatedInfo = false;
	public Vector2 m_touchPos = Vector2.zero;
	public Vector2 m_actualPos = Vector2.zero;
	public int m_floor = -1;
}
