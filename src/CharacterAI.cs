using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-character timer state: while a monster is moving it raises flags for changing floor,
/// changing behaviour and ending a temporary behaviour. The flags stay raised until Reset or
/// ResetBehaviour clears them.
/// </summary>
[System.Serializable]
/// <summary>
/// AI de los Personajes
/// Esta clase se utiliza para gestionar la IA de los personajes.
/// Es decir, gestionaremos cuando el personaje debe cambiar de piso.
/// </summary>
public class CharacterAI
{
	// Variables privadas
	//  - HERO
	//  - MONSTER
	private CharacterType	m_characterType;
	
	// monster type
	private MonsterType		m_monsterType;
	
	// Hero type
	private HeroType		m_heroType;
	
	// Flag que indica si el personaje que está gestionando esta clase ha de cambiar de piso
	private bool			m_timeToChangeFloor;

	// Contador de tiempo (Variable a largo plazo) que tenemos que comparar en cada frame
	// 1) Un personaje puede estar X segundos en un piso
	// 2) Luego puede cambiar de piso y volver a contabilizar estos X segundos hasta que llegue al nuevo limite.
	private float 			m_currentTimeInFloor;
	
	// Este valor nos indica el tiempo maximo que el personaje puede estar en un mismo piso.
	private float 			m_maxTimeInFloor;
	
	// Flag que indica si el personaje que está gestionando esta clase ha de cambiar de comportamiento o no
	private bool			m_timeToChangeBehaviour;
	
	// Contador de tiempo que indica cuando el personaje debe cambiar de comportamiento.
	private float			m_currentChangeBehaviourTime;
	
	// Contador que indica cuando tiene que cambiar de comportamiento.
	// example: Monster time for next behaviour 10.0f ( 10 secs for the behaviour to elapse) 
	//			Then we can execute a new behaviour
	// Para algunos tipos de monstruos la lógica para detener persegir la puerta será pasado un tiempo.
	private float 			m_maxTimeToChangeBehaviour;
	
	// Flag que indica si un monstruo puede realizar un cambio de comportamiento transitorio
	// e.g. Comportamiento en Escarecrow y que después de un tiempo vuelva a su rutina normal.	
	private bool			m_isTemporaryBehaviour;
	
	// Contador para medir el tiempo que el personaje ha cambiado su comportamiento
	// a un comportamiento transitorio.
	private float			m_currentTemporaryBehaviourTime;
	
	// Contador que indica cuantos segundos tiene un comportamiento transitorio para que este comportamiento
	// sea cancelado.
	private float 			m_maxTimeForTemporaryBehaviourToStop;
	
	// Flag que indica si el monster ha completado un comportamiento transitorio y por lo tanto debe volver al comportamiento
	// anterior.
	private bool			m_isTemporaryBehaviourCompleted;
	
	// Constructor por defecto
	public CharacterAI()
	{
		m_characterType = CharacterType.NONE;
		m_monsterType = MonsterType.NONE;
		m_heroType = HeroType.NONE;
		
		// A full reset zeroes the limits, so a monster must get SetCharacter before it is updated.
		// Otherwise a zero floor limit raises the floor flag on the first moving frame.
		Reset(true);
		
		ResetBehaviour(true);
	}

	#region Character methods

	/// <summary>
	/// Loads the monster's limits from CharacterConstants. For heroes nothing is loaded, so every
	/// limit stays at its current value.
	/// </summary>
	public void SetCharacter( CharacterType characterType, MonsterType monsterType, HeroType heroType )
	{
		m_characterType = characterType;
		m_monsterType = monsterType;
		m_heroType = heroType;	
		
		UpdateCharacterInfo();
	}
	
	/// <summary>
	/// A partial reset restarts the floor count but keeps the configured limit. A full reset also
	/// clears the limit, which needs SetCharacter again.
	/// </summary>
	public void Reset( bool fullReset )
	{
		m_currentTimeInFloor = 0.0f;
		m_timeToChangeFloor = false;
		
		if( fullReset )
		{
			m_maxTimeInFloor = 0.0f;
		}
	}
	
	/// <summary>
	/// A partial reset keeps both configured durations, so the next cycle times the same way. Only
	/// the counters and flags are cleared.
	/// </summary>
	public void ResetBehaviour( bool fullReset )
	{
		m_timeToChangeBehaviour = false;
		m_currentChangeBehaviourTime = 0.0f;
		m_isTemporaryBehaviour = false;
		m_currentTemporaryBehaviourTime = 0.0f;
		m_isTemporaryBehaviourCompleted = false;
		
		if( fullReset )
		{
			m_maxTimeToChangeBehaviour = 0.0f;
			m_maxTimeForTemporaryBehaviourToStop = 0.0f;
		}
	}

