using UnityEngine;

//This class is used to store Hiding Spot(call it B) relative information
public class HidingSpot : MonoBehaviour
{
	/// <summary>
	/// One hero sprite slot per hero (HARRY, LARRY), indexed by (int)HeroType; NONE has no slot.
	/// </summary>
	private const int MAX_CHARACTERS = 2;

	private HidingSpotType m_hidingSpotType = HidingSpotType.NONE;

	private HidingSpotState m_hidingSpotState = HidingSpotState.NORMAL; 
	
	/// <summary>
	/// Hiding spot x positions in world units, indexed by the in-floor index; an index above 1
	/// throws IndexOutOfRange in GetHidingSpotPosition.
	/// </summary>
	private static float [] m_hidingSpotX = new float [] { 320, 640 };

	// hero Type which was placed on hiding spot
	private HeroType m_heroType = HeroType.NONE;
	
	//It indicates the Index (left to right) of hiding spot i.e. "B" in a floor
	private int m_indexInFloor = -1;

	//It indicates in which floor will hiding spot will be present 
	private int m_currentFloor = -1;
	
	//Tell where hiding spot B exists to 
	//which (Background index+BG name). e.g. "B"Bedroom(indexInFloor=2) exists in Background has levelindex =1 and set of Bg B some where between 0 and 4 
	//(0 -Bedroom_Back, 1-Livingroom_Back, 2-Lab_Back, 3-Library_Back, 4-Kitchen_Back)
	private int m_floorBgIndex = -1;
	
	// Normal Sprite holder
	private gtSprite m_spriteNormal;
	
	// Sprite with character holder
	private gtSprite [] m_spriteWithCharacter;

	private gtSprite m_spriteGlowOverlay;

	//Hiding spot's design(sprite) absolute x-y values
	private Vector2 m_position = Vector2.zero;

	private Vector2 m_offset = Vector2.zero;

	private bool m_isSelected = false;

	/// <summary>
	/// The private constructor also resets fields; as a MonoBehaviour the component is normally
	/// created by AddComponent, and Setup then sets every field it uses.
	/// </summary>
	private HidingSpot()
	{
		Zero();
	}

	public HidingSpot(HidingSpotType type)
	{
		Zero();

		m_hidingSpotType = type;
	}

	// set default values
	private void Zero()
	{
		m_hidingSpotType = HidingSpotType.NONE;
		m_indexInFloor = -1;
		m_currentFloor = -1;
		m_floorBgIndex = -1;
		m_position = Vector2.zero;
		m_offset = Vector2.zero;
		m_heroType = HeroType.NONE;
		m_isSelected = false;
	}

	// reset level data
	public void ResetLevel()
	{
		// DeleteAllImages reads m_spriteWithCharacter[i] without a null check on the array, so
		// ResetLevel must run only after Setup has created it.
		DeleteAllImages();
		Selected = false;
	}

	// restart current level
	public void RestartLevel()
	{
		SetState(HidingSpotState.NORMAL, HeroType.NONE);
		Selected = false;
	}

	/// <summary>
	/// Destroys the sprite objects but keeps the references, so a later Setup sees them as non-null
	/// and does not create new sprites.
	/// </summary>
	private void DeleteAllImages()
	{	
		if (null != m_spriteNormal)
		{
			Destroy(m_spriteNormal.gameObject);
		}
		
		for (int i = 0; i < MAX_CHARACTERS; i++)
		{
			if (null != m_spriteWithCharacter[i])
			{
				Destroy(m_spriteWithCharacter[i].gameObject);
			}
		}

		if (null != m_spriteGlowOverlay)
		{
			Destroy(m_spriteGlowOverlay.gameObject);
		}
	}
	
	private void Start()
	{
	
	}
	
	private void Update()
	{
		RenderDebugRect();
	}
	
	// render rectangles [ for debug purpose ]
	public void RenderDebugRect()
	{
	}

