using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Quest levels played from the player's start: boot, the main menu, Quest, a level button, then
// taps on the Game scene. Levels past the first are opened by a save that has reached them, as a
// returning player's would be. The random seed is fixed, so monsters and powerups repeat.
[Collection("Host")]
public class QuestLevelTests
{
	// boot, skip the story, PLAY, QUEST; the level buttons come at 25 s
	const string TO_LEVEL_SELECTION = "12 tap 920 590; 19 tap 766 180; 22 tap 520 430; ";
	// level 1's tutorial: the candy on Harry's floor, the door, the candies upstairs
	const string LEVEL_1_TUTORIAL = "33 tap 720 60; 37 tap 480 70; 42 tap 240 180; ";

	[Fact]
	public void Level1TutorialIsWonAndItsWinOpensLevel2()
	{
		string save = Play.NewSave(0);
		List<string> won = Play.Run(save, 50, TO_LEVEL_SELECTION + "25 tap 350 450; " + LEVEL_1_TUTORIAL + "48 show", 1);
		List<string> dialog = Shown(won, 48);
		Assert.Contains("  TEXT \"NEXT\" (640, 190)", dialog);
		Assert.Contains("  TEXT \"3/3\" (334, 620)", dialog);

		// the next start on the same save finds level 2 open and plays it
		List<string> next = Play.Run(save, 33, TO_LEVEL_SELECTION + "24 show; 25 tap 505 464; 32 show", 1);
		Assert.DoesNotContain("  SPRITE locked (505, 464)", Shown(next, 24));
		Assert.Contains("  SPRITE locked (660, 478)", Shown(next, 24));
		Assert.Contains("  TEXT \"Level 2\" (426, 580)", Shown(next, 32));
	}

