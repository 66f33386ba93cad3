using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The start: the boot scene, built by the player's own scene builders, and what it wires up.
[Collection("Host")]
public class BootTests
{
	static List<string> Boot(float seconds)
	{
		string save = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
		List<string> lines = PlayerRunner.Run(new[] { "--save", save, "--seconds", seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) });
		Assert.DoesNotContain(lines, l => l.StartsWith("ERROR"));
		return lines;
	}

	[Fact]
	public void BootSceneLoadsTheSplashScene()
	{
		List<string> lines = Boot(1f);

		Assert.Equal(new[] { "SCENE boot", "SCENE Splash" }, lines.FindAll(l => l.StartsWith("SCENE ")));
	}

	// The text file that the boot scene hands GameTextManager: quoted values, "\n" turned into a line
	// break, and a key the file lacks comes back as itself.
	[Fact]
	public void TextComesFromTheBootScenesTextFileAndAMissingKeyGivesItself()
	{
		Boot(0.1f);

		Assert.Equal("Do you really want" + Environment.NewLine + "to quit the game?", GameTextManager.GetLocalizedString("quit_confirm"));
		Assert.Equal("no_such_key", GameTextManager.GetLocalizedString("no_such_key"));
	}
}
