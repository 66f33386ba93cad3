using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All hiding spots of one type made so far; a level reuses the free (disabled) ones before it
/// makes new ones.
/// </summary>
public class HidingSpotAsset
{
	private HidingSpotType m_type;
	private List<HidingSpotInfo> m_hidingSpotInfoList;

	public HidingSpotAsset(HidingSpotType type)
	{
		m_type = type;
		m_hidingSpotInfoList = new List<HidingSpotInfo>();
	}

	public HidingSpotType Type
	{
		get { return m_type; }
	}

	public int CurrentAddedCount
	{
		get { return m_hidingSpotInfoList.Count; }
	}

	// -1 when every spot is in use
	public int GetFreeHidingSpotIndex()
	{
		for (int i = 0; i < m_hidingSpotInfoList.Count; i++)
		{
			if (!m_hidingSpotInfoList[i].Enabled)
			{
				return i;
			}
		}

		return -1;
	}

	public HidingSpotInfo GetHidingSpotInfo(int index)
	{
		return m_hidingSpotInfoList[index];
	}

	public HidingSpotInfo AddHidingSpotInfo(GameObject hidingSpotPrefab)
	{
		HidingSpotInfo hidingSpotInfo = new HidingSpotInfo(hidingSpotPrefab, m_type);
		m_hidingSpotInfoList.Add(hidingSpotInfo);

		return hidingSpotInfo;
	}

	public void SetEnabled(int index, bool enabled)
	{
		m_hidingSpotInfoList[index].Enabled = enabled;
	}
}
