// Stand-in for the Unity engine: Time, Screen, Input, Application, PlayerPrefs, Resources, Debug and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		Landscape = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Time
	{
		internal static float s_deltaTime;
		internal static float s_time;
		internal static float s_levelLoadTime;
		internal static float s_realtime;
		internal static int s_frameCount;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime { get { return s_deltaTime; } }
		public static float time { get { return s_time; } }
		public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
	}

	public static class Screen
	{
		internal static int s_width = 960;
		internal static int s_height = 640;

		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

		static bool Portrait
		{
			get { return orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown; }
		}

		// s_width x s_height is the landscape size; portrait swaps the sides
		public static int width { get { return Portrait ? s_height : s_width; } }
		public static int height { get { return Portrait ? s_width : s_height; } }
	}

	public struct Touch
	{
		internal Vector2 m_position;
		internal TouchPhase m_phase;

		public Vector2 position { get { return m_position; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	public static class Input
	{
		internal static Touch[] s_touches = new Touch[0];
		internal static bool s_escapeUp;
		internal static Vector3 s_mousePosition;

		public static bool multiTouchEnabled = true;
		internal static DeviceOrientation s_deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static DeviceOrientation deviceOrientation { get { return s_deviceOrientation; } }

		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_touches.Length > 0 && s_touches[0].m_phase == TouchPhase.Began;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			// Escape is the only key that ever answers here, so every other key always gives
			// false, unlike Unity, which reports any key.
			return key == KeyCode.Escape && s_escapeUp;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Reachability is fixed at a local-area network in this stub, whereas Unity reports the
		/// device's actual connection, including NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static bool isWebPlayer { get { return false; } }
		public static string persistentDataPath { get { return Host.SaveFolder; } }

		public static void LoadLevel(string name) { Host.s_pendingLevel = name; }

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < Host.s_sceneOrder.Count) Host.s_pendingLevel = Host.s_sceneOrder[index];
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		/// <summary>
		/// The URL is only printed here; Unity hands it to the platform to open in a browser or
		/// app.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("OPEN URL " + url); }

		public static void Quit() { Host.s_quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message) { Host.PrintError(message == null ? "Null" : message.ToString()); }

		/// <summary>
		/// Unity pauses the editor here, while this stub only prints an error line and keeps
		/// running.
		/// </summary>
		public static void Break() { Host.PrintError("Debug.Break"); }

		/// <summary>
		/// The empty body draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;
		static string s_loadedFrom;

		const string FILE_NAME = "PlayerPrefs.txt";

		static Dictionary<string, object> Prefs
		{
			get
			{
				string file = Path.Combine(Host.SaveFolder, FILE_NAME);
				if (s_prefs == null || s_loadedFrom != file) Load(file);
				return s_prefs;
			}
		}

		internal static void Forget() { s_prefs = null; }

		// one entry a line: kind (i or s), tab, escaped key, tab, escaped value
		static void Load(string file)
		{
			s_prefs = new Dictionary<string, object>();
			s_loadedFrom = file;
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), value = Unescape(p[2]);
				if (p[0] == "i") s_prefs[key] = int.Parse(value);
				else s_prefs[key] = value;
			}
		}

		public static void Save()
		{
			Dictionary<string, object> prefs = Prefs;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs)
			{
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
			}
			Directory.CreateDirectory(Host.SaveFolder);
			File.WriteAllText(Path.Combine(Host.SaveFolder, FILE_NAME), sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Each set writes the whole file at once in this stub, whereas Unity keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void Forget() { s_cache.Clear(); }

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// a TextAsset from .xml/.txt/.bytes, a Texture2D (size from the header) from .png
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.Name;
			Object cached;
			if (s_cache.TryGetValue(key, out cached)) return cached;
			string dir = Path.GetDirectoryName(Path.Combine(Host.ResourcesRoot, path));
			string stem = Path.GetFileName(path);
			Object result = null;
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, stem + ".*"))
				{
					string ext = Path.GetExtension(file).ToLowerInvariant();
					if (ext == ".png" && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
					{
						result = Texture2D.FromPng(File.ReadAllBytes(file), stem);
					}
					else if ((ext == ".xml" || ext == ".txt" || ext == ".bytes") && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
					{
						result = new TextAsset(File.ReadAllText(file));
						result.name = stem;
					}
					if (result != null) break;
				}
			}
			if (result != null) s_cache[key] = result;
			return result;
		}
	}
}
