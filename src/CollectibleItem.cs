using UnityEngine;

/// <summary>
/// A coin or power-up that bobs up and down around m_position. It can blink with a sine-driven
/// alpha before it is removed.
/// </summary>
public class CollectibleItem : MonoBehaviour
{
	public CollectibleType m_type = CollectibleType.COIN;
	public CollectibleState m_state = CollectibleState.Inactive; // generic state
	public Vector2 m_position = new Vector2(); // reference position to be used by this collectible, it can be: initial hero position, coin spawn point, etc.
	public bool m_spawned = false;
	public bool m_available = true;
	public int m_floor = 0;
	
	// state
	public bool m_taken = false; // it is used while picked up ( the body is inactive while it's taken, it is still active on a collision state ) 
	/// <summary>
	/// Read for power-ups only. Coins ignore it.
	/// </summary>
	public HeroType m_takenByCharacter = HeroType.NONE; // used only by powerups
	
	
	public string m_spritefile = string.Empty;
	public gtSprite m_sprite = null;
	
	public int m_spawnPointIndex = 0;
	
	public PowerupType m_powerupType = PowerupType.NONE;
	
	// variables for the animated movement:
	private bool m_startMovement = false;
	private Vector2 m_movementOffset = Vector2.zero;
	private float m_angle = 0.0f;
	
	// animation
	private float m_movementDelayElapsed = 0.0f;
	private float m_movementDelayTime = 0.5f;
	
	private bool m_startUpdate = true;
	
	// controlar el warning de desaparicion, mediante parpadeo
	private bool m_showRemovalWarning = false;
	private float m_blinkEffectAngle = 0;
			
	
	/*
	 * INITIALIZATION
	 */
	CollectibleItem()
	{
		m_startMovement = false;
		m_movementOffset = Vector2.zero;
		m_angle = 0.0f;
		m_startUpdate = true;
		m_available = true;
		m_spritefile = string.Empty;
		m_showRemovalWarning = false;
		m_blinkEffectAngle = 0;
	}
	
	private void Init()
	{
	}
	
	/*
	 * CONTROL THE MOVEMENT ON THIS COLLECTIBLE
	 */
	public void StartMovement()
	{
		m_startMovement = true;
		m_movementOffset = Vector2.zero;
		// A random starting phase keeps items that are spawned together from bobbing in step.
		m_angle = Random.Range( 0, 360 );
		
		// reset the removal warning state
		m_showRemovalWarning = false;
		m_blinkEffectAngle = 0;
		// Restores full opacity in case the item was left part-way through a blink.
		UpdateAlpha( 1.0f );
	}
	
	public void StopMovement()
	{
		m_startMovement = false;
		m_movementOffset = Vector2.zero;
		m_angle = 0.0f;
		m_showRemovalWarning = false;
		m_blinkEffectAngle = 0;
	}

	public bool StartUpdate
	{
		get { return m_startUpdate; }
		set { m_startUpdate = value; }
	}

	/*
	 * UPDATE
	 */
	void Update ()
	{
		// While StartUpdate is false, both the bobbing and the blink are frozen.
		if( m_startUpdate == false ) { return; }
		
		if( m_startMovement ) 
		{
			UpdatePosition();
		}
		
		if( m_showRemovalWarning )
		{
			// Steps of 5 degrees over 0..180 give a blink cycle of 36 frames. The cycle is tied to
			// frame rate, not to time.
			m_blinkEffectAngle += 5;
			if( m_blinkEffectAngle >= 180 ) { m_blinkEffectAngle = 0; }
			
			float angle = m_blinkEffectAngle * Mathf.Deg2Rad;
			
			// The sine over 0..180 degrees goes from 0 up to 1 and back to 0. The alpha therefore
			// fades in and out, peaking at 40 × fixedDeltaTime.
			float value = Time.fixedDeltaTime * Mathf.Sin( angle ) * 40;
			
			UpdateAlpha( value );
		}
	}
	
	/*
	 * UPDATE DE POSITION
	 */
	private void UpdatePosition()
	{
		// One degree per frame gives a full bob every 360 frames. The speed depends on frame rate.
		m_angle += 1.0f;
		if( m_angle >= 360 ) { m_movementOffset.y = 0; m_angle = 0; }
		
		float angle = m_angle * Mathf.Deg2Rad;
		
		// para hacer que se mueva suavemente arriba & abajo he tenido que multiplicar por el Time.fixedDeltaTime que devuelve un valor de 0.0027 aprox
		// es lo que generalmente se pone un numero decimal pequeño... ajusta manualmente el factor de movimiento
		m_movementOffset.y = 320 * Time.fixedDeltaTime * Mathf.Sin( angle ) ;
		
		// comprobar de todos modos que este bien inicializado el sprite
		if( null != m_sprite )
		{
			// The sprite is placed at the reference point plus the offset, so m_position stays the
			// fixed centre of the bob.
			m_sprite.SetPos( m_position + m_movementOffset );
		}
	}
	
	public void ResetPositions()
	{
		m_movementOffset = Vector2.zero;
		// Applies a new random phase at once, so the sprite jumps to its new offset without
		// waiting for Update.
		m_angle = Random.Range( 0, 360 );	
		
		UpdatePosition();
	}
	
	public bool Available
	{
		get { return m_available; }
		// Writes go through SetEnabled, which also updates the component's enabled state and the
		// sprite's visibility.
		set { SetEnabled( value ); }
	}
	
	private void SetEnabled( bool availableValue )
	{
		m_available = availableValue;
		enabled = !availableValue;
		
		if( null != m_sprite )
		{
			m_sprite.hidden = availableValue;
		}
	}
	
	public void ShowRemovalWarning( bool show )
	{
		m_showRemovalWarning = show;
	}
	
	private void UpdateAlpha( float alpha )
	{
		// m_sprite is used here without a null check, so StartMovement and the blink need a sprite
		// to be assigned first.
		m_sprite.SetAlpha( alpha );
	}
}
