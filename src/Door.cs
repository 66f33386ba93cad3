using UnityEngine;

/// <summary>
/// One door of a DoorPair, the component of the door prefab. m_state is what a character arriving
/// at the door sees (it may enter only a closed door); DoorAnimState is what a character waiting
/// at the door sees: a closed door starts opening the first time it is asked, and reads
/// DOOR_OPENED once DOOR_ANIMATION_TIME has passed.
/// </summary>
public class Door : MonoBehaviour
{
	private const float DOOR_ANIMATION_TIME = 0.3f;

	// above a character's back view (12, inside the door) and below a character (30)
	private const int DOOR_DEPTH = 20;

	// 1-based floor and 0-based slot in the floor's door positions
	public int m_floor = -1;
	public int m_indexInFloor = -1;

	// the other door of the pair, -1 when there is none
	public int m_targetDoorFloor = -1;
	public int m_targetDoorIndexInFloor = -1;

	public DoorState m_state = DoorState.DOOR_CLOSED;

	private float m_animTimeElapsed = 0.0f;

	private gtSprite m_doorCloseSprite;
	private gtSprite m_doorOpenSprite;

	private Color m_doorColor = Color.white;
	private bool m_colorHidden = false;
	private bool m_isHidden = true;

	/// <summary>
	/// Sprites are created only on the first call; later calls (the door reused in another level)
	/// move them and close the door.
	/// </summary>
	public void Setup(DoorColor color, int floor, int indexInFloor, Vector2 position)
	{
		if (null == m_doorCloseSprite)
		{
			m_doorCloseSprite = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Door/door", DOOR_DEPTH);
			m_doorCloseSprite.gameObject.transform.parent = gameObject.transform;

			m_doorOpenSprite = gtSpriteManager.AddSprite((int)SpriteSheet.GAME_ASSETS, "Door/door_open", DOOR_DEPTH);
			m_doorOpenSprite.gameObject.transform.parent = gameObject.transform;
		}

		m_floor = floor;
		m_indexInFloor = indexInFloor;
		m_targetDoorFloor = -1;
		m_targetDoorIndexInFloor = -1;

		m_doorColor = GetColor(color);
		HideColor(m_colorHidden);

		m_doorCloseSprite.SetPos(position);
		m_doorOpenSprite.SetPos(position);

		RestoreOriginalState();
	}

	private void Update()
	{
		if (DoorState.DOOR_OPENING == m_state)
		{
			m_animTimeElapsed += Time.deltaTime;

			if (m_animTimeElapsed >= DOOR_ANIMATION_TIME)
			{
				UpdateDoorState(DoorState.DOOR_OPENED);
			}
		}
	}

	public DoorState DoorAnimState
	{
		get
		{
			// Nobody else starts the opening: the characters only wait for DOOR_OPENED.
			if (DoorState.DOOR_CLOSED == m_state)
			{
				UpdateDoorState(DoorState.DOOR_OPENING);
			}

			return m_state;
		}
	}

	public void UpdateDoorState(DoorState state)
	{
		m_state = state;
		m_animTimeElapsed = 0.0f;

		if (DoorState.DOOR_OPENED == state || DoorState.DOOR_CLOSED == state)
		{
			UpdateSprites();
		}
	}

	// back to a closed door once a character has gone through
	public void RestoreOriginalState()
	{
		UpdateDoorState(DoorState.DOOR_CLOSED);
	}

	public Vector2 GetDoorSpritePosition()
	{
		return m_doorCloseSprite.GetPos();
	}

	public void Show(bool show)
	{
		m_isHidden = !show;
		UpdateSprites();
	}

	// the pair colour tints the door; hidden, the door is plain (memory levels)
	public void HideColor(bool hide)
	{
		m_colorHidden = hide;

		Color color = (hide ? Color.white : m_doorColor);
		m_doorCloseSprite.SetColor(color);
		m_doorOpenSprite.SetColor(color);
	}

	// level left: no place, no target, closed and hidden
	public void ResetDoor()
	{
		m_floor = -1;
		m_indexInFloor = -1;
		m_targetDoorFloor = -1;
		m_targetDoorIndexInFloor = -1;

		HideColor(false);
		RestoreOriginalState();
		Show(false);
	}

	private void UpdateSprites()
	{
		bool opened = (DoorState.DOOR_OPENED == m_state);

		m_doorCloseSprite.hidden = m_isHidden || opened;
		m_doorOpenSprite.hidden = m_isHidden || !opened;
	}

	private Color GetColor(DoorColor color)
	{
		Color ret = Color.white;

		switch (color)
		{
			case DoorColor.COLOR_BLUE:
				ret = new Color(0.25f, 0.45f, 1.0f);
				break;
			case DoorColor.COLOR_CYAN:
				ret = new Color(0.2f, 0.9f, 0.9f);
				break;
			case DoorColor.COLOR_GREEN:
				ret = new Color(0.3f, 0.85f, 0.3f);
				break;
			case DoorColor.COLOR_PINK:
				ret = new Color(1.0f, 0.55f, 0.8f);
				break;
			case DoorColor.COLOR_PURPLE:
				ret = new Color(0.6f, 0.35f, 0.9f);
				break;
			case DoorColor.COLOR_RED:
				ret = new Color(1.0f, 0.25f, 0.25f);
				break;
			case DoorColor.COLOR_YELLOW:
				ret = new Color(1.0f, 0.9f, 0.2f);
				break;
		}

		return ret;
	}
}
