// Stand-in for the iTween tweening library: a small working replacement written from the game's calls.
// Each tween is an iTween component on the moved object. It moves the transform in Update and calls
// "oncomplete" / "onupdate" by name on the components of the target object, as Unity's SendMessage would.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	public enum EaseType
	{
		easeOutExpo,
		linear
	}

	private enum TweenKind
	{
		MoveTo,
		MoveBy,
		Shake
	}

	private TweenKind m_kind;
	private Hashtable m_args;
	private float m_time;
	private float m_delay;
	private float m_elapsed;
	private float m_lastRealTime;
	private EaseType m_easeType;
	private LoopType m_loopType;
	private bool m_ignoreTimeScale;
	private bool m_stopped;
	private Vector3[] m_points;
	private Vector3 m_shakeStart;
	private Vector3 m_shakeAmount;

	#region Static API

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, TweenKind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, TweenKind.MoveBy);
	}

	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), TweenKind.MoveBy);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), TweenKind.Shake);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, TweenKind.Shake);
	}

	// Removes every tween running on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.m_stopped = true;
			Destroy(tween);
		}
	}

	#endregion

	private static void Launch(GameObject target, Hashtable args, TweenKind kind)
	{
		// Keys are matched in lower case ("loopType" works) and numbers may come as int or double.
		Hashtable cleanArgs = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			if (value is int || value is double)
			{
				value = Convert.ToSingle(value);
			}
			cleanArgs[((string)entry.Key).ToLower()] = value;
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = cleanArgs;
		tween.m_time = cleanArgs.Contains("time") ? (float)cleanArgs["time"] : 1f;
		tween.m_delay = cleanArgs.Contains("delay") ? (float)cleanArgs["delay"] : 0f;
		tween.m_easeType = EaseType.easeOutExpo;
		if (cleanArgs["easetype"] is EaseType)
		{
			tween.m_easeType = (EaseType)cleanArgs["easetype"];
		}
		else if (cleanArgs["easetype"] is string)
		{
			tween.m_easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)cleanArgs["easetype"], true);
		}
		tween.m_loopType = cleanArgs.Contains("looptype") ? (LoopType)cleanArgs["looptype"] : LoopType.none;
		tween.m_ignoreTimeScale = cleanArgs.Contains("ignoretimescale") && (bool)cleanArgs["ignoretimescale"];
		tween.m_lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (m_stopped)
		{
			return;
		}

		float delta = Time.deltaTime;
		if (m_ignoreTimeScale)
		{
			float now = Time.realtimeSinceStartup;
			delta = now - m_lastRealTime;
			m_lastRealTime = now;
		}

		if (m_delay > 0f)
		{
			m_delay -= delta;
			return;
		}

		// The start values are taken when the tween begins, after its delay.
		if (m_points == null)
		{
			Begin();
		}

		m_elapsed += delta;
		float t = (m_time > 0f) ? Math.Min(m_elapsed / m_time, 1f) : 1f;
		Apply(t);
		CallBack("onupdate");

		if (t >= 1f)
		{
			if (m_loopType == LoopType.none)
			{
				m_stopped = true;
				Destroy(this);
				CallBack("oncomplete");
			}
			else
			{
				m_elapsed = 0f;
				if (m_loopType == LoopType.pingPong)
				{
					Array.Reverse(m_points);
				}
			}
		}
	}

	private void Begin()
	{
		Vector3 start = transform.position;
		if (m_kind == TweenKind.MoveTo)
		{
			if (m_args.Contains("path"))
			{
				Vector3[] path = (Vector3[])m_args["path"];
				m_points = new Vector3[path.Length + 1];
				m_points[0] = start;
				Array.Copy(path, 0, m_points, 1, path.Length);
			}
			else
			{
				m_points = new Vector3[] { start, (Vector3)m_args["position"] };
			}
		}
		else if (m_kind == TweenKind.MoveBy)
		{
			m_points = new Vector3[] { start, start + GetAmount() };
		}
		else
		{
			m_points = new Vector3[] { start };
			m_shakeStart = start;
			m_shakeAmount = GetAmount();
		}
	}

	// "amount" as a Vector3, or its parts as "x", "y", "z".
	private Vector3 GetAmount()
	{
		if (m_args.Contains("amount"))
		{
			return (Vector3)m_args["amount"];
		}
		Vector3 amount = Vector3.zero;
		if (m_args.Contains("x"))
		{
			amount.x = (float)m_args["x"];
		}
		if (m_args.Contains("y"))
		{
			amount.y = (float)m_args["y"];
		}
		if (m_args.Contains("z"))
		{
			amount.z = (float)m_args["z"];
		}
		return amount;
	}

	private void Apply(float t)
	{
		if (m_kind == TweenKind.Shake)
		{
			// Random offsets within the amount, shrinking to nothing; the object ends where it began.
			float scale = 1f - t;
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-m_shakeAmount.x, m_shakeAmount.x) * scale,
			                             UnityEngine.Random.Range(-m_shakeAmount.y, m_shakeAmount.y) * scale,
			                             UnityEngine.Random.Range(-m_shakeAmount.z, m_shakeAmount.z) * scale);
			transform.position = m_shakeStart + offset;
			return;
		}

		float eased = (t >= 1f) ? 1f : Ease(t);
		transform.position = PointOnPath(eased);
	}

	private float Ease(float t)
	{
		if (m_easeType == EaseType.linear)
		{
			return t;
		}
		return 1f - (float)Math.Pow(2.0, -10.0 * t);
	}

	// The point at the given share of the path's length, walking straight from point to point.
	private Vector3 PointOnPath(float share)
	{
		float total = 0f;
		for (int i = 1; i < m_points.Length; i++)
		{
			total += Distance(m_points[i - 1], m_points[i]);
		}
		float distance = share * total;
		for (int i = 1; i < m_points.Length; i++)
		{
			float length = Distance(m_points[i - 1], m_points[i]);
			if (distance <= length && length > 0f)
			{
				return m_points[i - 1] + (m_points[i] - m_points[i - 1]) * (distance / length);
			}
			distance -= length;
		}
		return m_points[m_points.Length - 1];
	}

	private static float Distance(Vector3 a, Vector3 b)
	{
		float x = b.x - a.x;
		float y = b.y - a.y;
		float z = b.z - a.z;
		return (float)Math.Sqrt(x * x + y * y + z * z);
	}

	// Calls the named method on every component of the target that has it (the tweened object unless
	// "<key>target" is given), passing "<key>params" when the method takes an argument.
	private void CallBack(string key)
	{
		if (!m_args.Contains(key))
		{
			return;
		}
		GameObject target = m_args.Contains(key + "target") ? (GameObject)m_args[key + "target"] : gameObject;
		string methodName = (string)m_args[key];
		foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new object[] { m_args[key + "params"] });
			}
		}
	}
}
