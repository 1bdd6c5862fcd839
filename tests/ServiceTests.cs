/*
 * Checks the game's services from the Main and Puzzle scenes: the news feed, asset bundle download
 * and its error screen, store prices and purchases, local notifications, dialogue playback, level
 * and board size selection, snapshots, and costume, hint and location setup. Content comes over
 * HTTP from a ContentServer reached through the http_proxy variable, and Serve lets a test swap in
 * its own files. Persistence is checked against the JSON text saved under the "user" pref.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;
using Size = LevelManager.BoardSize;

public class ServiceTests : GameTest
{
	static DialogueManager dm => DialogueManager.instance;
	static NotificationService ns => NPBinding.NotificationService;
	static List<CrossPlatformNotification> scheduled => ns.scheduledNotifications;
	static string saved => PlayerPrefs.GetString("user");
	static IAPManager iap => IAPManager.Instance;
	ProcessingPurchaseOverlay busy => ui.processingPurchaseOverlay;

	// A second content server on a temp folder holding the files (path, text pairs), reached through http_proxy
	static ContentServer Serve(params string[] files)
	{
		string root = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid());
		Directory.CreateDirectory(root);
		// The arguments are read in pairs of path and text. Each file's folder is created first,
		// so nested paths work.
		for (int i = 0; i < files.Length; i += 2)
		{
			string file = Path.Combine(root, files[i]);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, files[i + 1]);
		}
		ContentServer server = ContentServer.Start(root, 0);
		// Pointing http_proxy at the new port routes later requests here instead of the shared
		// server. The caller stops the server when done.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.port);
		return server;
	}

	static List<NewsData> LoadNews()
	{
		List<NewsData> news = null;
		// Subscribes before loading so the result is captured. If the event has not fired within
		// 0.1 s of game time, null is returned.
		MainManager.instance.OnNewsLoaded += items => news = items;
		MainManager.instance.LoadNews();
		Engine.Run(0.1f);
		return news;
	}

	[Fact]
	public void NewsFeedGivesOneItemPerObject()
	{
		StartGame("Main");
		List<NewsData> news = LoadNews();

		Assert.Equal(new[] { "New chapter", "Orb sale", "Tips" }, news.ConvertAll(n => n.fields["title"]));
		Assert.Equal("http://news.game.example/sale", news[1].fields["url"]);
	}

	[Fact]
	public void NewsSplitsOnlyTopLevelObjectsAndKeepsOtherValuesAsJson()
	{
		StartGame("Main");
		// The first object holds a comma inside a string and a nested object, so splitting must
		// follow quotes and nesting. Non-string values come back as their raw JSON text.
		ContentServer server = Serve("news.game.example/feed.json", "[{\"a\":\"x,y\",\"m\":{\"n\":{}}}, {\"id\":7,\"t\":[1,2],\"ok\":true}]");
		List<NewsData> news = LoadNews();
		server.Stop();

		Assert.Equal(2, news.Count);
		Assert.Equal("x,y", news[0].fields["a"]);
		Assert.Equal("{\"n\":{}}", news[0].fields["m"]);
		Assert.Equal(new[] { "7", "[1,2]", "true" }, new[] { news[1].fields["id"], news[1].fields["t"], news[1].fields["ok"] });

		server = Serve("news.game.example/feed.json", "[]");
		// An empty array gives an empty list, not null.
		Assert.Empty(LoadNews());
		server.Stop();
	}

	[Fact]
	public void BundlesLoadWithProgressToTheEndThenMainLoads()
	{
		// Deleting cached bundles forces a fresh download, so progress can be watched from 0.
		AssetBundleUtility.DeleteAllAssetBundles();
		Host.Start("Main");
		List<float> progress = new List<float>();
		for (int i = 0; i < 15; i++)
		{
			Engine.Step();
			float p = AssetsManager.GetDownloadProgress();
			// Keeps only values that differ from the last recorded one, so the list shows the
			// distinct steps over 15 frames.
			if (progress.Count == 0 || progress[^1] != p) progress.Add(p);
		}

		Assert.Equal(new[] { 0f, 0.5f, 1f }, progress);
		Assert.True(AssetsManager.assetsLoaded);
		Assert.Equal("", AssetsManager.errorMessage);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void MissingBundleListOrBundleShowsTheErrorUntilClosed()
	{
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		// With no files served, every request returns 404, starting with the bundle list.
		ContentServer server = Serve();
		StartGame("Main");

		Assert.True(AssetsManager.loadingFinished);
		Assert.False(AssetsManager.assetsLoaded);
		Assert.Equal("Could not read the asset bundle list: 404 Not Found", AssetsManager.errorMessage);
		// The loader title shows the error in upper case, and the Application scene stays loaded.
		Assert.Equal(AssetsManager.errorMessage.ToUpper(), ui.loader.titleLabel.text);
		Assert.Equal("Application", Application.loadedLevelName);
		server.Stop();

		// The proxy is restored before the close button is clicked; the Main scene then loads
		// without exceptions.
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Click(ui.loader.closeButton);
		Engine.Run(0.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);

		// Restart clears the manager flags so the bundles load again. The list contains a blank
		// line, and the error names lost.bundle, the one the server lacks.
		Restart();
		server = Serve("bundles.game.example/bundles.txt", "environment.bundle\n\nlost.bundle\n", "bundles.game.example/environment.bundle", "e");
		StartGame("Main");
		server.Stop();
		Assert.Equal("Could not load the asset bundle lost.bundle: 404 Not Found", AssetsManager.errorMessage);
		Assert.Equal("Application", Application.loadedLevelName);
	}

	[Fact]
	public void StoreListsPricesAndAPaidPurchaseAddsOrbs()
	{
		StartGame("Main");
		Assert.Equal("$2.99", iap.GetLocalizedPrice("orbs_medium"));
		Assert.Equal(1.99f, iap.GetProductPrice("treasure_map"));
		// An unknown product id gives "Unavailable" and a price of 0.
		Assert.Equal("Unavailable", iap.GetLocalizedPrice("gems"));
		Assert.Equal(0f, iap.GetProductPrice("gems"));

		// Marks the product as paid so the purchase succeeds. The overlay shows at once and hides
		// after completion, with 150 orbs in the user, the saved JSON and the header label.
		Billing.SetPaidForTest("orbs_medium");
		iap.BuyProduct("orbs_medium");
		Assert.True(busy.gameObject.activeSelf);
		Assert.Equal("PROCESSING PURCHASE...", busy.titleLabel.text);
		Engine.Run(1f);

		Assert.Equal(150, User.Instance.orbs);
		Assert.Contains("\"orbs\":150", saved);
		Assert.Equal("150", ui.header.orbsLabel.text);
		Assert.False(busy.gameObject.activeSelf);
	}

	[Fact]
	public void UnpaidPurchaseAlertsAndRestoreGivesBackOnlyTheTreasureMap()
	{
		Host.Start("Main");
		Engine.Step();
		// With a single frame run after start, this purchase does not show the overlay.
		iap.BuyProduct("orbs_large");
		Assert.False(busy.gameObject.activeSelf);
		Engine.Run(1f);

		iap.BuyProduct("orbs_large");
		Engine.Run(0.1f);
		// An unpaid purchase logs the alert and adds no orbs.
		Assert.Contains("Alert: Purchase failed - The purchase could not be completed. Please try again later. [OK]", log);
		Assert.Equal(0, User.Instance.orbs);
		Assert.False(busy.gameObject.activeSelf);

		int found = 0, restored = 0, maps = 0;
		iap.OnProductsFound += () => found++;
		iap.OnPurchasesRestored += () => restored++;
		iap.OnTreasureMapPurchased += () => maps++;
		Billing.SetPaidForTest("treasure_map");
		Billing.SetPaidForTest("orbs_medium");
		iap.RestoreCompletedTransactions();
		Assert.Equal("RESTORING PURCHASES...", busy.titleLabel.text);
		Engine.Run(0.1f);

		// Both products are marked paid, but only the treasure map comes back and raises its
		// event; the orbs product adds nothing. The restored event only has to fire at least
		// twice.
		Assert.Equal(new[] { 1, 1 }, new[] { found, maps });
		Assert.True(restored >= 2);
		Assert.True(User.Instance.hasTreasureMap);
		Assert.Contains("\"hasTreasureMap\":true", saved);
		Assert.Equal(0, User.Instance.orbs);
		Assert.False(busy.gameObject.activeSelf);
	}

	[Fact]
	public void RegisteringSavesTheFlagAndSchedulesTheReminderInAnHour()
	{
		StartGame("Main");
		// Cancelling first leaves the list empty, so Single sees only the reminder. Its fire date
		// must fall between an hour after the time before the call and an hour after the time
		// after it.
		ns.CancelAllLocalNotification();
		DateTime now = DateTime.Now;
		NotificationManager.RegisterForNotifications();

		CrossPlatformNotification reminder = Assert.Single(scheduled);
		Assert.Equal(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound, ns.registeredTypes);
		Assert.Contains("\"hasRegisteredForNotifcations\":true", saved);
		Assert.Equal("New treasure awaits! Come back and continue your hunt.", reminder.AlertBody);
		Assert.InRange(reminder.FireDate, now.AddHours(1), DateTime.Now.AddHours(1));
		Assert.Equal("hud_mp_respawn.wav", reminder.SoundName);
	}

	[Fact]
	public void NotificationsAreOnlyScheduledAndClearedAfterRegistering()
	{
		StartGame("Main");
		ns.CancelAllLocalNotification();
		// Before registering, neither overload schedules anything, and Clear leaves a notification
		// scheduled directly on the service.
		NotificationManager.ScheduleLocalNotification("T", "B", TimeSpan.FromHours(2));
		NotificationManager.ScheduleLocalNotification("T", "B", DateTime.Now.AddHours(2));
		Assert.Empty(scheduled);
		ns.ScheduleLocalNotification(new CrossPlatformNotification { FireDate = DateTime.Now.AddDays(1) });
		NotificationManager.ClearLocalNotifications();
		Assert.Single(scheduled);

		NotificationManager.RegisterForNotifications();
		DateTime at = DateTime.Now.AddDays(2);
		NotificationManager.ScheduleLocalNotification("T", "B", at);
		// After registering, the reminder, the direct notification and the new one make three. The
		// new one has no sound name, and Clear removes all of them.
		Assert.Equal(3, scheduled.Count);
		Assert.Equal(at, scheduled[2].FireDate);
		Assert.Null(scheduled[2].SoundName);
		NotificationManager.ClearLocalNotifications();
		Assert.Empty(scheduled);
	}

	[Fact]
	public void LevelStartPlaysItsLinesOneByOneAndSavesThemAsSeen()
	{
		StartGame("Puzzle");
		DialogueScreen screen = ui.dialogue;
		Assert.True(dm.isPlaying);
		Assert.True(screen.sullyItem.gameObject.activeSelf);
		Assert.False(screen.nateItem.gameObject.activeSelf);
		Assert.Equal("Madagascar. Keep your eyes open.", screen.sullyItem.label.text);

		// After 3 s the second speaker's line has replaced the first, and neither line is saved as
		// seen until the group ends.
		Engine.Run(3f);
		Assert.False(screen.sullyItem.gameObject.activeSelf);
		Assert.Equal("Those old traps still work. Great.", screen.nateItem.label.text);
		Assert.True(screen.nateItem.gameObject.activeSelf);
		Assert.DoesNotContain("Chapter 1/Level_15_Start/0", saved);

		Engine.Run(3.5f);
		Assert.False(dm.isPlaying);
		Assert.False(screen.gameObject.activeSelf);
		Assert.Contains("\"Chapter 1/Level_15_Start/0\":{\"completed\":true},\"Chapter 1/Level_15_Start/1\":{\"completed\":true}", saved);
		// Starting the level again plays nothing, because both lines are now saved as completed.
		dm.StartLevel(LevelManager.currentLevel);
		Assert.False(dm.isPlaying);
	}

	[Fact]
	public void DialoguesQueueWhileBlockedAndPauseSkipStopAndEnd()
	{
		StartGame("Main");
		DialogueItem sully = ui.dialogue.sullyItem, nate = ui.dialogue.nateItem;
		// While blocked, requested dialogues queue instead of playing. PopQueue after unblocking
		// plays them.
		dm.BlockDialogues();
		dm.PlayDialogues("Gameplay", "Start_1");
		Assert.False(dm.isPlaying);
		Assert.True(dm.hasQueue);
		dm.UnblockDialogues();
		dm.PopQueue();
		Assert.False(dm.hasQueue);
		Assert.Equal("Look before you leap.", sully.label.text);

		// Pausing hides the line, and the 3 s spent paused do not end it. Unpausing shows it
		// again, and Skip then ends the dialogue.
		dm.Pause();
		Assert.False(sully.gameObject.activeSelf);
		Engine.Run(3f);
		dm.Unpause();
		Assert.True(dm.isPlaying && sully.gameObject.activeSelf);
		dm.Skip();
		Engine.Run(0.1f);
		Assert.False(dm.isPlaying);

		// The first tutorial line blocks input, so it cannot be skipped; stopping completes nothing
		dm.PlayDialogues("Tutorial Chapter", "Level_1_Start");
		Assert.True(dm.blockInput);
		dm.Skip();
		Engine.Run(2f);
		Assert.True(nate.gameObject.activeSelf);
		dm.StopDialogues();
		Assert.False(dm.isPlaying || dm.blockInput || ui.dialogue.gameObject.activeSelf);
		dm.PlayDialogues("Tutorial Chapter", "Level_1_Start");
		Assert.True(dm.isPlaying);

		// Ending completes every line of the group, so the singular ones do not play again
		dm.EndDialogues();
		Assert.False(dm.isPlaying || ui.dialogue.gameObject.activeSelf);
		dm.PlayDialogues("Tutorial Chapter", "Level_1_Start");
		Assert.False(dm.isPlaying);
	}

	[Fact]
	public void LevelEndAndGameplayLinesPlayByChapterAndChance()
	{
		StartGame("Main");
		DialogueItem sully = ui.dialogue.sullyItem;
		// The level has no scripted lines of its own.
		Level level = LevelManager.currentLevel, unscripted = new Level(LocalData.Chapters[1], 99, World.Cave, default);
		dm.EndLevel(LocalData.Chapters[0].GetLevel(1));
		Assert.Equal("Not bad for a first try.", sully.label.text);
		// Requesting a gameplay line while the end line plays does not bring up the second
		// speaker.
		dm.PlayGameplay("Start_0", 1f);
		Assert.False(ui.dialogue.nateItem.gameObject.activeSelf);
		dm.StopDialogues();

		// Other chapters play a gameplay line by chance, at the start only without lines of its own
		UnityEngine.Random.InitState(8);
		dm.EndLevel(level);
		Assert.Equal("Nice work, kid.", sully.label.text);
		dm.StopDialogues();
		dm.StartLevel(unscripted);
		Assert.Equal("Watch your step.", sully.label.text);
		dm.StopDialogues();
		UnityEngine.Random.InitState(0);
		dm.EndLevel(level);
		dm.StartLevel(unscripted);
		dm.PlayGameplay("Start_0", 0f);
		// With seed 0, neither call starts a line, and a chance of 0 starts none.
		Assert.False(dm.isPlaying);
	}

	[Fact]
	public void PuzzlePlaysTheDevLevelOnAMediumBoardAndItsIntroOnce()
	{
		// Reads the saved data first, so the intro check runs before the scene has recorded
		// anything.
		LevelManager.Initialize();
		Assert.True(LevelManager.CanPlayIntro());
		StartGame("Puzzle");

		Level level = LevelManager.currentLevel;
		Assert.Equal((1, 15, World.Madagascar), (level.chapter.index, level.index, level.world));
		Assert.Equal(Size.Medium, LevelManager.GetCurrentBoardSizeType());
		Assert.False(LevelManager.CanPlayIntro());
		// Starting the puzzle records cutscene 15 as viewed in the saved data.
		Assert.Contains("\"viewedCutscenes\":[15]", saved);
		Assert.False(LevelManager.CanPlayIntro(LocalData.GetCutscene(LocalData.Chapters[0].GetLevel(1))));
	}

	[Fact]
	public void SnapshotKeepsTheBoardAsSavedWithThePlayerAndRestoresCopies()
	{
		StartGame("Puzzle");
		// The snapshot is taken after the move, so each restore puts the player at (2,5) and
		// entity 0 back at state 0.
		Assert.True(PuzzleEntitiesManager.instance.player.Move(new PuzzleCoordinate(0, -1)));
		LevelManager.SaveSnapshot();
		LevelManager.currentLevelData.board.entities[0].SetState(3);

		// Restoring twice after editing entity 0 each time shows that every restore gives a fresh
		// copy, not the edited object.
		for (int i = 0; i < 2; i++)
		{
			LevelManager.SetLevelSnapshot();
			PuzzleBoard board = LevelManager.currentLevelData.board;
			Assert.Equal(new PuzzleCoordinate(2, 5), board.playerCoordinate);
			Assert.Equal(0, board.entities[0].state);
			board.entities[0].SetState(3);
		}
	}

	static Size SizeOf(int width, int height)
	{
		// Builds an editor board of height rows, each width tiles wide.
		LevelManager.SetEditorLevel("player 0 0" + string.Concat(System.Linq.Enumerable.Repeat("\nrow " + new string('.', width), height)));
		return LevelManager.GetCurrentBoardSizeType();
	}

	[Fact]
	public void BoardSizeFollowsTheEditorLevelAndTheEditorKeepsItsWorld()
	{
		// Heights 6, 7 and 8 at width 5 give Small, Medium and Large, while 6 by 8 comes back
		// Small. The Large layout is an 8 by 5 array.
		Assert.Equal(new[] { Size.Small, Size.Medium, Size.Large, Size.Small }, new[] { SizeOf(5, 6), SizeOf(5, 7), SizeOf(5, 8), SizeOf(6, 8) });
		bool[,] large = LevelManager.GetBoardSize(Size.Large);
		Assert.Equal((8, 5), (large.GetLength(0), large.GetLength(1)));

		Level tutorial = LocalData.Chapters[0].GetLevel(1);
		LevelManager.SetCurrentLevel(tutorial);
		// In editor mode, Initialize keeps the current level and takes the world from the editor
		// setting. Once the flag is cleared, the world comes from the tutorial level.
		ApplicationGlobals.isLevelEditor = true;
		ApplicationGlobals.levelEditorWorld = World.Scotland;
		try
		{
			LevelManager.Initialize();
			Assert.Same(tutorial, LevelManager.currentLevel);
			Assert.Equal(World.Scotland, LevelManager.GetWorld());
		}
		finally { ApplicationGlobals.isLevelEditor = false; }
		Assert.Equal(World.Cave, LevelManager.GetWorld());
	}

	[Fact]
	public void CostumePathsAndPerksHintsResetAndCountryCode()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is set before start so the location reads "br", and it is restored right
		// after so later tests keep their own culture.
		CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
		CultureInfo.CurrentCulture.ClearCachedData();
		HintManager.SetResolve(true);
		StartGame("Main");
		CultureInfo.CurrentCulture = culture;
		CultureInfo.CurrentCulture.ClearCachedData();

		// The hint resolve flag set before start is cleared on startup.
		Assert.False(HintManager.isResolve);
		Assert.Equal("br", LocationManager.location);
		string[] names = { "Nate", "Nate U2", "Nate U3", "Nate U4", "Mime", "Mocap", "Pirate", "Classy" };
		for (int i = 0; i < names.Length; i++)
		{
			User.Instance.costume = (Costume)i;
			Assert.Equal("Costumes/" + names[i], CostumesManager.GetCostumePath());
			Assert.Equal("Home Costumes/" + names[i] + " Home", CostumesManager.GetCostumePath(false));
			// Each costume index has its own path and home path. Only index 6 gives more coins,
			// and only index 5 gives more moves.
			Assert.Equal((i == 6, i == 5), (CostumesManager.IsCostumeMoreCoins(), CostumesManager.IsCostumeMoreMoves()));
		}
	}
}
