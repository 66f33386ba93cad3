using UnityEngine;

/// <summary>
/// One hiding spot made from the hiding spot prefab; Enabled says whether it is in the current
/// level.
/// </summary>
public class HidingSpotInfo
{
	private HidingSpotType m_type;
	private HidingSpot m_hidingSpot;
	private bool m_enabled;

	public HidingSpotInfo(GameObject hidingSpotPrefab, HidingSpotType type)
	{
		m_type = type;

		GameObject hidingSpotGO = (GameObject)Object.Instantiate(hidingSpotPrefab);
		hidingSpotGO.name = "Hiding Spot - " + type;
		m_hidingSpot = (HidingSpot)hidingSpotGO.GetComponent("HidingSpot");

		m_enabled = false;
	}

	public HidingSpot HidingSpot
	{
		get { return m_hidingSpot; }
	}

	// the spot shows itself in Setup; disabled, it is hidden
	public bool Enabled
	{
		get { return m_enabled; }
		set
		{
			m_enabled = value;

			if (!m_enabled)
			{
				m_hidingSpot.HideAllImages();
			}
		}
	}

	// places the spot: index in the floor (left to right), 1-based floor
	public void UpdateHidingSpotInfo(int indexInFloor, int floor, int floorBgIndex, int floorsInLevel, LevelOrientation orientation)
	{
		m_hidingSpot.Setup(m_type, indexInFloor, floor, floorBgIndex, floorsInLevel, orientation);
	}
}
