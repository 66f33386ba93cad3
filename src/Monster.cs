using UnityEngine;

/// <summary>
/// Holds no logic; Unity shows these public fields in the Inspector, and other scripts can set
/// them.
/// </summary>
public class Monster : MonoBehaviour {
	public Vector2 m_position;
	
	public MonsterType m_type;
	
	public gtSprite m_sprite;
	public gtAnimatedSprite m_animSprite;
	
	public MonsterSpeedType m_speedType;
	public MonsterOrientation m_orientation;
	public MovementDirection m_direction;
	
	public int m_currentFloor;
}