	/// <summary>
	/// Sprites are created only on the first call; later calls reposition and reset the existing
	/// sprites but do not change their images when the type changes.
	/// </summary>
	public void Setup(HidingSpotType type, int index, int floor, int floorBgIndex, int floorsInLevel, LevelOrientation orientation)
	{
		m_hidingSpotType = type;
		m_hidingSpotState = HidingSpotState.NORMAL;
		m_indexInFloor = index;
		m_currentFloor = floor;
		m_floorBgIndex = floorBgIndex;
		// Reads m_currentFloor, so it must come after the floor is assigned above.
		m_position = GetHidingSpotPosition(m_indexInFloor, m_currentFloor, m_floorBgIndex, floorsInLevel, orientation);

		string spriteName = GetSpriteFile(type, CharacterType.NONE);

		// create normal sprite
		if (null == m_spriteNormal)
		{
			// The normal and hidden sprites use depth 0 and the glow uses -1, so the glow draws on
			// a separate layer from the furniture.
			m_spriteNormal = gtSpriteManager.AddSprite((int)TextureAtlasIndex.GAME, spriteName, 0);
		}
		
		// create sprite with character
		if (null == m_spriteWithCharacter)
		{
			m_spriteWithCharacter = new gtSprite [MAX_CHARACTERS];
			
			for (int i = 0; i < MAX_CHARACTERS; i++)
			{	
				m_spriteWithCharacter[i] = gtSpriteManager.AddSprite((int)TextureAtlasIndex.GAME, spriteName + "_hidden", 0);
			}
		}

		// create glow overlay sprite
		if (null == m_spriteGlowOverlay)
		{
			m_spriteGlowOverlay = gtSpriteManager.AddSprite((int)TextureAtlasIndex.GAME, spriteName + "_glow", -1);
		}

		// The offset must be set before SetPosition, which adds it to every sprite position.
		UpdateOffset(type);
		SetPosition(m_position);

		// initial hiding spot with no occpant
		SetState(HidingSpotState.NORMAL, HeroType.NONE);
	} // end Setup

	public int Floor
	{
		get
		{
			return m_currentFloor;
		}
	}

	//gets the absolute location of current Hiding spot
	public Vector2 Position
	{
		get
		{
			return m_position;
		}
	}

	//gets the current hiding spot sprite's width & Height
	public Vector2 Dimension
	{
		get
		{
			return GetCurrentSpriteDimension();
		}
	}

	//gets the hiding spot type(Bear head, chair, etc..)
	public HidingSpotType Type
	{
		get
		{
			return m_hidingSpotType;
		}
	}

	public HidingSpotState State
	{
		get
		{
			return m_hidingSpotState;
		}
	}

	/// <summary>
	/// Returns an empty string for NONE or any type not listed; the "_hidden" and "_glow" suffixes
	/// are appended to this base name.
	/// </summary>
	private string GetSpriteFile(HidingSpotType type, CharacterType character)
	{
		string spriteName = string.Empty;
		switch(type)
		{
			case HidingSpotType.BEAR_HEAD:
				spriteName	= "bearhead";
				break;
			case HidingSpotType.BED:
				spriteName = "bed";
				break;
			case HidingSpotType.CABINET_BEDROOM:
				spriteName = "cabinet3";
				break;
			case HidingSpotType.CABINET_LAB:
				spriteName = "cabinet2";
				break;
			case HidingSpotType.CABINET_LIBRARY:
				spriteName = "cabinet1";
				break;
			case HidingSpotType.CHAIR:
				spriteName = "chair1";
				break;
			case HidingSpotType.CHEMISTRY_TABLE:
				spriteName = "chemtable";
				break;
			case HidingSpotType.CURTAINS:
				spriteName = "curtains";
				break;
			case HidingSpotType.DINING_TABLE:
				spriteName = "dining";
				break;
			case HidingSpotType.FIRE_PLACE_1:
				spriteName = "fireplace1";
				break;
			case HidingSpotType.FIRE_PLACE_2:
				spriteName = "fireplace2";
				break;
			case HidingSpotType.FRAME:
				spriteName = "frame";
				break;
			case HidingSpotType.KNIGHT:
				spriteName = "knight";
				break;
			case HidingSpotType.METER:
				spriteName = "meter";
				break;
			case HidingSpotType.MOOSE_HEAD:
				spriteName = "moosehead";
				break;
			case HidingSpotType.SOFA_1:
				spriteName = "sofa1";
				break;
			case HidingSpotType.SOFA_2:
				spriteName = "sofa2";
				break;
			case HidingSpotType.STOVE:
				spriteName = "stove";
				break;
		}
		
		return spriteName;
	}

