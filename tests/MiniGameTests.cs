using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

// The quest levels that play differently: a night level, a match level (its own scene) and a
// memory level, each chosen on the level selection page that the save's progress opens.
[Collection("Host")]
public class MiniGameTests
{
	// boot, skip the story, PLAY, QUEST
	const string TO_LEVELS = "12 tap 920 590; 19 tap 766 180; 23 tap 520 430";
	// the first and the seventh button of a page
	const string FIRST_BUTTON = "27.5 tap 350 450";
	const string SEVENTH_BUTTON = "27.5 tap 380 194";

	// the night overlays (the black "flat" sprites at depth 70, z -7) at the end of a run
	static List<float> NightDarkness()
	{
		List<float> alphas = new List<float>();
		foreach (GameObject go in Host.Objects())
		{
			gtSprite sprite = go.GetComponent<gtSprite>();
			if (sprite != null && go.name == "flat" && Math.Abs(go.transform.position.z + 7f) < 0.01f && !sprite.hidden)
			{
				alphas.Add(sprite.colors[0].a);
			}
		}
		Assert.NotEmpty(alphas);
		return alphas;
	}

	[Fact]
	public void NightLevelLightsFlickerGoOutAndComeBack()
	{
		// Level 19 says <NightMode>true</NightMode>; its help card and tap to continue, then play.
		string save = Play.NewSave(20);
		string input = TO_LEVELS + "; " + FIRST_BUTTON + "; 36 tap 480 320; 37 tap 480 320";

		// seed 1: lights on for 4 s, the flicker at 41.1 s, out at 41.6 s, back from 43.7 s
		Play.Run(save, 40f, input);
		Assert.All(NightDarkness(), a => Assert.Equal(0f, a));
		Play.Run(save, 41.2f, input);
		Assert.All(NightDarkness(), a => Assert.Equal(1f, a));
		Play.Run(save, 41.3f, input);
		Assert.All(NightDarkness(), a => Assert.Equal(0f, a));
		Play.Run(save, 42.6f, input);
		Assert.All(NightDarkness(), a => Assert.Equal(1f, a));
		Play.Run(save, 45f, input);
		Assert.All(NightDarkness(), a => Assert.Equal(0f, a));
	}

	// the taps, from time t on, that open the dealt board's doors pair by pair
	static string PairTaps(ref float t)
	{
		List<MatchObject> objects = new List<MatchObject>();
		foreach (GameObject go in Host.Objects())
		{
			MatchObject o = go.GetComponent<MatchObject>();
			if (o != null && go.active && !o.isHidden) objects.Add(o);
		}
		Assert.NotEmpty(objects);
		string input = "";
		HashSet<MatchObject> done = new HashSet<MatchObject>();
		foreach (MatchObject o in objects)
		{
			if (done.Contains(o)) continue;
			foreach (MatchObject p in objects)
			{
				if (p == o || done.Contains(p) || !o.m_pairs.Exists(r => r.Row == p.m_row && r.Column == p.m_col_InRow)) continue;
				foreach (MatchObject door in new[] { o, p })
				{
					Vector2 pos = door.GetObjectSpritePosition();
					input += "; " + At(t) + " tap " + pos.x + " " + pos.y;
					t += 0.5f;
				}
				done.Add(o);
				done.Add(p);
				t += 1.5f;
				break;
			}
		}
		Assert.Equal(objects.Count, done.Count);
		return input;
	}

	static string At(float t)
	{
		return t.ToString("0.0", CultureInfo.InvariantCulture);
	}

	[Fact]
	public void MatchLevelsAreWonAndLeft()
	{
		// Level 7 leaves the Game scene for MatchingGame; the doors' pairs are read once the
		// board is dealt, to choose the taps.
		string save = Play.NewSave(8);
		string input = TO_LEVELS + "; " + SEVENTH_BUTTON + "; 34 tap 480 320";
		List<string> lines = Play.Run(save, 36f, input);
		Assert.Contains("SCENE MatchingGame", lines);
		float t = 36f;
		input += PairTaps(ref t);

		lines = Play.Run(save, t + 11f, input + "; " + At(t + 3f) + " show; " + At(t + 4f) + " tap 670 190; " + At(t + 10f) + " show");
		List<string> wonDialog = Play.Shown(lines, At(t + 3f));
		Assert.True(Play.HasText(wonDialog, "MOVES 8"));
		Assert.True(Play.HasText(wonDialog, "NEXT"));
		// NEXT goes back to the Game scene with the level after it
		Assert.True(lines.LastIndexOf("SCENE Game") > lines.LastIndexOf("SCENE MatchingGame"));
		Assert.True(Play.HasText(Play.Shown(lines, At(t + 10f)), "Level 8"));

		// Level 13 is vertical: the board is laid out for the portrait screen; Home leaves it.
		save = Play.NewSave(14);
		input = TO_LEVELS + "; 27.5 tap 365 322; 34 tap 480 320";
		Play.Run(save, 36f, input);
		t = 36f;
		input += PairTaps(ref t);
		lines = Play.Run(save, t + 11f, input + "; " + At(t + 3f) + " show; " + At(t + 4f) + " tap 70 366; " + At(t + 10f) + " show");
		wonDialog = Play.Shown(lines, At(t + 3f));
		Assert.True(Play.HasText(wonDialog, "MOVES 9"));
		Assert.True(lines.LastIndexOf("SCENE ScreenManager") > lines.LastIndexOf("SCENE MatchingGame"));
		Assert.True(Play.HasText(Play.Shown(lines, At(t + 10f)), "Page 2/5"));
	}

	[Fact]
	public void MemoryLevelIsLostWhenItsMinuteIsUp()
	{
		// Level 10 hides the door colours; the hero stands still until the minute is up.
		string save = Play.NewSave(11);
		List<string> lines = Play.Run(save, 100f, TO_LEVELS + "; " + FIRST_BUTTON + "; 36 tap 480 320; 37 tap 480 320; 96.9 show; 99 show");

		List<string> before = Play.Shown(lines, "96.90");
		Assert.True(Play.HasText(before, "0:59"));
		Assert.False(Play.HasText(before, "TIME UP!"));
		List<string> lost = Play.Shown(lines, "99.00");
		Assert.True(Play.HasText(lost, "1:00"));
		Assert.True(Play.HasText(lost, "TIME UP!"));
	}
}
