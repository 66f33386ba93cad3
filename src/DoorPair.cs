using UnityEngine;

/// <summary>
/// The two doors of one colour in a level; a character going in at one comes out at the other.
/// Doors are made from the door prefab when first placed and reused by later levels.
/// </summary>
public class DoorPair
{
	private const int MAX_DOORS = 2;

	private DoorColor m_color;
	private Door[] m_doors;

	// doors placed in the current level, also the slot of the next one
	private int m_doorsUpdated;
	private bool m_enabled;

	public DoorPair(DoorColor color)
	{
		m_color = color;
		m_doors = new Door[MAX_DOORS];
		m_doorsUpdated = 0;
		m_enabled = false;
	}

	public DoorColor Color
	{
		get { return m_color; }
	}

	// true while the pair belongs to the current level
	public bool Enabled
	{
		get { return m_enabled; }
	}

	public int DoorsUpdated
	{
		get { return m_doorsUpdated; }
	}

	public Door GetDoor(int index)
	{
		return m_doors[index];
	}

	public void ShowDoors(bool show)
	{
		m_enabled = show;

		for (int i = 0; i < MAX_DOORS; i++)
		{
			if (null != m_doors[i])
			{
				m_doors[i].Show(show);
			}
		}
	}

	// floor is 1-based, indexInFloor the door slot in the floor
	public void UpdateDoorInfo(ref GameObject doorPrefab, int index, int floor, int indexInFloor, Vector2 position)
	{
		if (null == m_doors[index])
		{
			GameObject doorGO = (GameObject)Object.Instantiate(doorPrefab);
			doorGO.name = "Door - " + m_color + " - " + index;
			m_doors[index] = (Door)doorGO.GetComponent("Door");
		}

		m_doors[index].Setup(m_color, floor, indexInFloor, position);
		m_doors[index].Show(m_enabled);

		m_doorsUpdated++;
	}

	// each door leads to the other one, once both are placed
	public void AssignTargetDoorInformation()
	{
		if (MAX_DOORS == m_doorsUpdated)
		{
			m_doors[0].m_targetDoorFloor = m_doors[1].m_floor;
			m_doors[0].m_targetDoorIndexInFloor = m_doors[1].m_indexInFloor;

			m_doors[1].m_targetDoorFloor = m_doors[0].m_floor;
			m_doors[1].m_targetDoorIndexInFloor = m_doors[0].m_indexInFloor;
		}
	}

	public void HideDoorColors(bool hide)
	{
		for (int i = 0; i < MAX_DOORS; i++)
		{
			if (null != m_doors[i])
			{
				m_doors[i].HideColor(hide);
			}
		}
	}

	// level restart: both doors closed
	public void RestoreDoorState()
	{
		for (int i = 0; i < MAX_DOORS; i++)
		{
			if (null != m_doors[i])
			{
				m_doors[i].RestoreOriginalState();
			}
		}
	}

	// before a new level: no door placed, default colour, hidden
	public void ResetDoorInfo()
	{
		m_doorsUpdated = 0;

		for (int i = 0; i < MAX_DOORS; i++)
		{
			if (null != m_doors[i])
			{
				m_doors[i].ResetDoor();
			}
		}
	}
}
