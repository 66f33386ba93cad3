using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of effects. AddEffect hands out an effect of the type that is free (Available, or stopped
/// since: one-shot effects are never given back) or makes a new one from the prefab, set up and
/// on the given depth.
/// </summary>
public class EffectManager
{
	private List<EffectAsset> m_effectAssetList;

	public EffectManager()
	{
		m_effectAssetList = new List<EffectAsset>();
	}

	public EffectAsset AddEffect(GameObject effectPrefab, EffectType type, bool isLoop, bool playOnceAndStop, int depth)
	{
		EffectAsset ret = null;

		foreach (EffectAsset ea in m_effectAssetList)
		{
			if (type == ea.Type && (ea.Available || EffectAnimationState.STOPPED == ea.Effect.State))
			{
				ret = ea;
				break;
			}
		}

		//if not, add
		if (null == ret)
		{
			GameObject effectGO = (GameObject)Object.Instantiate(effectPrefab);
			effectGO.name = "Effect - " + type;

			ret = new EffectAsset(effectGO, type);
			m_effectAssetList.Add(ret);
		}

		ret.Available = true;
		ret.Effect.Setup(type, Vector2.zero, isLoop, playOnceAndStop);
		ret.Effect.SetLayer(depth);

		return ret;
	}

	public List<EffectAsset> EffectAssetList
	{
		get { return m_effectAssetList; }
	}
}