	/// <summary>
	/// Call once per frame. Time.deltaTime is added to the counters, so the limits are in seconds.
	/// </summary>
	public void UpdateAI( CharacterState characterState )
	{
		if( m_characterType == CharacterType.HERO )
		{
			
		}
		else
		if( m_characterType == CharacterType.MONSTER )
		{
			// Lógica para identificar si el monstruo debe cambiar de piso, solo se puede cambiar de piso si no ha 
			// cambiado de comportamiento. Nos aseguramos de ello revisando que el monstruo este en movimiento	
			if( m_timeToChangeFloor == false && characterState == CharacterState.MOVING )
			{
				// Counts only while MOVING and before the flag is raised. Once raised, the flag
				// stays true until Reset, so time on other states or after the flag adds nothing.
				m_currentTimeInFloor += Time.deltaTime;
				
				if( m_currentTimeInFloor >= m_maxTimeInFloor)
				{
					// The counter goes back to zero as the flag rises. A later Reset(false) then
					// starts from zero either way.
					m_currentTimeInFloor = 0.0f;
					m_timeToChangeFloor = true;
				}
			}
			
			// Lógica para identificar si el monstruo debe cambiar de comportamiento.
			// La lógica para cambiar de comportamiento en monstruos debe de estar configurada en la CharacterConstants
			// cuando el valor de m_maxTimeToChangeBehaviour es diferente de 0 entonces el monstruo puede cambiar de comportamiento.
			if( m_timeToChangeFloor == false && m_timeToChangeBehaviour == false && characterState == CharacterState.MOVING 
			   && m_maxTimeToChangeBehaviour != 0 )
			{
				m_currentChangeBehaviourTime += Time.deltaTime;
						
				if( m_currentChangeBehaviourTime >= m_maxTimeToChangeBehaviour )
				{
					m_currentChangeBehaviourTime = 0.0f;
					m_timeToChangeBehaviour = true;
					// Must follow the flag being set, so the temporary-behaviour timer below can
					// start on the next frame.
					CheckIfChangedBehaviourIsTemporary();
				}
			}
			
			// Lógica para identificar cuando un comportamiento transitorio debe desaparecer.
			// Por defecto deben de coexistir 2 comportamientos uno normal y otro transitorio.
			// En este estado del monstruo, es decir cuando el gestor m_timeToChangeBehaviour = true, la logica para cambiar de comportamiento
			// no existe  ya que el monstruo ya esta en un estado de comportamiento transitorio (el que debe tener la lógica del cambio por timeout es el monstruo)
			if( m_isTemporaryBehaviourCompleted == false && m_timeToChangeBehaviour == true && m_isTemporaryBehaviour )
			{
				m_currentTemporaryBehaviourTime += Time.deltaTime;
						
				if( m_currentTemporaryBehaviourTime >= m_maxTimeForTemporaryBehaviourToStop )
				{
					m_currentTemporaryBehaviourTime = 0.0f;
					// Stays true until ResetBehaviour. This lets the caller go back to the
					// previous behaviour only once.
					m_isTemporaryBehaviourCompleted = true;
				}
			}
		}
	}
	
	public float GetCurrentTimeInFloor()
	{
		return m_currentTimeInFloor;
	}

	public bool IsTimeToChangeFloor()
	{
		return m_timeToChangeFloor;
	}
	
	public bool IsTimeToChangeBehaviour()
	{
		return m_timeToChangeBehaviour;
	}
	
	public bool IsTemporaryBehaviourEnabled()
	{
		return m_isTemporaryBehaviour;
	}
	
	public bool IsTemporaryBehaviourCompleted()
	{
		return m_isTemporaryBehaviourCompleted;
	}

	#endregion

	#region internal methods
	private void UpdateCharacterInfo()
	{
		switch( m_characterType ) 
		{
			case CharacterType.HERO:
			{
				
			}
			break;
			
			case CharacterType.MONSTER:
			{
				UpdateMonsterInfo();
			}
			break;
		}
	}
	
	private void UpdateMonsterInfo()
	{
		m_maxTimeInFloor = CharacterConstants.GetTimeToStayInFloor(m_monsterType);
		m_maxTimeToChangeBehaviour = CharacterConstants.GetTimeForChangingBehaviour(m_monsterType);
		m_maxTimeForTemporaryBehaviourToStop = CharacterConstants.GetTimeForBehaviourToEnd(m_monsterType);
	}
	
	/// <summary>
	/// Returns -1 when doorsInFloor is zero or negative. Otherwise it returns a door index from 0
	/// to doorsInFloor - 1.
	/// </summary>
	public int GetNextTargetDoorIndex( int currentFloor, int doorsInFloor )
	{
		int nextTargetDoor = -1;
		
		List<int> availableDoors = new List<int>();
		
        int totalDoorsInFloor = doorsInFloor;

        if (totalDoorsInFloor > 0)
        {
            for (int j = 0; j < totalDoorsInFloor; j++)
            {
                availableDoors.Add(j);
            }

			// Randomize the door values
			int doorsTotal = availableDoors.Count * 2;
			
           	if( doorsTotal > 0 )
			{
				// The integer Random.Range excludes the upper bound. For 3 doors, doorsTotal is 6,
				// which draws 0..4, and halving maps that to 0, 0, 1, 1, 2.
				int doorIndex = Random.Range( 0, doorsTotal - 1 );
				doorIndex = (int)( doorIndex * 0.5f );
				
				nextTargetDoor = availableDoors[ doorIndex ];
			}
        }
        
        return nextTargetDoor;
	}
	
	/// <summary>
	/// Only SCARECROW and VAMPIRE make the change temporary. Other types never set the flag here,
	/// and types not listed leave it as it is.
	/// </summary>
	private void CheckIfChangedBehaviourIsTemporary()
	{
		bool isChangeBehaviourTemporary = false;
		
		switch( m_monsterType )
		{
			case MonsterType.FRANKENSTEIN:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.GHOST:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.GRIM_REAPER:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.JACK_O_LANTERN:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.MUMMY:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.SCARECROW:
			{	
				
				isChangeBehaviourTemporary = true;
			}
			break;
			case MonsterType.VAMPIRE:
			{
				
				isChangeBehaviourTemporary = true;
			}
			break;
			case MonsterType.WEREWOLF:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.WITCH:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
			case MonsterType.ZOMBIE:
			{
				
				isChangeBehaviourTemporary = false;
			}
			break;
		}
		
		// The flag is only ever set here, never cleared. Clearing it is left to ResetBehaviour.
		if( isChangeBehaviourTemporary )
		{
			m_isTemporaryBehaviour = true;
		}
	}
	#endregion
}
