using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

// The platform services: achievements and their banner, the save files, the rating alert, session
// tracking and the HTTP helpers. Each run starts from the player's boot scene (splash, story
// skipped at 12 s, main menu by 19 s) with scripted input.
[Collection("Host")]
public class ServicesTests
{
	const string TO_MENU = "12 tap 920 590; ";
	const string TO_EXTRAS = TO_MENU + "19 tap 776 85; ";

	static float Y(List<string> shown, string spriteOrText)
	{
		string line = shown.Find(l => l.StartsWith("  " + spriteOrText));
		Assert.True(line != null, spriteOrText + " not shown");
		string pos = line.Substring(line.LastIndexOf(", ") + 2);
		return float.Parse(pos.TrimEnd(')'));
	}

	static int SquishCount()
	{
		return (int)typeof(AchievementsInfo).GetField("m_squishedSpiderCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new AchievementsInfo());
	}

	// The menu spider squishes when tapped (the main menu's job), which earns its achievement; the
	// squish count is kept from run to run.
	[Fact]
	public void SquishedSpiderSlidesInAsBannerAndStaysEarnedInTheNextRun()
	{
		string save = Play.NewSave();
		// the menu spider hangs at the top right of Extras by 26 s
		List<string> first = Play.Run(save, 27, TO_EXTRAS + "26 tap 873 424; 26.1 show; 26.5 show");
		Assert.Contains("  TEXT \"Spider Smasher\" (113, 681)", Play.Shown(first, "26.10"));
		Assert.True(Y(Play.Shown(first, "26.10"), "SPRITE notification_bg") > Y(Play.Shown(first, "26.50"), "SPRITE notification_bg"));
		Assert.Contains("  TEXT \"Spider Smasher\" (113, 628)", Play.Shown(first, "26.50"));
		Assert.Equal(1, SquishCount());

		// squished again, then Extras -> Achievements, six swipes up to the last page
		string swipes = "";
		for (int t = 29; t <= 34; t++) swipes += t + " swipe 480 200 480 500; ";
		List<string> second = Play.Run(save, 37, TO_EXTRAS + "26 tap 873 424; 27 tap 483 96; " + swipes + "36 show");
		Assert.Equal(2, SquishCount());
		List<string> list = Play.Shown(second, "36.00");
		Assert.Contains("  TEXT \"1/35\" (753, 606)", list);
		Assert.Contains("  TEXT \"You squished the spider.\" (186, 174)", list);
		// the earned row is drawn with its separator line under it
		Assert.Contains("  SPRITE ui/Others/partition_line (480, 150)", list);
		Assert.Contains("  TEXT \"Squish the spider 10 times.\" (186, 68)", list);
	}

	// the counters the game's events drive: each tier is earned once, at its target, queues one
	// banner and is written to the file at once
	[Fact]
	public void EventCountersEarnEachTierOnceAtItsTarget()
	{
		Play.Run(Play.NewSave(), 2, "");
		AchievementsInfo info = AchievementsManager.CurrentAchievementsInfo;
		for (int i = 1; i <= 9; i++) info.UpdateAchievementInfo(Achievement.CANDY_RUSH_POWERUP_COLLECTED);
		Assert.True(info.IsAchievementMade(Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME));
		Assert.False(info.IsAchievementMade(Achievement.COLLECTED_CANDY_RUSH_X_TIMES));
		info.UpdateAchievementInfo(Achievement.CANDY_RUSH_POWERUP_COLLECTED);
		info.UpdateAchievementInfo(Achievement.CANDY_RUSH_POWERUP_COLLECTED);
		Assert.True(info.IsAchievementMade(Achievement.COLLECTED_CANDY_RUSH_X_TIMES));
		for (int i = 1; i <= 5; i++) info.UpdateAchievementInfo(Achievement.CAUGHT_BY_MONSTER);
		info.UpdateAchievementInfo(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE, 160);
		Assert.True(info.IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_3));
		Assert.False(info.IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_4));
		Assert.Equal(6, NotificationManager.Instance.NotificationList.Count);
		Assert.Equal(Achievement.COLLECTED_CANDY_RUSH_POWERUP_FIRST_TIME, NotificationManager.Instance.NotificationList[0].Achievement);

