using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

// What the tests that drive the player share: a save folder, a scripted run, and the lines of a "show".
static class Play
{
	// a fresh save folder; questLevelsCompleted > 0 makes it a returning player's save (past the first
	// run) with that quest progress, in the PlayerPrefs file the game reads
	public static string NewSave(int questLevelsCompleted = 0)
	{
		string save = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		if (questLevelsCompleted > 0)
		{
			File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"),
				"i\tRunningGameForFirstTime\t1\ni\tQuestLevelsCompleted\t" + questLevelsCompleted + "\n");
		}
		return save;
	}

	// the player run on that save for that long with the script's input; no line of it is an error
	public static List<string> Run(string save, float seconds, string script, int seed = 1)
	{
		List<string> lines = PlayerRunner.Run(new[] { "--save", save, "--seconds", seconds.ToString(CultureInfo.InvariantCulture),
			"--seed", seed.ToString(CultureInfo.InvariantCulture), "--do", script });
		Assert.DoesNotContain(lines, l => l.StartsWith("ERROR"));
		return lines;
	}

	// the lines of the first "show" printed at a time that starts with "at" ("26.10", or "164.0")
	public static List<string> Shown(List<string> lines, string at)
	{
		int start = lines.FindIndex(l => l.StartsWith("SHOW ") && l.Contains(" at " + at));
		Assert.True(start >= 0, "no show at " + at);
		int end = lines.FindIndex(start + 1, l => !l.StartsWith("  "));
		return lines.GetRange(start + 1, (end < 0 ? lines.Count : end) - start - 1);
	}

	public static bool HasText(List<string> shown, string text)
	{
		return shown.Exists(l => l.StartsWith("  TEXT \"" + text + "\""));
	}
}
