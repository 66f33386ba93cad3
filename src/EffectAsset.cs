using UnityEngine;

/// <summary>
/// One pooled effect: the GameObject made from the effect prefab and its Effect. The user sets
/// Available to false while it plays.
/// </summary>
public class EffectAsset
{
	private EffectType m_type;
	private GameObject m_effectGO;
	private Effect m_effect;
	private bool m_available;

	public EffectAsset(GameObject effectGO, EffectType type)
	{
		m_type = type;
		m_effectGO = effectGO;
		m_effect = (Effect)m_effectGO.GetComponent("Effect");
		m_available = true;
	}

	public EffectType Type
	{
		get { return m_type; }
	}

	public GameObject EffectGO
	{
		get { return m_effectGO; }
	}

	public Effect Effect
	{
		get { return m_effect; }
	}

	public bool Available
	{
		get { return m_available; }
		set { m_available = value; }
	}
}
