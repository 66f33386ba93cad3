using UnityEngine;
using System.Collections.Generic;

public class Instruction
{
	// effect rect here
	private const int EFFECT_RECT_OFFSET = 50;
	private const int WORLD_MAX_DIMENSION_WIDTH = 960;
	private const int WORLD_MAX_DIMENSION_HEIGHT = 960;

	public enum State
	{
		NONE,
		STARTED,
		PERFORMING,
		END
	} 

	//Pointer holds Instruction info
	private InstructionInfo m_info;

	//current Instruction state
	private State m_state;

	//Touch position
	private Vector2 m_tapPosition;
	
	//Actual rect in which touch will be validated 
	private Rect m_tapRect;
	
	//Effects list(i.e. arrow, borderblink, touch) for current Instruction.
	private List<Effect> m_effects;
	private bool m_autoStart = false;
	/// <summary>
	/// A new instruction starts in NONE; the owner moves it to STARTED after SetEffect.
	/// </summary>
	public Instruction(InstructionInfo insInfo)
	{
		m_info = insInfo;
		m_effects = new List<Effect>();
		
		Initialize(m_info);
	}

	//Function to initailize with default setting
	private void Initialize(InstructionInfo insInfo)
	{
		m_state = State.NONE;
	}
	
	// set tap position and calculate tap rectangle
	private void SetTapRect(Vector2 pos)
	{
		m_tapPosition = pos;
		
		// x equal to -1 means no tap point: the rect covers the whole 960x960 world. The y branch
		// is also decided by x.
		if (pos.x != -1)
		{
			m_tapRect.xMin = pos.x - EFFECT_RECT_OFFSET;
			m_tapRect.xMax = pos.x + EFFECT_RECT_OFFSET;
		}
		else
		{
			m_tapRect.xMin = 0;
			m_tapRect.xMax = WORLD_MAX_DIMENSION_WIDTH;
		}
		
		if (pos.x != -1)
		{
			m_tapRect.yMin = pos.y - EFFECT_RECT_OFFSET;
			m_tapRect.yMax = pos.y + EFFECT_RECT_OFFSET;
		}
		else
		{
			m_tapRect.yMin = 0;
			m_tapRect.yMax = WORLD_MAX_DIMENSION_HEIGHT;
		}
		
	} // end SetTapRect

	//Creates and Positions Effects for current instruction
	public void SetEffect(ref Game gamePtr)
	{
		// The list is cleared without deleting the old effect objects; call DeleteEffect first if
		// effects exist.
		m_effects.RemoveRange(0, m_effects.Count);
		int effectCount = m_info.EffectsList.Count;
		
		if (0 < effectCount)
		{
			for(int i=0 ; i <effectCount ; i++)
			{
				EffectInfo effectInfo = m_info.EffectsList[i];    
				
				Vector2 pos = effectInfo.EffectPosition;
				// Each effect overwrites this, so the last effect in the list sets AutoStart.
				m_autoStart = effectInfo.IsAutoStart;

				// zero or negative values
				if (0.0f >=  pos.x || 0.0f >= pos.y)
				{
					// do nothing
				}
				else
				{
					// create game object tap effect animation
					GameObject effectGo = (GameObject) Object.Instantiate(gamePtr.EffectPrefab);
					effectGo.name = "Effect GO - Tutorial";			
					m_effects.Add((Effect)effectGo.GetComponent("Effect"));
					
					Effect effect = m_effects[m_effects.Count -1];
					
					effect.Setup(effectInfo.EffectType, pos, true, false); // playonce
					effect.Play();
					
					// The default layer is 80; correct and wrong indicators go to 84 so they draw
					// above other effects.
					effect.SetLayer(80);
					
					if (EffectType.ARROW_INDICATOR == effectInfo.EffectType && false == effectInfo.IsStatic)
					{
						EffectMoveAnimation(effectGo, effectInfo.Angle);
					}
					else if(EffectType.CORRECT_INDICATOR == effectInfo.EffectType ||
					        EffectType.WRONG_INDICATOR == effectInfo.EffectType ||
					        EffectType.WRONG_STATIC_INDICATOR == effectInfo.EffectType ||
					        EffectType.CORRECT_STATIC_INDICATOR == effectInfo.EffectType)
					{
						effect.SetLayer(84);
					}

					effect.SetRotation(effectInfo.Angle);
					effect.SetParent();
				}

				//When an instruction contains TOUCH effect, Each Instruction contains a touch rect in which on touch, 
				//next Instructions will be executed.	
				if (EffectType.TOUCH_INDICATOR == effectInfo.EffectType)
				{
					SetTapRect(pos);
				}
			} //for
		} //if not empty
	}

	private Vector2 UpdatePosition(Vector2 pos, LevelOrientation orientation)
	{
		Vector2 in_pos   = pos;

		if(LevelOrientation.HORIZONTAL == orientation)
		{
			in_pos.y = 640.0f-in_pos.y;
		}
		else
		{
			in_pos.y = 960.0f-in_pos.y;
		}

		return in_pos;
	}


	//Function to Move arrow based on current angle
	private void EffectMoveAnimation(GameObject effectGO, float angle)
	{
		Vector3 effectPos = Vector3.zero;

		// Angles within 10 degrees of the vertical axis move on y only, near 90 or 270 on x only,
		// and other angles move diagonally by quadrant.
		if (angle < 10.0f || (angle > 170.0f && angle < 190.0f) || angle > 350.0f)
		{
			effectPos.y = 20;
		}
		else if ((angle > 80.0f && angle < 100.0f) || (angle > 260.0f && angle < 280.0f))
		{
			effectPos.x = 20;
		}
		else if (angle < 90.0f)
		{
			effectPos.x = 20;
			effectPos.y = -20;
		}
		else if (angle < 180.0f)
		{
			effectPos.x = 20;
			effectPos.y = 20;
		}
		else if (angle < 270.0f)
		{
			effectPos.x = -20;
			effectPos.y = 20;
		}
		else if (angle < 360.0f)
		{
			effectPos.x = -20;
			effectPos.y = -20;
		}
		
		// MoveBy tweens by this offset from the arrow's position and ping-pongs back every 0.2 seconds.
		iTween.MoveBy (effectGO.gameObject,
		               iTween.Hash(
			"amount", effectPos,
			"space", Space.World,
			"time", 0.2f,
			"loopType", iTween.LoopType.pingPong
			));
	}

	// Delete current Instruction Effects
	public void DeleteEffect()
	{
		for (int i=0; i<m_effects.Count; i++)
		{
			// The tweens are stopped before DeleteMe, so no looping tween is left running on a
			// destroyed object.
			iTween.Stop (m_effects[i].gameObject);
			m_effects[i].SetState(EffectAnimationState.STOPPED);
			m_effects[i].DeleteMe();
		}
	}

	public Vector2 TapPosition
	{
		get
		{
			return m_tapPosition;	
		}
	}
	
	public Rect EffectRect
	{
		get
		{
			return m_tapRect;	
		}	
	}

	public State state
	{
		get
		{
			return m_state;	
		}
		set
		{
			m_state = value;	
		}
	}

	public bool AutoStart
	{
		get
		{
			return m_autoStart;	
		}
		set
		{
			m_autoStart = value;
		}
	}

	public InstructionInfo Info
	{
		get
		{
			return m_info;	
		}
	}
}
