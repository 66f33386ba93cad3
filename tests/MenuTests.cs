using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The menus from the player's start on scripted taps: the story, the main menu, mode and level
// selection, extras and the store. Positions are the buttons' sprites as "show" prints them.
[Collection("Host")]
public class MenuTests
{
	const string TO_MAIN_MENU = "12 tap 920 590; ";			// skip the story; the main menu takes taps from 16 s
	const string PLAY = "tap 766 180", EXTRAS = "tap 776 85", STORE = "tap 90 250";
	const string QUEST = "tap 520 430", SURVIVAL = "tap 538 248", YES = "tap 355 184";

	static List<string> Scenes(List<string> lines)
	{
		return lines.FindAll(l => l.StartsWith("SCENE "));
	}

	// each "show" as one string of its sprite and text lines
	static List<string> Shows(List<string> lines)
	{
		List<string> shows = new List<string>();
		foreach (string line in lines)
		{
			if (line.StartsWith("SHOW ")) shows.Add("");
			else if (shows.Count > 0 && line.StartsWith("  ")) shows[shows.Count - 1] += line.Trim() + "\n";
		}
		return shows;
	}

	// a save of a player past the first run, with the quest best times as the game itself writes them
	static string SaveWithProgress(int questLevelsCompleted, string questTimes)
	{
		string save = Play.NewSave(questLevelsCompleted);
		Host.SaveFolder = save;
		GamePlayerInfo.QuestModeTimes = questTimes;
		return save;
	}

	[Fact]
	public void CutSceneAdvancesOnATapAndSkipLeadsThroughLoadingToTheMainMenu()
	{
		// five more taps show the other candies and reach page 2, where Skip is pressed
		List<string> lines = Play.Run(Play.NewSave(), 20, "9.5 show; 9.6 tap 480 320; 9.9 show; 10 tap 480 320; 10.5 tap 480 320; 11 tap 480 320; "
			+ "11.5 tap 480 320; 12 tap 480 320; 12.4 show; 12.5 tap 920 590; 19 show");

		Assert.Equal(new[] { "SCENE boot", "SCENE Splash", "SCENE Loading", "SCENE Cutscene", "SCENE Loading", "SCENE ScreenManager" }, Scenes(lines));
		List<string> shows = Shows(lines);
		Assert.Contains("TEXT \"It is Halloween night and Harry\"", shows[0]);
		Assert.DoesNotContain("Halloween", shows[1]);
		Assert.Contains("SPRITE candies/candy1", shows[1]);
		Assert.DoesNotContain("candies/", shows[2]);
		Assert.Contains("SPRITE skip_normal", shows[2]);
		Assert.Contains("TEXT \"PLAY\"", shows[3]);
		Assert.Contains("TEXT \"EXTRAS\"", shows[3]);
	}

	// Play, Extras and Store each open their screen; Back (a button or the Android back key) returns.
	[Fact]
	public void MainMenuOpensModeSelectionExtrasAndStoreAndEachLeadsBack()
	{
		List<string> shows = Shows(Play.Run(Play.NewSave(), 50, TO_MAIN_MENU + "16 " + PLAY + "; 22 show; 23 tap 340 63; 27 show; 28 " + EXTRAS
			+ "; 33 show; 34 tap 350 80; 38 show; 39 " + STORE + "; 44 show; 45 escape; 49 show"));

		Assert.Contains("TEXT \"QUEST\"", shows[0]);
		Assert.Contains("TEXT \"PLAY\"", shows[1]);
		Assert.Contains("TEXT \"CREDITS\"", shows[2]);
		Assert.Contains("TEXT \"PLAY\"", shows[3]);
		Assert.Contains("TEXT \"STORE\"", shows[4]);
		Assert.Contains("TEXT \"PLAY\"", shows[5]);
	}