	/// <summary>
	/// The index, floor and floorBgIndex arguments are not used for y; it reads m_currentFloor, and
	/// floorBgIndex is ignored.
	/// </summary>
	private Vector2 GetHidingSpotPosition(int index, int floor, int floorBgIndex, int floorsInLevel, LevelOrientation orientation)
	{
		float ios_decr_height = 0.0f;

		if (DeviceManager.Instance.CurrentReferenceDevice == Device.IPHONE_5 && orientation == LevelOrientation.VERTICAL)
		{
			// On the iPhone 5 reference device in a vertical level, every floor is shifted down by
			// 88 units.
			ios_decr_height = 88.0f;
		}

		Vector2 position = Vector2.zero;
		
		// - 60.0f = sprite height /2 
		float floorTopY = (120.0f * floorsInLevel) - 60.0f;
		//	120.0f = sprite height per floor
		float floorBottomY = (floorTopY - ((m_currentFloor-1) * 120.0f) - ios_decr_height);
		
		position.x = m_hidingSpotX[index];
		position.y = floorBottomY;
		
		return position;
	}
	
	/// <summary>
	/// m_position stores the spot position without the offset; the offset is applied only to the
	/// sprites.
	/// </summary>
	private void SetPosition(float x, float y)
	{
		m_position.x = x;
		m_position.y = y;

		if (null != m_spriteNormal)
		{
			m_spriteNormal.SetPos(x + m_offset.x, y + m_offset.y);
		}

		if (null != m_spriteWithCharacter)
		{
			for (int i = 0; i < MAX_CHARACTERS; i++)
			{	
				if (null != m_spriteWithCharacter[i])
				{
					m_spriteWithCharacter[i].SetPos(x + m_offset.x, y + m_offset.y);
				}
			}
		}

		if (null != m_spriteGlowOverlay)
		{
			m_spriteGlowOverlay.SetPos(x + m_offset.x, y + m_offset.y);
		}
	}
	
	// overload
	private void SetPosition(Vector2 position)
	{
		SetPosition(position.x, position.y);
	}

	// sets parent GO for the sprites
	public void SetParent(GameObject parentGO)
	{
		if (null != m_spriteNormal)
		{
			m_spriteNormal.gameObject.transform.parent = parentGO.transform;
		}

		if (null != m_spriteWithCharacter)
		{
			for (int i = 0; i < MAX_CHARACTERS; i++)
			{	
				if (null != m_spriteWithCharacter[i])
				{
					m_spriteWithCharacter[i].gameObject.transform.parent = parentGO.transform;
				}
			}
		}

		if (null != m_spriteGlowOverlay)
		{
			m_spriteGlowOverlay.gameObject.transform.parent = parentGO.transform;
		}
		
	} // end SetParent

	// this method shows the hiding spot as per state
	public void SetState(HidingSpotState state, HeroType type)
	{
		// The state and hero are stored before the sprites change, so State reflects the request
		// even when nothing is drawn.
		m_hidingSpotState = state;
		m_heroType = type;
		HideAllImages();

		switch (state)
		{
			case HidingSpotState.NORMAL:
				if (null != m_spriteNormal)
				{
					m_spriteNormal.hidden = false;
				}
				Selected = false;
				break;

			case HidingSpotState.HAS_CHARACTER:
				if (null != m_spriteWithCharacter)
				{
					// HeroType is used directly as the sprite slot index, so only a value below
					// MAX_CHARACTERS reaches a valid slot.
					int charactersIndex = (int)m_heroType;

					if (MAX_CHARACTERS <= charactersIndex)
					{
						// Debug.Break only pauses the editor; execution goes on to the array
						// access on the next line.
						Debug.Break();
					}

					if (null != m_spriteWithCharacter[charactersIndex])
					{
						m_spriteWithCharacter[charactersIndex].hidden = false;
					}
				}
				Selected = true;
				break;
		}
	
	} // end SetState

