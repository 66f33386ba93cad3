/*
 * Plays a two-stage heart effect: a lost-life sprite rises and fades at the life's position, then
 * a second sprite travels from the heart HUD back to that position. It is a plain class, so its
 * owner must call Update every frame. PlayAnim starts the run, and the state moves from
 * STARTED_LIFE_LOST to ENDED_LIFE_LOST, STARTED_LIFE_GAINED and ENDED_LIFE_GAINED, where it stays
 * until a reset or the next PlayAnim. Both sprites come from gtSpriteManager in the constructor,
 * so that manager must already exist.
 */
using UnityEngine;


public class LifeAnimation 
{
	public enum AnimState 
	{
		NONE,
		
		STARTED_LIFE_LOST,
		ENDED_LIFE_LOST,
		
		STARTED_LIFE_GAINED,
		ENDED_LIFE_GAINED
	};
	
	AnimState m_state = AnimState.NONE;
	
	gtSprite m_sprLifeGained;
	gtAnimatedSprite m_animSprLifeLost;
	
	Vector2 m_position;
	Vector2 m_offset;
	Vector2 m_heartHudPosition;
	
	float m_timeElapsedLifeLost;
	float m_timeElapsedLifeGained;
	
	readonly float LIFE_LOST_DURATION = 0.75f;
	readonly float LIFE_GAINED_DURATION = 0.75f;
	
	public LifeAnimation()
	{		
		m_position = Vector2.zero;
		m_offset = Vector2.zero;
		m_heartHudPosition = Vector2.zero;
		
		SetupAnimation();
	}
	
	void SetupAnimation()
	{		
		// Collects frames named Lives/lives_1, Lives/lives_2 and so on until a name is missing.
		// With looping on, the manager starts playback at once, which is why HideAll runs right
		// after.
		m_animSprLifeLost = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.GAME, "Lives/lives_", 76, 24.0f, 1, true);
		
		m_sprLifeGained = gtSpriteManager.AddSprite((int)SpriteSheet.GAME, "lives", 78); ;
		
		HideAll();
	}
	
	void HideAll()
	{
		m_animSprLifeLost.Hide(true);
		m_sprLifeGained.hidden = true;
	}
	
	public void SetPosition(Vector2 pos)
	{
		SetPosition(pos.x, pos.y);		
	}
	
	public void SetPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;
		
		if(null != m_animSprLifeLost)
		{
			m_animSprLifeLost.SetPos(x, y);
		}
	}
	
	public void SetHeartHudPosition(Vector2 pos)
	{
		SetHeartHudPosition(pos.x, pos.y);
	}
	
	public void SetHeartHudPosition(float x, float y)
	{
		m_heartHudPosition.x = x;
		m_heartHudPosition.y = y;
	}
		
	public void PlayAnim()
	{		
		HideAll();
		
		m_offset.x = m_offset.y = 0;
		
		m_timeElapsedLifeLost = 0.0f;
		m_timeElapsedLifeGained = 0.0f;
		
		m_state = AnimState.STARTED_LIFE_LOST;
		m_animSprLifeLost.SetAlpha(1.0f);
		m_animSprLifeLost.PlayAnim();
	}
	
	public void Update()
	{
		if(m_state == AnimState.NONE)
		{
			return;
		}
		
		switch (m_state)
		{
			case AnimState.STARTED_LIFE_LOST:
			
				m_timeElapsedLifeLost += Time.deltaTime;
				if(m_timeElapsedLifeLost <= LIFE_LOST_DURATION)
				{
					float t = m_timeElapsedLifeLost / LIFE_LOST_DURATION;
					if(t >= 1.0f) t = 1.0f;
					
					// Rises 150 units per second while fading. At 0.375 seconds t is 0.5 and alpha
					// is 0.5; by 0.75 seconds the sprite has climbed about 112.5 units and is
					// fully transparent.
					m_offset.y += Time.deltaTime * 150.0f;
					m_animSprLifeLost.SetAlpha(1.0f - t);
					m_animSprLifeLost.SetPos(m_position + m_offset);
				}
				else
				{
					m_offset.x = m_offset.y = 0;	
					
					m_animSprLifeLost.Stop();
					
					m_state = AnimState.ENDED_LIFE_LOST;
				}
				
				break;
			
			// Lasts one frame: it shows the gained sprite at the HUD heart, which is its starting
			// point before it travels back to m_position.
			case AnimState.ENDED_LIFE_LOST:
				
				m_timeElapsedLifeLost = 0.0f;
				
				m_sprLifeGained.hidden = false;
				m_sprLifeGained.SetPos(m_heartHudPosition);
				
				m_state = AnimState.STARTED_LIFE_GAINED;
				
				break;
			
			case AnimState.STARTED_LIFE_GAINED:
				
				m_timeElapsedLifeGained += Time.deltaTime;
				if(m_timeElapsedLifeGained <= LIFE_GAINED_DURATION)
				{
					float t = m_timeElapsedLifeGained / LIFE_GAINED_DURATION;
					if(t >= 1.0f) t = 1.0f;
					
					//Linear Interpolate
					Vector2 finalPos = IntermediatePoint(m_heartHudPosition, m_position, t);
					m_sprLifeGained.SetPos(finalPos);
				}
				else
				{
					m_timeElapsedLifeGained = 0.0f;
					
					m_sprLifeGained.hidden = true;
					
					m_state = AnimState.ENDED_LIFE_GAINED;
				}
				
				break;
		}
	}
	
	public void ShowAnim(bool show)
	{
		if(null != m_animSprLifeLost)
		{
			m_animSprLifeLost.Hide(!show);
		}
	}
	
	
	/// <summary>
	/// Gives the same result as a straight lerp. The zero-length check returns point1 before the
	/// divide, so equal points avoid a division by zero.
	/// </summary>
	Vector2 IntermediatePoint(Vector2 point1, Vector2 point2, float t) 
	{
		//P(t) = P1 + (Pn − P1) * t
		Vector2 pn_p1 = point2 - point1;
		
		float dist = pn_p1.magnitude;
		
		if(dist == 0)
		{
			return point1;
		}
		
		Vector2 direction = pn_p1/dist;
		return point1 + (direction * (dist * t));
	}
	
	public AnimState CurrentAnimState
	{
		get {return m_state;}
	}
	
	public void ResetAnimationState()
	{
		m_state = AnimState.NONE;
	}
	
	public void ResetAll()
	{
		m_state = AnimState.NONE;
		
		m_offset.x = m_offset.y = 0;
		
		m_timeElapsedLifeLost = 0.0f;
		m_timeElapsedLifeGained = 0.0f;
		
		m_animSprLifeLost.SetAlpha(1.0f);
		
		m_position = Vector2.zero;
		m_offset = Vector2.zero;
		m_heartHudPosition = Vector2.zero;
		
		HideAll();
	}
}
