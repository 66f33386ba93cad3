using System;
using System.Collections.Generic;
using Xunit;

// The start: the boot scene, built by the player's own scene builders, and what it wires up.
[Collection("Host")]
public class BootTests
{
	[Fact]
	public void BootSceneLoadsTheSplashScene()
	{
		List<string> lines = Play.Run(Play.NewSave(), 1f, "");

		Assert.Equal(new[] { "SCENE boot", "SCENE Splash" }, lines.FindAll(l => l.StartsWith("SCENE ")));
	}

	// The text file that the boot scene hands GameTextManager: quoted values, "\n" turned into a line
	// break, and a key the file lacks comes back as itself.
	[Fact]
	public void TextComesFromTheBootScenesTextFileAndAMissingKeyGivesItself()
	{
		Play.Run(Play.NewSave(), 0.1f, "");

		Assert.Equal("Do you really want" + Environment.NewLine + "to quit the game?", GameTextManager.GetLocalizedString("quit_confirm"));
		Assert.Equal("no_such_key", GameTextManager.GetLocalizedString("no_such_key"));
	}
}