	// Nothing in the game sets the flag; the main menu reads it once it takes taps (a first run's boot
	// clears it, so the save is a returning player's). The link is at the bottom, Close the top right X.
	[Fact]
	public void MoreGamesOpensItsLinksAndCloseReturnsToTheMenu()
	{
		GamePlayerInfo.ShowMoreGames = true;
		List<string> lines = Play.Run(Play.NewSave(1), 28, TO_MAIN_MENU + "15 show; 16 show; 17 tap 340 85; 18 tap 850 600; 19 show; 20 " + PLAY + "; 26 show");

		List<string> shows = Shows(lines);
		Assert.Contains("TEXT \"PLAY\"", shows[0]);
		Assert.DoesNotContain("more_games", shows[0]);
		Assert.Contains("SPRITE more_games_bg", shows[1]);
		Assert.Single(lines.FindAll(l => l.StartsWith("OPEN URL http://")));
		Assert.DoesNotContain("more_games", shows[2]);
		Assert.Contains("TEXT \"PLAY\"", shows[2]);
		Assert.Contains("TEXT \"QUEST\"", shows[3]);
	}

	[Fact]
	public void SoundTogglesAreKeptForTheNextRunAndEscapeAsksBeforeQuitting()
	{
		string save = Play.NewSave();
		Play.Run(save, 17, TO_MAIN_MENU + "16 tap 90 50; 16.5 tap 90 150");
		List<string> lines = Play.Run(save, 30, TO_MAIN_MENU + "16 show; 17 escape; 18 show; 19 tap 380 190");

		List<string> shows = Shows(lines);
		Assert.Contains("SPRITE ui/Buttons/music_pressed", shows[0]);
		Assert.Contains("SPRITE ui/Buttons/fx_pressed", shows[0]);
		Assert.True(GamePlayerInfo.MusicMuteStatus && GamePlayerInfo.SfxMuteStatus);
		Assert.Contains("TEXT \"to quit the game?\"", shows[1]);
		Assert.Equal("QUIT", lines[lines.Count - 1]);
	}

	[Fact]
	public void SurvivalStaysLockedUntilQuestProgressPassesItsMarkThenStartsADayGame()
	{
		List<string> locked = Play.Run(SaveWithProgress(GamePlayerInfo.SurvivalModeUnlockAfter, ""), 30, TO_MAIN_MENU + "16 " + PLAY + "; 22 show; 23 " + SURVIVAL);
		Assert.Contains("TEXT \"Complete 14 quest levels\"", Shows(locked)[0]);
		Assert.Equal("SCENE ScreenManager", Scenes(locked)[Scenes(locked).Count - 1]);

		List<string> open = Play.Run(SaveWithProgress(GamePlayerInfo.SurvivalModeUnlockAfter + 1, ""), 30, TO_MAIN_MENU + "16 " + PLAY + "; 22 " + SURVIVAL);
		Assert.Equal(new[] { "SCENE LoadingGame", "SCENE Game" }, Scenes(open).GetRange(Scenes(open).Count - 2, 2));
		Assert.Equal(GamePlayerInfo.SURVIVAL_MODE, GamePlayerInfo.CurrentModeSelected);
		Assert.Equal(GamePlayerInfo.DAY_SUB_MODE, GamePlayerInfo.CurrentSubModeSelected);
	}

	// Levels 1-11 open, so it opens on page 2 of 5 with level 12 locked; page 1 holds the stars of the
	// best times 50, 100 and 200 s on the default "75;150" thresholds (3, 2, 1) and none for no time.
	[Fact]
	public void LevelSelectionPagesShowsStarsRefusesLockedLevelsAndOpensALevel()
	{
		string times = "50;100;200;";
		for (int i = 3; i < GamePlayerInfo.TotalQuestLevels; i++) times += GamePlayerInfo.DefaultQuestTime + ";";
		List<string> lines = Play.Run(SaveWithProgress(11, times), 45, TO_MAIN_MENU + "16 " + PLAY + "; 22 " + QUEST + "; 26 show; 27 tap 660 478; "
			+ "29 swipe 200 320 800 320; 31 show; 32 swipe 800 320 200 320; 34 show; 35 tap 505 464; 43 show");

		List<string> shows = Shows(lines);
		Assert.Contains("TEXT \"Page 2/5\"", shows[0]);
		Assert.Contains("TEXT \"11\" (495, 464)", shows[0]);
		Assert.Contains("SPRITE locked (660, 478)", shows[0]);
		Assert.DoesNotContain("candy_win", shows[0]);
		Assert.Contains("TEXT \"Page 1/5\"", shows[1]);
		Assert.Equal(6, shows[1].Split("SPRITE candy_win").Length - 1);
		foreach (string star in new[] { "(325, 385)", "(355, 388)", "(385, 391)", "(480, 399)", "(510, 402)", "(635, 413)" })
		{
			Assert.Contains("SPRITE candy_win " + star, shows[1]);
		}
		Assert.Contains("TEXT \"Page 2/5\"", shows[2]);
		Assert.Equal(new[] { "SCENE LoadingGame", "SCENE Game" }, Scenes(lines).GetRange(Scenes(lines).Count - 2, 2));
		Assert.Equal(11, GamePlayerInfo.CurrentLevelSelected);
		Assert.Contains("TEXT \"Level 11\"", shows[3]);
	}

