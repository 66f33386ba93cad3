// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour (only what the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : m_name; }
			set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else m_name = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		public static void Destroy(Object o)
		{
			if (!IsNull(o)) Host.QueueDestroy(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null && o is Component) go = ((Component)o).gameObject;
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Clone(original, position, rotation);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		/// <summary>
		/// Setting enabled only stores the flag in this stub, whereas Unity also calls OnEnable or
		/// OnDisable on a MonoBehaviour when the value changes on an active object.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal bool m_done;
		internal int m_frame;
	}

	public class WaitForSeconds
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new object[] { value }));
		}
	}
}