		AchievementsInfo saved = new AchievementsInfo();
		Assert.Equal(10, saved.m_totalCandyRushPowerupCollected);
		Assert.Equal(5, saved.m_playerCaughtCount);
		Assert.True(saved.IsAchievementMade(Achievement.CAUGHT_BY_MONSTER_TARGET_1));
		Assert.False(saved.IsAchievementMade(Achievement.CAUGHT_BY_MONSTER_TARGET_2));
		Assert.True(saved.IsAchievementMade(Achievement.CANDIES_COLLECTED_IN_SURVIVAL_MODE_TARGET_1));
	}

	[Fact]
	public void RatingPromptAfterTenMinimizesAndExtrasRateAnswerThroughTheAlert()
	{
		string save = Play.NewSave();
		string minimizes = "";
		for (int i = 1; i <= 10; i++) minimizes += i + " pause; " + i + ".5 resume; ";
		// the prompt shows at the menu; a minimize while it is up is not counted, one after Cancel is
		List<string> lines = Play.Run(save, 29, minimizes + TO_MENU + "19.5 pause; 19.6 resume; 20 alert Cancel; "
			+ "20.5 pause; 20.6 resume; 21 tap 776 85; 26 tap 617 112; 27 alert Rate; 28 show");
		List<string> alerts = lines.FindAll(l => l.StartsWith("ALERT Rate "));
		Assert.Equal(2, alerts.Count);
		Assert.EndsWith("| [Rate] [Cancel]", alerts[0]);
		List<string> urls = lines.FindAll(l => l.StartsWith("OPEN URL"));
		Assert.Single(urls);
		Assert.StartsWith("OPEN URL market://details?id=", urls[0]);
		Assert.True(lines.IndexOf(urls[0]) > lines.IndexOf(alerts[1]));
		// RATED_GAME earned: its banner
		Assert.Contains("  TEXT \"You rated the game.\" (109, 598)", Play.Shown(lines, "28.00"));
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("GRM_MinimizedCount"));
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("GRM_RatedGame"));
		Assert.False(MarketingManager.ShowingAlertMessageNow);
	}

	// Each attempt is written as it stood when it ended: left by Home, replayed after RESTART, quit
	[Fact]
	public void EachRunWritesItsSessionsWithTheLevelPlayedOnQuit()
	{
		string save = Play.NewSave();
		// Play -> Quest -> level 1: a candy, pause, Home; level 1: pause, RESTART, a candy, pause, Home;
		// level 1: a candy, and the end of the run closes the app in the level
		Play.Run(save, 84, TO_MENU + "19 tap 766 180; 22 tap 520 430; 25 tap 350 450; 33 tap 720 60; 36 tap 936 620; 37 tap 230 190; "
			+ "45 tap 350 450; 55 tap 936 620; 56 tap 430 190; 60 tap 720 60; 63 tap 936 620; 64 tap 230 190; 72 tap 350 450; 80 tap 720 60");
		string file = Path.Combine(save, "game_tracking.csv");
		string csv = File.ReadAllText(file, Encoding.UTF32);
		Assert.StartsWith("Game Session;", csv);
		List<string[]> attempts = new List<string[]>();
		foreach (string line in csv.Split(Environment.NewLine))
		{
			if (line.Contains(";QUEST_GAME;")) attempts.Add(line.Substring(line.IndexOf("QUEST_GAME;")).Split(';'));
		}
		Assert.Equal(new[] { "LEVEL_SELECTION", "RESTART", "LEVEL_SELECTION", "QUIT" }, attempts.ConvertAll(a => a[3]));
		Assert.Equal(new[] { "1", "0", "1", "1" }, attempts.ConvertAll(a => a[4]));
		Assert.All(attempts, a => Assert.Equal("1", a[1]));
		Assert.All(attempts, a => Assert.InRange(float.Parse(a[5], CultureInfo.InvariantCulture), 3f, 7f));

		// a second run without a level appends its own numbered game session with no attempt
		Play.Run(save, 20, TO_MENU);
		csv = File.ReadAllText(file, Encoding.UTF32);
		Assert.Equal(1, csv.Split("Game Session;").Length - 1);
		Assert.Contains(Environment.NewLine + "2;\"Time Started: ", csv);
		Assert.Equal(5, csv.Split(";QUEST_GAME;").Length);
	}

	[Fact]
	public void HttpGetAndPostFetchTheUrlGiven()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(prefix);
		server.Start();
		// answers each request with its method, path and body
		Thread answer = new Thread(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				HttpListenerContext c = server.GetContext();
				string body = new StreamReader(c.Request.InputStream).ReadToEnd();
				byte[] reply = Encoding.UTF8.GetBytes(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + body);
				c.Response.OutputStream.Write(reply, 0, reply.Length);
				c.Response.Close();
			}
		});
		answer.Start();
		try
		{
			Assert.Equal("GET /scores ", HTTPTools.HttpGet(prefix + "scores"));
			Assert.Equal("POST /post name=Harry&score=1+2%263&", HTTPTools.HttpPost(prefix + "post", new[] { "name", "score" }, new[] { "Harry", "1 2&3" }));
		}
		finally
		{
			answer.Join(5000);
			server.Close();
		}
	}
}
