using UnityEngine;

/// <summary>
/// The component of the effect prefab: one animated sprite per EffectType. The GameObject stays at
/// the origin and only the sprite is placed, so after SetParent a tween on the GameObject moves
/// the sprite by the tween's offset. A one-shot effect reads STOPPED once it has played.
/// </summary>
public class Effect : MonoBehaviour
{
	private const float EFFECT_FPS = 12.0f;
	private const int EFFECT_DEPTH = 50;

	private EffectType m_type = EffectType.NONE;
	private EffectAnimationState m_state = EffectAnimationState.NONE;
	private gtAnimatedSprite m_animSprite = null;

	private bool m_isLoop = false;
	private bool m_playOnceAndStop = false;

	/// <summary>
	/// The sprite is created on the first call only; a pooled effect is always set up again with
	/// its own type.
	/// </summary>
	public void Setup(EffectType type, Vector2 position, bool isLoop, bool playOnceAndStop)
	{
		m_type = type;
		m_isLoop = isLoop;
		m_playOnceAndStop = playOnceAndStop;
		m_state = EffectAnimationState.NONE;

		if (null == m_animSprite)
		{
			m_animSprite = gtSpriteManager.AddAnimatedSprite((int)SpriteSheet.GAME_ASSETS, GetAnimationFile(m_type), EFFECT_DEPTH, EFFECT_FPS, 1, false);
		}

		// NONE (the time stopper and the teleportation hat show none) has no frames, so no sprite
		if (null == m_animSprite)
		{
			return;
		}

		m_animSprite.Hide(true);
		m_animSprite.SetAlpha(1.0f);
		SetPosition(position);
	}

	private void Update()
	{
		if (EffectAnimationState.PLAYING == m_state && m_animSprite.IsAnimationCompleted())
		{
			m_state = EffectAnimationState.STOPPED;
		}
	}

	public void Play()
	{
		if (null == m_animSprite)
		{
			return;
		}

		if (m_isLoop)
		{
			m_animSprite.loopCycles = -1;
			m_animSprite.PlayAnim();
		}
		else if (m_playOnceAndStop)
		{
			m_animSprite.Hide(false);
			m_animSprite.PlayOnceAndStop();
		}
		else
		{
			m_animSprite.PlayOnce();
		}

		m_state = EffectAnimationState.PLAYING;
	}

	public void Stop()
	{
		m_animSprite.Stop();
	}

	public void Pause(bool pause)
	{
		m_animSprite.PauseAnim(pause);
	}

	public void UpdateSpritesOnce()
	{
		m_animSprite.UpdateSpritesOnce();
	}

	public EffectAnimationState State
	{
		get { return m_state; }
	}

	public void SetState(EffectAnimationState state)
	{
		m_state = state;
	}

	public void SetAlpha(float alpha)
	{
		m_animSprite.SetAlpha(alpha);
	}

	public void SetHidden(bool hidden)
	{
		m_animSprite.Hide(hidden);
	}

	public void SetPosition(Vector2 position)
	{
		if (null == m_animSprite)
		{
			return;
		}

		m_animSprite.SetPos(position);
	}

	// mirrored while the character it follows looks left
	public void SetMirror(bool mirror, LookDirection lookDirection)
	{
		m_animSprite.Mirror(false, mirror);
	}

	public void SetLayer(int depth)
	{
		if (null == m_animSprite)
		{
			return;
		}

		m_animSprite.SetLayer(depth);
	}

	// degrees
	public void SetRotation(float angle)
	{
		m_animSprite.SetRotation(angle);
	}

	public void SetParent()
	{
		m_animSprite.gameObject.transform.parent = gameObject.transform;
	}

	public void DeleteMe()
	{
		Destroy(m_animSprite.gameObject);
		Destroy(gameObject);
	}

	// numbered frames on the game sheet, e.g. "Effects/candy_collected_1"
	private string GetAnimationFile(EffectType type)
	{
		string animationFile = string.Empty;
		switch (type)
		{
			case EffectType.CANDY_COLLECTED:
				animationFile = "Effects/candy_collected_";
				break;
			case EffectType.SUGAR_RUSH_POWERUP_COLLECTED:
				animationFile = "Effects/sugar_rush_";
				break;
			case EffectType.MONSTER_COSTUME_POWERUP_COLLECTED:
				animationFile = "Effects/monster_costume_";
				break;
			case EffectType.FREEZE_POWERUP_COLLECTED:
				animationFile = "Effects/freeze_";
				break;
			case EffectType.TOUCH_INDICATOR:
				animationFile = "Effects/touch_";
				break;
			case EffectType.WARNING:
				animationFile = "Effects/warning_";
				break;
			case EffectType.ARROW_INDICATOR:
				animationFile = "Effects/arrow_";
				break;
			case EffectType.CORRECT_INDICATOR:
				animationFile = "Effects/correct_";
				break;
			case EffectType.CORRECT_STATIC_INDICATOR:
				animationFile = "Effects/correct_static_";
				break;
			case EffectType.WRONG_INDICATOR:
				animationFile = "Effects/wrong_";
				break;
			case EffectType.WRONG_STATIC_INDICATOR:
				animationFile = "Effects/wrong_static_";
				break;
			case EffectType.POOF:
				animationFile = "poof_";
				break;
			case EffectType.SUGAR_RUSH_GLOW:
				animationFile = "Effects/sugar_rush_glow_";
				break;
			case EffectType.ITEM_SPAWN:
				animationFile = "Effects/item_spawn_";
				break;
		}

		return animationFile;
	}
}
