// The host's part: registers the scenes, starts the boot scene and steps frames at 30 fps, feeding the
// time-stamped input and printing what loads, what opens, what fails and, on "show", what the screen shows.
//
//   --input FILE      input lines "<seconds> <command>", one a line
//   --do "LINES"      the same, separated by ';'
//   --seconds N       run length (default 10)
//   --save DIR        save folder: PlayerPrefs and the game's files (default ./save)
//   --seed N          random seed (default 1)
//   --resources DIR   the Resources folder (default: found walking up from the program's folder)
// Commands: tap X Y | swipe X1 Y1 X2 Y2 | escape | show | alert BUTTON TEXT | orientation NAME | pause | resume
// Touch coordinates are screen pixels, (0,0) bottom left of the 960x640 screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PlayerRunner
{
	const int SWIPE_FRAMES = 6;

	public static void Main(string[] args)
	{
		Run(args, true);
	}

	public static List<string> Run(string[] args)
	{
		return Run(args, false);
	}

	public static List<string> Run(string[] args, bool echo)
	{
		List<string> lines = new List<string>();
		List<string> input = new List<string>();
		float seconds = 10f;
		int seed = 1;
		string save = "save";
		string resources = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
				case "--input": input.AddRange(File.ReadAllLines(value)); break;
				case "--do": input.AddRange(value.Split(';')); break;
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "--save": save = value; break;
				case "--seed": seed = int.Parse(value); break;
				case "--resources": resources = value; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}

		Host.Reset();
		Host.Log = line => { lines.Add(line); if (echo) Console.WriteLine(line); };
		Host.ErrorLog = line => { lines.Add("ERROR " + line); Console.Error.WriteLine(line); };
		Scenes.Warn = line => { lines.Add(line); Console.Error.WriteLine(line); };
		Host.Seed = seed;
		Host.SaveFolder = Path.GetFullPath(save);
		Directory.CreateDirectory(Host.SaveFolder);
		Host.ResourcesRoot = resources != null ? Path.GetFullPath(resources) : FindResources();
		if (!Directory.Exists(Host.ResourcesRoot)) Scenes.Warn("WARNING no Resources folder at " + Host.ResourcesRoot);
		// the scenes find the game's classes by name, so their assemblies must be loaded
		foreach (string assembly in new string[] { "GameScripts", "ThirdParty" })
		{
			try
			{
				Assembly.Load(assembly);
			}
			catch (Exception)
			{
				Scenes.Warn("WARNING the assembly " + assembly + " is not there");
			}
		}

		// the frame each action runs in; touches before the frame's Step, "show" after it
		SortedDictionary<int, List<Action>> before = new SortedDictionary<int, List<Action>>();
		SortedDictionary<int, List<Action>> after = new SortedDictionary<int, List<Action>>();
		foreach (string raw in input)
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int frame = Math.Max(1, (int)Math.Ceiling(float.Parse(w[0], CultureInfo.InvariantCulture) / Host.FrameTime - 0.001f));
			switch (w.Length > 1 ? w[1] : "")
			{
				case "tap":
					Vector2 p = new Vector2(F(w[2]), F(w[3]));
					At(before, frame, () => Host.FeedTouch(TouchPhase.Began, p));
					At(before, frame + 1, () => Host.FeedTouch(TouchPhase.Ended, p));
					break;
				case "swipe":
					Vector2 a = new Vector2(F(w[2]), F(w[3])), b = new Vector2(F(w[4]), F(w[5]));
					At(before, frame, () => Host.FeedTouch(TouchPhase.Began, a));
					for (int i = 1; i < SWIPE_FRAMES; i++)
					{
						Vector2 m = a + (b - a) * ((float)i / SWIPE_FRAMES);
						At(before, frame + i, () => Host.FeedTouch(TouchPhase.Moved, m));
					}
					At(before, frame + SWIPE_FRAMES, () => Host.FeedTouch(TouchPhase.Ended, b));
					break;
				case "escape": At(before, frame, Host.PressEscape); break;
				case "show": At(after, frame, () => Show(Host.Log)); break;
				case "alert":
					string button = string.Join(" ", w, 2, w.Length - 2);
					At(before, frame, () => ClickAlert(button));
					break;
				case "orientation":
					DeviceOrientation o = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), w[2]);
					At(before, frame, () => Host.DeviceOrientation = o);
					break;
				case "pause": At(before, frame, () => Host.Pause(true)); break;
				case "resume": At(before, frame, () => Host.Pause(false)); break;
				default: Scenes.Warn("WARNING input line not understood: " + line); break;
			}
		}

		Scenes.RegisterAll();
		Host.Start("boot");
		int frames = (int)Math.Round(seconds / Host.FrameTime);
		for (int frame = 1; frame <= frames && !Host.QuitRequested; frame++)
		{
			RunActions(before, frame);
			Host.Step();
			RunActions(after, frame);
		}
		if (Host.QuitRequested) Host.Log("QUIT");
		Host.Quit();
		return lines;
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void At(SortedDictionary<int, List<Action>> table, int frame, Action action)
	{
		if (!table.ContainsKey(frame)) table[frame] = new List<Action>();
		table[frame].Add(action);
	}

	static void RunActions(SortedDictionary<int, List<Action>> table, int frame)
	{
		List<Action> actions;
		if (table.TryGetValue(frame, out actions))
		{
			foreach (Action action in actions) action();
		}
	}

	static string FindResources()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
		}
		return Path.GetFullPath("Resources");
	}

	// the answer to the alert on screen, through the alert stand-in
	static void ClickAlert(string button)
	{
		Type t = Scenes.FindType("EtceteraAndroid");
		MethodInfo m = t == null ? null : t.GetMethod("ClickAlertButton");
		if (m == null) Scenes.Warn("WARNING no EtceteraAndroid.ClickAlertButton to answer the alert");
		else m.Invoke(null, new object[] { button });
	}

	// the visible sprites (neither hidden nor fully transparent) back to front, the texts their
	// glyph sprites spell, and the GUI texts
	public static void Show(Action<string> print)
	{
		Type spriteType = Scenes.FindType("gtSprite");
		Camera camera = Camera.main;
		print("SHOW " + Host.CurrentScene + " at " + Host.Time.ToString("F2", CultureInfo.InvariantCulture) + "s");
		List<Component> visible = new List<Component>();
		foreach (GameObject go in Host.Objects())
		{
			Component s = spriteType == null || !go.active ? null : go.GetComponent(spriteType);
			if (s == null || (bool)spriteType.GetProperty("hidden").GetValue(s) || ((Color[])spriteType.GetField("colors").GetValue(s))[0].a == 0f) continue;
			if (camera != null)
			{
				Vector3 sp = camera.WorldToScreenPoint(go.transform.position);
				if (sp.x < -64f || sp.y < -64f || sp.x > Screen.width + 64f || sp.y > Screen.height + 64f) continue;
			}
			visible.Add(s);
		}
		// glyphs of one text share a parent (in the order they were made), the font and the depth
		List<Component> glyphs = visible.FindAll(s => s.name.StartsWith("fonts/")).GroupBy(s => s.transform.parent).SelectMany(g => g).ToList();
		visible.RemoveAll(s => s.name.StartsWith("fonts/"));
		visible.Sort((a, b) => b.transform.position.z.CompareTo(a.transform.position.z));
		foreach (Component s in visible) print("  SPRITE " + s.name + " " + Pos(s.transform.position));
		string text = "";
		Component first = null, last = null;
		foreach (Component g in glyphs)
		{
			if (last != null && !(Font(g) == Font(last) && g.transform.position.z == last.transform.position.z
				&& Vector3.Distance(g.transform.position, last.transform.position) <= 2f * Math.Max(Width(g), Width(last)) + 4f))
			{
				print("  TEXT \"" + text + "\" " + Pos(first.transform.position));
				text = "";
				first = null;
			}
			if (first == null) first = g;
			string name = g.name;
			text += (char)int.Parse(name.Substring(name.LastIndexOf('/') + 1));
			last = g;
		}
		if (first != null) print("  TEXT \"" + text + "\" " + Pos(first.transform.position));
		foreach (GameObject go in Host.Objects())
		{
			GUIText gt = go.GetComponent<GUIText>();
			if (gt != null && go.active && gt.enabled && gt.text != "") print("  TEXT \"" + gt.text + "\"");
		}
		foreach (string label in Host.GuiLabels) print("  TEXT \"" + label + "\"");
	}

	static string Font(Component glyph)
	{
		return glyph.name.Substring(0, glyph.name.LastIndexOf('/'));
	}

	static float Width(Component glyph)
	{
		PropertyInfo p = glyph.GetType().GetProperty("width");
		return p == null ? 32f : Convert.ToSingle(p.GetValue(glyph));
	}

	static string Pos(Vector3 p)
	{
		return "(" + Math.Round(p.x).ToString(CultureInfo.InvariantCulture) + ", " + Math.Round(p.y).ToString(CultureInfo.InvariantCulture) + ")";
	}
}
