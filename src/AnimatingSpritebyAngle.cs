/*
 * Holds a sprite with a position, angle and movement offset; only Position is passed on to the
 * sprite, while Angle and MovementOffset are just stored for callers.
 */
using UnityEngine;

public class AnimatingSpritebyAngle
{
		// locals
		private gtSprite m_sprite;
		private Vector2 m_position 							= Vector2.zero;
		private Vector2 m_movementOffset 					= Vector2.zero;
		private float m_angle;
		
		// properties
		public Vector2 Position
		{
			// Sprite must be assigned before this setter runs, since it calls SetPos on it.
			set 
			{  
				m_sprite.SetPos(value);
				m_position = value; 
			}
			get { return m_position; }
		}
		
		public float Angle
		{
			set 
			{  
				m_angle = value; 
			}
			get { return m_angle; }
		}
		
		public Vector2 MovementOffset
		{
			set 
			{  
				m_movementOffset = value; 
			}
			get { return m_movementOffset; }
		}
		
		public gtSprite Sprite
		{
			set { m_sprite = value; }
			get { return m_sprite; }
		}	
}