	[Fact]
	public void CaughtHeroLosesTheLevelAndRestartReplaysIt()
	{
		// level 3: Harry goes through the red door up to the zombie's floor
		string save = Play.NewSave(3);
		List<string> lines = Play.Run(save, 58, TO_LEVEL_SELECTION + "25 tap 660 478; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"38 tap 160 70; 45 show; 46 tap 430 190; 47 show; 51 tap 480 320; 53 tap 480 320; 55 tap 480 320; 57 show", 1);
		List<string> lost = Shown(lines, 45);
		Assert.Contains("  TEXT \"CAUGHT!\" (426, 394)", lost);
		Assert.Contains("  SPRITE Hero/harry_scarepose (160, 285)", lost);

		// the level starts again: no candy, no time, Harry and the zombie back where they began
		List<string> replay = Shown(lines, 47);
		Assert.Contains("  TEXT \"0/6\" (334, 620)", replay);
		Assert.Contains("  TEXT \"0:00\" (644, 620)", replay);
		Assert.Contains("  SPRITE Hero/harry (480, 45)", replay);
		Assert.Contains("  SPRITE Monster/Zombie/Zombie_anim (720, 315)", replay);
		Assert.DoesNotContain("  TEXT \"CAUGHT!\" (426, 394)", replay);
		// and plays again
		Assert.Contains("  TEXT \"0:01\" (644, 620)", Shown(lines, 57));

		// a lost level opens no other
		Assert.Equal(3, GamePlayerInfo.QuestLevelsCompleted);
	}

	[Fact]
	public void PauseDialogStopsPlayAndResumesIt()
	{
		string save = Play.NewSave(3);
		List<string> lines = Play.Run(save, 47, TO_LEVEL_SELECTION + "25 tap 660 478; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"39 tap 936 620; 40 show; 43 show; 43 tap 670 190; 44 tap 800 60; 46 show", 1);
		List<string> paused = Shown(lines, 40);
		Assert.Contains("  TEXT \"PAUSED\" (435, 394)", paused);
		// nothing moves and the clock stands while the dialog is open
		Assert.Contains("  TEXT \"0:03\" (644, 620)", paused);
		Assert.Contains("  TEXT \"0:03\" (644, 620)", Shown(lines, 43));
		Assert.Equal(Where(paused, "Monster/Zombie"), Where(Shown(lines, 43), "Monster/Zombie"));

		List<string> resumed = Shown(lines, 46);
		Assert.DoesNotContain("  TEXT \"PAUSED\" (435, 394)", resumed);
		Assert.Contains("  TEXT \"0:05\" (644, 620)", resumed);
		Assert.True(Where(resumed, "Hero/").x > 600f);
	}

	[Fact]
	public void PowerupsTakenChangePlayAsTheirCodeSays()
	{
		// level 8, seed 4: the first powerup is a time stopper on Harry's floor at x 720
		List<string> lines = Play.Run(Play.NewSave(8), 54, TO_LEVEL_SELECTION + "25 tap 535 208; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"38 tap 480 320; 46 show; 47 tap 720 60; 50 show; 53 show", 4);
		Assert.Equal(720f, Where(Shown(lines, 46), "powerup_time_stopper").x);
		List<string> taken = Shown(lines, 50), later = Shown(lines, 53);
		Assert.DoesNotContain(taken, l => l.Contains("powerup_time_stopper"));
		Assert.Contains("  SPRITE Hud/clock_frozen (610, 619)", later);
		// the clock stands while the monsters go on
		Assert.Contains("  TEXT \"0:12\" (644, 620)", taken);
		Assert.Contains("  TEXT \"0:12\" (644, 620)", later);
		Assert.NotEqual(Where(taken, "Monster/Scarecrow"), Where(later, "Monster/Scarecrow"));

		// seed 1: a freeze on floor 2, reached through the pink doors
		lines = Play.Run(Play.NewSave(8), 71, TO_LEVEL_SELECTION + "25 tap 535 208; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"38 tap 480 320; 46 tap 800 70; 50 show; 52 tap 240 300; 57 show; 62 show; 70 show", 1);
		Assert.Equal(240f, Where(Shown(lines, 50), "powerup_freeze").x);
		List<string> frozen = Shown(lines, 57), stillFrozen = Shown(lines, 62), thawed = Shown(lines, 70);
		Assert.Contains(frozen, l => l.StartsWith("  SPRITE Effects/freeze_anim"));
		// the monsters stand while the clock goes on, and walk again when the freeze ends
		Assert.Contains("  TEXT \"0:20\" (644, 620)", frozen);
		Assert.Contains("  TEXT \"0:25\" (644, 620)", stillFrozen);
		Assert.Equal(Where(frozen, "Monster/Witch"), Where(stillFrozen, "Monster/Witch"));
		Assert.Equal(Where(frozen, "Monster/Scarecrow"), Where(stillFrozen, "Monster/Scarecrow"));
		Assert.NotEqual(Where(stillFrozen, "Monster/Scarecrow"), Where(thawed, "Monster/Scarecrow"));

		// seed 2, with the hat bought up to level 2 in the store (three teleports): a teleport hat
		// on Harry's floor; a tap on another floor shrinks him away and grows him back there
		string save = Play.NewSave(8);
		PlayerRunner.Run(new[] { "--save", save, "--seconds", "0.1" });
		StoreManager.Instance.SetUpgradeLevelForPowerups(PowerupType.TELEPORTATION_HAT, 2);
		lines = Play.Run(save, 52, TO_LEVEL_SELECTION + "25 tap 535 208; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"38 tap 480 320; 47 tap 400 60; 49 show; 50 tap 480 300; 50.5 show; 51 show", 2);
		Assert.Equal(new Vector2(400, 85), Where(Shown(lines, 49), "powerup_teleportation_hat_2"));
		List<string> teleporting = Shown(lines, 50.5f), there = Shown(lines, 51);
		Assert.Equal(new Vector2(480, 281), Where(teleporting, "Hero/harry_front"));
		Assert.Single(teleporting.FindAll(l => l.StartsWith("  SPRITE Hero/")));
		// he stands on the tapped floor, the hat shows one teleport fewer
		Assert.Equal(new Vector2(480, 285), Where(there, "Hero/"));
		Assert.Equal(new Vector2(480, 325), Where(there, "powerup_teleportation_hat_1"));
	}

	[Fact]
	public void StarsFollowTheLevelsRatingAndTheBestTimeIsKept()
	{
		// level 1 is rated 35;70: won in 49 s it has two stars
		string save = Play.NewSave(0);
		List<string> slow = Play.Run(save, 93, TO_LEVEL_SELECTION + "25 tap 350 450; 70 tap 720 60; 74 tap 480 70; 79 tap 240 180; " +
			"85 show; 86 tap 230 190; 92 show", 1);
		Assert.Contains("  TEXT \"BEST 0:49\" (408, 296)", Shown(slow, 85));
		Assert.Equal(2, Shown(slow, 92).FindAll(l => l.StartsWith("  SPRITE candy_win")).Count);

		// in 12 s, a new best time and three stars
		List<string> fast = Play.Run(save, 56, TO_LEVEL_SELECTION + "25 tap 350 450; " + LEVEL_1_TUTORIAL + "48 show; 49 tap 230 190; 55 show", 1);
		Assert.Contains("  TEXT \"NEW BEST TIME!\" (363, 394)", Shown(fast, 48));
		Assert.Contains("  TEXT \"BEST 0:12\" (408, 296)", Shown(fast, 48));
		Assert.Equal(3, Shown(fast, 55).FindAll(l => l.StartsWith("  SPRITE candy_win")).Count);

		// slower again: the best time stays
		List<string> again = Play.Run(save, 86, TO_LEVEL_SELECTION + "25 tap 350 450; 70 tap 720 60; 74 tap 480 70; 79 tap 240 180; 85 show", 1);
		Assert.DoesNotContain("  TEXT \"NEW BEST TIME!\" (363, 394)", Shown(again, 85));
		Assert.Contains("  TEXT \"BEST 0:12\" (408, 296)", Shown(again, 85));
	}

	[Fact]
	public void DoorsTakeTheHeroToTheirPairedFloor()
	{
		// level 3: Harry's floor (3) has the red door at 160 and the yellow one at 480, where he
		// starts; the other yellow door is on floor 2 at 800. A tap on Harry himself does nothing,
		// so he steps aside before each door.
		string save = Play.NewSave(3);
		List<string> lines = Play.Run(save, 51, TO_LEVEL_SELECTION + "25 tap 660 478; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; " +
			"38 tap 400 60; 40 tap 480 70; 44 show; 45 tap 700 180; 47 tap 800 190; 50 show", 1);
		Assert.Equal(new Vector2(800, 165), Where(Shown(lines, 44), "Hero/"));
		Assert.Equal(new Vector2(480, 45), Where(Shown(lines, 50), "Hero/"));
	}

	[Fact]
	public void HiddenHeroIsNotCaughtByAPassingMonster()
	{
		// level 8, seed 4: the witch comes down to Harry's floor and walks past the stove he hides in
		string save = Play.NewSave(8);
		string script = TO_LEVEL_SELECTION + "25 tap 535 208; 32 tap 480 320; 34 tap 480 320; 36 tap 480 320; 38 tap 480 320; 40 tap 640 60; ";
		List<string> lines = Play.Run(save, 66, script + "57 show; 60 show; 65 show", 4);
		Assert.Equal(new Vector2(800, 60), Where(Shown(lines, 57), "Monster/Front_Back/witch_front"));
		Assert.Equal(new Vector2(560, 60), Where(Shown(lines, 60), "Monster/Witch"));
		List<string> after = Shown(lines, 65);
		Assert.Contains("  SPRITE stove_hidden (640, 74)", after);
		Assert.DoesNotContain(after, l => l.Contains("CAUGHT!"));

		// Larry, the second hero, hides the same way: level 8 with Harry's floor given to him
		string resources = Path.Combine(save, "Resources");
		foreach (string file in Directory.GetFiles(Host.ResourcesRoot, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(resources, Path.GetRelativePath(Host.ResourcesRoot, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		string level8 = Path.Combine(resources, "Levels", "Puzzle_8.xml");
		File.WriteAllText(level8, File.ReadAllText(level8).Replace(">HARRY<", ">LARRY<"));
		lines = PlayerRunner.Run(new[] { "--save", Play.NewSave(8), "--resources", resources, "--seconds", "43", "--seed", "4", "--do", script + "42 show" });
		Assert.DoesNotContain(lines, l => l.StartsWith("ERROR"));
		Assert.Contains("  SPRITE stove_hidden (640, 74)", Shown(lines, 42));
	}

	[Fact]
	public void RotateAlertShowsWhenTheLevelTurnsTheScreen()
	{
		// level 15 is vertical; the menus before it are horizontal
		string save = Play.NewSave(15);
		List<string> lines = Play.Run(save, 37, TO_LEVEL_SELECTION + "25 tap 675 350; 27 orientation Portrait; 28 show; 33 show; 36 show", 1);
		Assert.Contains("  SPRITE rotate_device (320, 480)", Shown(lines, 28));
		Assert.DoesNotContain(Shown(lines, 33), l => l.Contains("rotate_device"));
		// then the level goes on in portrait, the HUD along the top of the 640x960 screen
		List<string> started = Shown(lines, 36);
		Assert.Contains("  TEXT \"Tap to continue\" (229, 460)", started);
		Assert.Contains("  SPRITE hud_bg (320, 939)", started);
	}

	[Fact]
	public void EachMonstersHelpCardShowsOnTheLevelThatBringsItIn()
	{
		// the first level of each monster, its card and the first frame of its walk
		object[][] intros =
		{
			new object[] { 2, "intro_frankenstein", "Monster/Frankenstein/" },
			new object[] { 3, "intro_zombie", "Monster/Zombie/" },
			new object[] { 4, "intro_vampire", "Monster/Vampire Floating/" },
			new object[] { 5, "intro_jackolantern", "Monster/J-O-L/" },
			new object[] { 6, "intro_witch", "Monster/Witch/" },
			new object[] { 8, "intro_scarecrow", "Monster/Scarecrow/" },
			new object[] { 9, "intro_mummy", "Monster/Mummy/" },
			new object[] { 11, "intro_werewolf", "Monster/Werewolf/" },
			new object[] { 12, "intro_grimreaper", "Monster/Grim Reaper/" },
			new object[] { 14, "intro_ghost", "Monster/Ghost/" },
		};
		foreach (object[] intro in intros)
		{
			int level = (int)intro[0];
			Vector2 button = LevelButton(level);
			List<string> lines = Play.Run(Play.NewSave(level), 35, TO_LEVEL_SELECTION + "25 tap " + button.x + " " + button.y + "; 32.5 show; 33 tap 480 320; 34.5 show", 1);
			List<string> cards = Shown(lines, 32.5f);
			cards.AddRange(Shown(lines, 34.5f));
			Assert.True(cards.Exists(l => l.StartsWith("  SPRITE " + intro[1] + " ")), "level " + level + " shows no " + intro[1]);
			Assert.True(cards.Exists(l => l.StartsWith("  SPRITE " + intro[2])), "level " + level + " has no " + intro[2]);
		}
	}

	// ---- helpers ----

	// the level selection opens on the page of the last level open; nine buttons a page
	static Vector2 LevelButton(int level)
	{
		Vector2[] buttons = { new Vector2(350, 450), new Vector2(505, 464), new Vector2(660, 478), new Vector2(365, 322), new Vector2(520, 336),
			new Vector2(675, 350), new Vector2(380, 194), new Vector2(535, 208), new Vector2(690, 222) };
		return buttons[(level - 1) % 9];
	}

	// the lines of the "show" at that time
	static List<string> Shown(List<string> lines, float time)
	{
		return Play.Shown(lines, time.ToString("F2", CultureInfo.InvariantCulture) + "s");
	}

	// where the first sprite of that name is
	static Vector2 Where(List<string> shown, string name)
	{
		string line = shown.Find(l => l.StartsWith("  SPRITE " + name));
		Assert.True(line != null, "no sprite " + name);
		string[] xy = line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')').Split(',');
		return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
	}
}