	// Credits, the achievements list a page further on a swipe, Rate, Like, and Story last since it
	// leaves the menus.
	[Fact]
	public void ExtrasShowCreditsAchievementsRateLikeAndTheStory()
	{
		List<string> lines = Play.Run(Play.NewSave(), 46, TO_MAIN_MENU + "16 " + EXTRAS + "; 22 tap 520 260; 25 show; 26 tap 850 50; 29 tap 483 96; 32 show; "
			+ "33 swipe 480 200 480 500; 35 show; 36 tap 106 74; 39 tap 617 112; 40 tap 750 128; 43 tap 500 400");

		List<string> shows = Shows(lines);
		Assert.Contains("TEXT \"v1.1\"", shows[0]);
		Assert.Contains("TEXT \"0/35\"", shows[1]);
		Assert.Contains("TEXT \"First Energy Drink\" (189, 532)", shows[1]);
		Assert.Contains("TEXT \"Costume Party\" (189, 532)", shows[2]);
		Assert.Contains(lines, l => l.StartsWith("ALERT "));
		// the game's own page, as MarketingManager holds it
		string likeLink = (string)typeof(MarketingManager).GetField("FACEBOOK_LIKE_LINK", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.StartsWith("http://www.facebook.com/", likeLink);
		Assert.Contains("OPEN URL " + likeLink, lines);
		Assert.True(AchievementsManager.CurrentAchievementsInfo.IsAchievementMade(Achievement.LIKED_GAME_IN_FACEBOOK));
		Assert.Equal("SCENE Cutscene", Scenes(lines)[Scenes(lines).Count - 1]);
	}

	// With no candy an upgrade is refused. With 1000 candies saved by the game's own achievements file,
	// a candy pack through the billing stand-in ends cancelled and an energy drink upgrade (150 candies)
	// is still bought on the next run.
	[Fact]
	public void StoreCandyPackEndsUnpaidAndAnUpgradeBoughtWithCandyIsKeptAfterARestart()
	{
		const string TO_UPGRADES = "16 " + STORE + "; 22 swipe 480 200 480 500; ";
		Assert.Contains("TEXT \"INSUFFICIENT CANDY!\"", Shows(Play.Run(Play.NewSave(), 26, TO_MAIN_MENU + TO_UPGRADES + "24 tap 750 500; 25 show"))[0]);

		string save = Play.NewSave();
		Host.SaveFolder = save;
		AchievementsInfo info = new AchievementsInfo();
		info.m_totalCandyCollected = 1000;
		info.SaveInfoToFile();

		List<string> lines = Play.Run(save, 32, TO_MAIN_MENU + "16 " + STORE + "; 22 tap 750 500; 23 " + YES + "; 24 show; 25 tap 480 190; "
			+ "26 swipe 480 200 480 500; 28 tap 750 500; 29 " + YES + "; 30 show");
		List<string> shows = Shows(lines);
		Assert.Contains("TEXT \"PURCHASE CANCELLED\"", shows[0]);
		Assert.Contains("TEXT \"1000\"", shows[0]);
		Assert.Contains("TEXT \"850\"", shows[1]);

		shows = Shows(Play.Run(save, 26, TO_MAIN_MENU + TO_UPGRADES + "24 show"));
		Assert.Contains("TEXT \"850\"", shows[0]);
		Assert.Contains("SPRITE thumbs_up (750, 500)", shows[0]);
		Assert.Equal(1, StoreManager.Instance.GetCurrentUpgradeLevel(PowerupType.SUGAR_RUSH));
	}
}