	/// <summary>
	/// Setting this always shows the glow overlay: white at full alpha when selected, black at 0.8
	/// alpha when not. Call HideAllImages afterward to remove it.
	/// </summary>
	public bool Selected
	{
		get
		{
			return  m_isSelected;
		}
		set
		{
			m_isSelected = value;

			if (null != m_spriteGlowOverlay)
			{
				m_spriteGlowOverlay.hidden = false;

				if (m_isSelected)
				{
					m_spriteGlowOverlay.SetColor(Color.white);
					m_spriteGlowOverlay.SetAlpha(1.0f);
				}
				else
				{
					m_spriteGlowOverlay.SetColor(Color.black);
					m_spriteGlowOverlay.SetAlpha(0.8f);
				}
			}
		}
	}

	/// <summary>
	/// Like DeleteAllImages, this indexes m_spriteWithCharacter without checking the array, so it
	/// needs Setup to have run first.
	/// </summary>
	public void HideAllImages()
	{
		// dehighlight
		if (null != m_spriteNormal)
		{
			m_spriteNormal.hidden = true;
		}

		// dehighlight 
		for (int i = 0; i < MAX_CHARACTERS; i++)
		{	
			if (null != m_spriteWithCharacter[i])
			{
				m_spriteWithCharacter[i].hidden = true;
			}
		}

		if (null != m_spriteGlowOverlay)
		{
			m_spriteGlowOverlay.hidden = true;
		}
	}
	
	// determines which sprite is active 
	// and returns its dimension
	private Vector2 GetCurrentSpriteDimension()
	{
		Vector2 dimension = Vector2.zero;
		
		gtSprite currentSprite = null;
		
		if (null != m_spriteNormal && !m_spriteNormal.hidden)
		{
			currentSprite = m_spriteNormal;
		}
		else if (null != m_spriteWithCharacter && m_heroType != HeroType.NONE)
		{
			currentSprite = m_spriteWithCharacter[(int)m_heroType];
		}

		if (null != currentSprite)
		{
			dimension.x = currentSprite.width ;
			dimension.y = currentSprite.height;
		}
		
		return dimension;
		
	} // end GetCurrentSpriteDimension
	
	// each sprite has offset 
	// update offset according to current Hiding spot type
	private void UpdateOffset(HidingSpotType type)
	{
		switch (type)
		{
			case HidingSpotType.BEAR_HEAD:
				m_offset.x = 0;
				m_offset.y = -5;
				break;
				
			case HidingSpotType.BED:
				m_offset.x = 0;
				m_offset.y = 8;
				break;
				
			case HidingSpotType.CABINET_BEDROOM:
				m_offset.x = 0;
				m_offset.y = 14;
				break;
				
			case HidingSpotType.CABINET_LAB:
				m_offset.x = 0;
				m_offset.y = 6;
				break;
				
			case HidingSpotType.CABINET_LIBRARY:
				m_offset.x = 0;
				m_offset.y = 6;
				break;
				
			case HidingSpotType.CHAIR:
				m_offset.x = 0;
				m_offset.y = -3;
				break;
				
			case HidingSpotType.CHEMISTRY_TABLE:
				m_offset.x = 0;
				m_offset.y = 1;
				break;
				
			case HidingSpotType.CURTAINS:
				m_offset.x = 0;
				m_offset.y = 2;
				break;
				
			case HidingSpotType.DINING_TABLE:
				m_offset.x = 0;
				m_offset.y = -13;
				break;
				
			case HidingSpotType.FIRE_PLACE_1:
				m_offset.x = 0;
				m_offset.y = 12;
				break;
				
			case HidingSpotType.FIRE_PLACE_2:
				m_offset.x = 0;
				m_offset.y = 12;
				break;
				
			case HidingSpotType.FRAME:
				m_offset.x = 0;
				m_offset.y = -5;
				break;
				
			case HidingSpotType.KNIGHT:
				m_offset.x = 0;
				m_offset.y = 5;
				break;
				
			case HidingSpotType.METER:
				m_offset.x = 0;
				m_offset.y = 14;
				break;
				
			case HidingSpotType.MOOSE_HEAD:
				m_offset.x = 0;
				m_offset.y = -5;
				break;
				
			case HidingSpotType.SOFA_1:
				m_offset.x = 0;
				m_offset.y = -4;
				break;
				
			case HidingSpotType.SOFA_2:
				m_offset.x = 0;
				m_offset.y = -4;
				break;
				
			case HidingSpotType.STOVE:
				m_offset.x = 0;
				m_offset.y = 14;
				break;
		} // end switch
	} // end UpdateOffset
} // end HidingSpot
