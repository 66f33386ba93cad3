using System.Collections.Generic;
using Xunit;

// Survival mode, from the mode selection that quest progress unlocks: rounds against the clock,
// the round bonus, lives, the end of the game and the saved best score.
[Collection("Host")]
public class SurvivalTests
{
	// boot, skip the story, PLAY, SURVIVAL
	const string TO_SURVIVAL = "12 tap 920 590; 19 tap 766 180; 23 tap 538 248";
	// the help card, then PLAY on the lives store
	const string TO_FIRST_ROUND = "29.2667 tap 480 320; 29.4 tap 580 190";

	// Seed 11's taps, chosen from the layout the run builds: the hero clears the first round's
	// candies (a monster sees him at 42.8 s), and waits out the second round until time is up.
	const string SEED_11_TAPS = "29.5333 tap 400 75; 30.2333 tap 560 75; 31.5333 tap 720 75; 32.8333 tap 240 75; " +
		"36.6 tap 800 75; 42.8 tap 160 195; 44.4 tap 720 195; 45.1 tap 560 195; 46.4 tap 640 180; 50.5 tap 400 195; " +
		"52.4333 tap 320 180; 62.3667 tap 240 195; 63.0667 tap 160 195; 65.5667 tap 720 315; 66.2667 tap 560 315; " +
		"67.5667 tap 400 315; 68.8667 tap 240 315; 73.2667 tap 160 315; 75.7667 tap 240 555; 76.4667 tap 400 555; " +
		"80.2667 tap 560 555; 81.5667 tap 480 555; 84.1333 tap 400 435; 84.8333 tap 560 435; 86.1333 tap 640 420; " +
		"111.1 tap 240 435; 122.3667 tap 480 320";

	[Fact]
	public void TwoRoundsWithALostLifeEndOnTimeAndKeepTheBest()
	{
		string save = Play.NewSave(GamePlayerInfo.SurvivalModeUnlockAfter + 1);
		List<string> lines = Play.Run(save, 165, TO_SURVIVAL + "; 29.3 show; " + TO_FIRST_ROUND + "; 42 show; 44 show; 46 show; " + SEED_11_TAPS +
			"; 115.3 show; 116.5 show; 120 show; 164 show", 11);

		Assert.True(Play.HasText(Play.Shown(lines, "29.30"), "EXTRA LIVES"));
		Assert.True(Play.HasText(Play.Shown(lines, "42.00"), "x1"));
		// caught: no lives left, and play goes on
		List<string> afterCatch = Play.Shown(lines, "44.00");
		Assert.True(Play.HasText(afterCatch, "x0"));
		Assert.False(Play.HasText(afterCatch, "GAME OVER"));
		// once the lost life has flown to the HUD, the monster that caught him walks on
		Assert.Contains(afterCatch, l => l.Contains("SPRITE Monster/Caught_Hero/"));
		Assert.DoesNotContain(Play.Shown(lines, "46.00"), l => l.Contains("SPRITE Monster/Caught_Hero/"));
		// the round is won: the transition announces the bonus, the next round has it on the clock
		Assert.True(Play.HasText(Play.Shown(lines, "115.30"), "0:25"));
		Assert.True(Play.HasText(Play.Shown(lines, "116.50"), "Round Complete Bonus: +10 secs"));
		Assert.True(Play.HasText(Play.Shown(lines, "120.00"), "0:35"));
		Assert.Single(lines.FindAll(l => l == "SCENE Game"));
		List<string> end = Play.Shown(lines, "164.0");
		Assert.True(Play.HasText(end, "0:00"));
		Assert.True(Play.HasText(end, "NEW HIGH SCORE!"));
		Assert.True(Play.HasText(end, "SCORE 18"));
		Assert.Equal(18, GamePlayerInfo.SurvivalScore);

		// the best is shown under SURVIVAL on the next start
		lines = PlayerRunner.Run(new[] { "--save", save, "--seconds", "23", "--do", "12 tap 920 590; 19 tap 766 180; 22.9 show" });
		Assert.True(Play.HasText(Play.Shown(lines, "22.9"), "Best: 18"));
	}

	[Fact]
	public void ACatchWithNoLivesLeftEndsTheGameBeforeTheClock()
	{
		// Seed 2: the hero stands still; the first catch leaves 0 lives and play goes on, the second ends it.
		string save = Play.NewSave(GamePlayerInfo.SurvivalModeUnlockAfter + 1);
		List<string> lines = Play.Run(save, 100, TO_SURVIVAL + "; " + TO_FIRST_ROUND + "; 60 show; 99 show", 2);

		Assert.True(Play.HasText(Play.Shown(lines, "60.00"), "x0"));
		Assert.False(Play.HasText(Play.Shown(lines, "60.00"), "GAME OVER"));
		List<string> end = Play.Shown(lines, "99.00");
		Assert.True(Play.HasText(end, "GAME OVER"));
		Assert.True(Play.HasText(end, "0:28"));
		// the game played counts toward the rating alert, and the count is kept when the app closes
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("GRM_SurvivalGamePlayedCount"));
	}
}
