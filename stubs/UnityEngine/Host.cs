// Stand-in for the Unity engine: the player loop and the API the host program (player/, tests) drives it with.
// Messages (Awake, Start, Update, ...) are found by reflection, private and inherited ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<string> s_sceneOrder = new List<string>();
		internal static string s_pendingLevel;
		internal static int s_levelIndex;
		internal static bool s_quitRequested;

		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static List<Object> s_toDestroy = new List<Object>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Touch> s_pendingTouches = new List<Touch>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static bool s_pendingEscape;
		static bool s_buildingScene;
		static bool s_quitDone;
		static float s_fixedTime;
		static int s_seed;

		// where prints go: scene loads, opened URLs, Debug.Log
		public static Action<string> Log = Console.WriteLine;
		// where errors go: Debug.LogError, Debug.Break, exceptions thrown by the game's messages
		public static Action<string> ErrorLog = Console.Error.WriteLine;
		public static string ResourcesRoot = "Resources";
		public static string SaveFolder = "save";
		public static float FrameTime = 1f / 30f;

		public static string CurrentScene { get; private set; }
		public static float Time { get { return UnityEngine.Time.time; } }
		public static bool QuitRequested { get { return s_quitRequested; } }
		public static IList<string> GuiLabels { get { return GUI.s_labels.AsReadOnly(); } }

		public static int Seed
		{
			get { return s_seed; }
			set { s_seed = value; Random.s_random = new System.Random(value); }
		}

		public static DeviceOrientation DeviceOrientation
		{
			get { return Input.s_deviceOrientation; }
			set { Input.s_deviceOrientation = value; }
		}

		// the landscape size; portrait orientations swap it
		public static void SetScreenSize(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		internal static void Print(string line)
		{
			if (Log != null) Log(line);
		}

		internal static void PrintError(string line)
		{
			if (ErrorLog != null) ErrorLog(line);
		}

		// ---- scenes ----

		// the first scene registered has build index 0
		public static void RegisterScene(string name, Action build)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
			s_scenes[name] = build;
		}

		public static void Start(string bootScene)
		{
			LoadScene(bootScene, false);
		}

		// a GameObject that is an asset: outside the scene, never updated nor unloaded; Instantiate clones it
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_isPrefab = true;
			s_objects.Remove(go);
			return go;
		}

		public static List<GameObject> Objects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
			{
				if (!go.m_destroyed) list.Add(go);
			}
			return list;
		}

		static void LoadScene(string name, bool sendLoaded)
		{
			string canonical = null;
			foreach (string s in s_sceneOrder)
			{
				if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase)) canonical = s;
			}
			if (canonical == null)
			{
				PrintError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
			}
			s_objects.RemoveAll(g => g.m_destroyed);
			s_levelIndex = s_sceneOrder.IndexOf(canonical);
			CurrentScene = canonical;
			UnityEngine.Time.s_levelLoadTime = UnityEngine.Time.s_time;
			Print("SCENE " + canonical);
			s_buildingScene = true;
			try
			{
				s_scenes[canonical]();
			}
			catch (Exception e)
			{
				PrintError("Building scene " + canonical + ": " + e);
			}
			s_buildingScene = false;
			foreach (GameObject go in s_objects.ToArray())
			{
				AwakePending(go);
			}
			if (sendLoaded) Broadcast("OnLevelWasLoaded", s_levelIndex);
		}

		// ---- frames ----

		public static void FeedTouch(TouchPhase phase, Vector2 position)
		{
			Touch t = new Touch();
			t.m_phase = phase;
			t.m_position = position;
			s_pendingTouches.Add(t);
		}

		public static void PressEscape()
		{
			s_pendingEscape = true;
		}

		public static void Step()
		{
			UnityEngine.Time.s_frameCount++;
			UnityEngine.Time.s_realtime += FrameTime;
			UnityEngine.Time.s_deltaTime = FrameTime * UnityEngine.Time.timeScale;
			UnityEngine.Time.s_time += UnityEngine.Time.s_deltaTime;

			Input.s_touches = s_pendingTouches.ToArray();
			s_pendingTouches.Clear();
			if (Input.s_touches.Length > 0) Input.s_mousePosition = Input.s_touches[0].m_position;
			Input.s_escapeUp = s_pendingEscape;
			s_pendingEscape = false;

			s_fixedTime += UnityEngine.Time.s_deltaTime;
			// FixedUpdate goes to every awoken behaviour before the Start pass below, so it can
			// reach one whose Start has not run yet. Unity calls Start before the first
			// FixedUpdate.
			while (UnityEngine.Time.fixedDeltaTime > 0f && s_fixedTime >= UnityEngine.Time.fixedDeltaTime)
			{
				s_fixedTime -= UnityEngine.Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
			}

			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour b in running)
			{
				if (!b.m_started && IsRunning(b))
				{
					b.m_started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in running)
			{
				if (b.m_started && IsRunning(b)) Send(b, "Update");
			}
			RunCoroutines();
			foreach (MonoBehaviour b in Running())
			{
				if (b.m_started && IsRunning(b)) Send(b, "LateUpdate");
			}
			GUI.s_labels.Clear();
			foreach (MonoBehaviour b in Running())
			{
				if (b.m_started && IsRunning(b)) Send(b, "OnGUI");
			}

			DestroyQueued();
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				LoadScene(level, true);
				DestroyQueued();
			}
			Input.s_escapeUp = false;
			if (s_quitRequested) Quit();
		}

		// OnApplicationPause(true) when the app goes to the background, (false) when it comes back
		public static void Pause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
		}

		// the app is closed: OnApplicationQuit, OnDestroy (the objects stay listed for inspection)
		// and PlayerPrefs saved (once)
		public static void Quit()
		{
			s_quitRequested = true;
			if (s_quitDone) return;
			s_quitDone = true;
			Broadcast("OnApplicationQuit");
			Broadcast("OnDestroy");
			PlayerPrefs.Save();
		}

		// tears down every object and the engine's static state
		public static void Reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_scenes.Clear();
			s_sceneOrder.Clear();
			s_toDestroy.Clear();
			s_coroutines.Clear();
			s_pendingTouches.Clear();
			s_pendingLevel = null;
			s_pendingEscape = false;
			s_quitRequested = false;
			s_quitDone = false;
			s_levelIndex = 0;
			s_fixedTime = 0f;
			CurrentScene = null;
			UnityEngine.Time.s_time = 0f;
			UnityEngine.Time.s_deltaTime = 0f;
			UnityEngine.Time.s_realtime = 0f;
			UnityEngine.Time.s_levelLoadTime = 0f;
			UnityEngine.Time.s_frameCount = 0;
			UnityEngine.Time.timeScale = 1f;
			UnityEngine.Time.fixedDeltaTime = 0.02f;
			Input.s_touches = new Touch[0];
			Input.s_escapeUp = false;
			Input.s_mousePosition = Vector3.zero;
			Input.s_deviceOrientation = UnityEngine.DeviceOrientation.LandscapeLeft;
			Input.multiTouchEnabled = true;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			GUI.s_labels.Clear();
			PlayerPrefs.Forget();
			Resources.Forget();
			Seed = s_seed;
		}

		static bool IsRunning(MonoBehaviour b)
		{
			return !b.m_destroyed && b.enabled && b.m_gameObject.m_active && !b.m_gameObject.m_destroyed;
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.m_active) continue;
				foreach (Component c in go.m_components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.m_awoken && IsRunning(b)) list.Add(b);
				}
			}
			return list;
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Running()) Send(b, message, args);
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			string key = type.FullName + "." + name + "/" + parameterCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
				}
			}
			s_methods[key] = found;
			return found;
		}

		static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMethod(c.GetType(), message, args.Length);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, args.Length == 0 ? null : args);
				// a Start or other message written as a coroutine
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				ReportException(c.GetType().Name + "." + message, e.InnerException);
			}
		}

		static void ReportException(string where, Exception e)
		{
			string[] lines = e.ToString().Split('\n');
			PrintError("EXCEPTION in " + where + ": " + string.Join("\n", lines, 0, Math.Min(lines.Length, 6)));
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.m_gameObject.m_isPrefab || s_buildingScene || !c.m_gameObject.m_active) return;
			Awake(c);
		}

		static void Awake(Component c)
		{
			c.m_awoken = true;
			Send(c, "Awake");
		}

		internal static void AwakePending(GameObject go)
		{
			if (go.m_isPrefab || s_buildingScene || !go.m_active || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!c.m_awoken && !c.m_destroyed) Awake(c);
			}
		}

		internal static Type FindComponentType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found)) return found;
			Type t = typeof(Component).Assembly.GetType("UnityEngine." + name);
			if (t != null && typeof(Component).IsAssignableFrom(t)) found = t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (found != null) break;
				if (a.IsDynamic) continue;
				t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) found = t;
			}
			if (found != null) s_types[name] = found;
			return found;
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object o)
		{
			if (!s_toDestroy.Contains(o)) s_toDestroy.Add(o);
		}

		static void DestroyQueued()
		{
			while (s_toDestroy.Count > 0)
			{
				Object[] list = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach (Object o in list)
				{
					if (!o.m_destroyed) DestroyNow(o);
				}
			}
			s_objects.RemoveAll(g => g.m_destroyed);
		}

		static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component comp in go.m_components.ToArray())
				{
					if (comp.m_awoken) Send(comp, "OnDestroy");
					comp.m_destroyed = true;
				}
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
			}
			else if (c != null)
			{
				// Destroying a Transform is ignored silently here, unlike Unity, which logs an
				// error.
				if (c is Transform) return;
				if (c.m_awoken) Send(c, "OnDestroy");
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
			}
			else
			{
				o.m_destroyed = true;
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null) return original.ShallowCopy();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject clone = CloneObject(srcGo, null, map, pairs);
			clone.name = srcGo.name + "(Clone)";
			foreach (Component[] p in pairs)
			{
				// Every instance field is copied here, private and unserialised ones included.
				// Unity's Instantiate copies only serialised fields and leaves the others at their
				// initial values. A dictionary or other plain object reference is therefore shared
				// by the original and the clone.
				for (Type t = p[0].GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(p[0]);
						Object uo = v as Object;
						Object mapped;
						if (!ReferenceEquals(uo, null) && map.TryGetValue(uo, out mapped)) v = mapped;
						// as Unity's serialisation does, a clone gets its own copy of a list or array
						else if (v is Array) v = ((Array)v).Clone();
						else if (v is IList && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), v);
						f.SetValue(p[1], v);
					}
				}
				Behaviour b = p[0] as Behaviour;
				if (b != null) ((Behaviour)p[1]).enabled = b.enabled;
			}
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			WakeTree(clone);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.m_active = src.m_active;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null)
			{
				go.transform.m_parent = parent;
				parent.m_children.Add(go.transform);
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = go;
				go.m_components.Add(nc);
				map[c] = nc;
				pairs.Add(new Component[] { c, nc });
			}
			foreach (Transform child in src.transform.m_children)
			{
				CloneObject(child.gameObject, go.transform, map, pairs);
			}
			return go;
		}

		static void WakeTree(GameObject go)
		{
			AwakePending(go);
			foreach (Transform child in go.transform.m_children.ToArray()) WakeTree(child.gameObject);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_frame = UnityEngine.Time.s_frameCount;
			try
			{
				while (co.m_stack.Count > 0)
				{
					IEnumerator top = co.m_stack.Peek();
					if (!top.MoveNext())
					{
						co.m_stack.Pop();
						continue;
					}
					object y = top.Current;
					if (y is IEnumerator)
					{
						co.m_stack.Push((IEnumerator)y);
						continue;
					}
					WaitForSeconds w = y as WaitForSeconds;
					co.m_wait = w != null ? (object)(UnityEngine.Time.s_time + w.m_seconds) : y;
					return;
				}
			}
			catch (Exception e)
			{
				ReportException("coroutine of " + co.m_owner.GetType().Name, e);
			}
			co.m_done = true;
			s_coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_frame >= UnityEngine.Time.s_frameCount) return false;
			if (co.m_wait is float) return UnityEngine.Time.s_time >= (float)co.m_wait;
			if (co.m_wait is WWW) return ((WWW)co.m_wait).isDone;
			if (co.m_wait is Coroutine) return ((Coroutine)co.m_wait).m_done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				MonoBehaviour owner = co.m_owner;
				if (owner.m_destroyed || owner.m_gameObject.m_destroyed || !owner.m_gameObject.m_active)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
				else if (Ready(co))
				{
					Advance(co);
				}
			}
		}
	}
}
