// The start and the menus, from the host's preloader scene against the stand-in server
// (which serves the remote config), clicked through as a player would; then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using achievements;
using I2.Loc;
using UnityEngine;
using wellevio.evledex;
using wellevio.evledex.tracking;
using wellevio.sound;
using Xunit;
using zenrara;

public class MenuTests : Harness {

	/// <summary>
	/// Temporary folder made by ConfigWith and deleted with its contents in Dispose; it stays null
	/// in tests that serve the stock files.
	/// </summary>
	string configFolder;

	public MenuTests () {
		// Runs after the Harness constructor, because a base constructor runs first, so this reset
		// comes on top of the engine, page and prefs resets.
		LocalizationManager.Reset();
	}

	public override void Dispose () {
		// The base Dispose stops the server first, so the folder is no longer being served when it
		// is deleted.
		base.Dispose();
		if (configFolder != null) {
			Directory.Delete(configFolder, true);
		}
	}

	// A folder serving the config with one change.
	string ConfigWith (string from, string to) {
		// The GUID in the name gives each test its own folder; only config/desktop.json is written
		// into it.
		configFolder = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(configFolder, "config"));
		ChangeConfig(from, to);
		return configFolder;
	}

	void ChangeConfig (string from, string to) {
		// Always reads the stock config, not the changed copy, so each call applies one change to
		// the original text.
		string text = File.ReadAllText(Path.Combine(ServerFiles, "config", "desktop.json"));
		// Fails at once if the text to replace is missing, instead of quietly serving an unchanged
		// config.
		Assert.Contains(from, text);
		File.WriteAllText(Path.Combine(configFolder, "config", "desktop.json"), text.Replace(from, to));
	}

	static int ConfigModule () {
		// With the stock server files this is 7; the tests expect 0 when the game falls back to
		// its local copy.
		return EVLEDEXConfigManager.Instance.Config["app-specific"]["module"].AsInt;
	}

	static string[] Events () {
		// Keeps only the tracking events the game passes to the page, in the order they were sent.
		return WebPage.Calls.Where(c => c.StartsWith("gapiUnityCall(gapiActionEvent, ")).ToArray();
	}

	[Fact]
	public void TheLoadingBarFillsAndTheMenuSceneOpensOnTheMainMenu () {
		StartServer(ServerFiles);
		Load("preloader");
		UISlider bar = GameObject.Find("Preloader/Slider").GetComponent<UISlider>();

		// The bar starts empty and reaches 1 while the preloader is still the loaded scene; only
		// then does the menu scene take over.
		Assert.Equal(0f, bar.value);
		Assert.True(RunUntil(() => bar.value == 1f));
		Assert.Equal("preloader", Application.loadedLevelName);
		WaitForMenus();
		Assert.False(Shown("Preloader"));
		Assert.Equal("Menu - MainMenu", ZenraRaManager.Instance.CurrentMenu.name);
		// Only the main menu is active among the objects tagged as menus.
		Assert.Equal(new[] { "Menu - MainMenu" }, GameObject.FindGameObjectsWithTag("ZenraRaMenu").Select(m => m.name));
		Assert.Equal(1f, ZenraRaManager.Instance.CurrentMenu.GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void StoryIsOnWolfoutOpensAtThreeStoryLevelsTheWebShowsTheSignedInNameAndMobileItsLinks () {
		StartServer(ServerFiles);
		StartGame();

		Assert.True(GameObject.Find("Story").GetComponent<UIButton>().isEnabled);
		// The label shows the server's display name in upper case, after a line break.
		Assert.Equal("SIGNED IN AS\n" + Server.Settings.DisplayName.ToUpper(), Text("SignedInLabel"));
		Assert.False(Shown("ComingSoon") || Shown("Privacy") || Shown("MoreGames") || Shown("Visit"));
		// For each progress value, Stats and Back show the main menu again. Wolfout then takes a
		// click only at three completed story levels (2 fails, 3 succeeds).
		foreach (int levels in new[] { 2, 3 }) {
			PlayerPrefs.SetInt("Story_Levels_Complete", levels);
			Click("Stats");
			Click("Back");
			Assert.Equal(levels >= 3, UIClick.Send(GameObject.Find("Wolfout")));
		}
		Engine.Run(1f);
		Assert.Equal("Menu - Wolf Select", ZenraRaManager.Instance.CurrentMenu.name);

		// The same server keeps running; on Android the web-only sign-in buttons are gone and the
		// mobile links show.
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		StartGame();
		Assert.True(Shown("Privacy") && Shown("MoreGames") && Shown("Visit"));
		Assert.False(Shown("SignIn") || Shown("SignedIn"));
	}

	[Fact]
	public void TheConfigComesFromTheServerThenFromItsCacheThenFromTheLocalCopy () {
		StartServer(ServerFiles);
		StartGame();
		// First run: the config comes from the server, is cached under EVLEDEXConfig in
		// PlayerPrefs, and it has no kill switch.
		Assert.Equal(7, ConfigModule());
		Assert.Contains("\"module\": 7", PlayerPrefs.GetString("EVLEDEXConfig"));
		Assert.False(Shown("KillSwitch"));

		// With the server stopped, the cached copy still gives module 7.
		Server.Stop();
		Engine.Reset();
		StartGame();
		Assert.Equal(7, ConfigModule());

		// With neither the server nor the cache available, the local copy gives module 0 and the
		// menus still reach home.
		PlayerPrefs.DeleteKey("EVLEDEXConfig");
		Engine.Reset();
		StartGame();
		Assert.Equal(0, ConfigModule());
		Assert.Equal(ZenraRaManager.Instance.CurrentMenu, ZenraRaManager.Instance.GelManager.Menus.home);
	}

	[Fact]
	public void TheMainMenuReloadsTheConfigOnlyOnceItsCacheTimeHasPassed () {
		// Replacing a text with itself copies the stock config into a folder that the test can
		// change later.
		StartServer(ConfigWith("\"module\": 7", "\"module\": 7"));
		StartGame();
		// The refresh time is stored as DateTime ticks about an hour ahead, so it lies 59 to 60
		// minutes from now.
		Assert.InRange(new TimeSpan(long.Parse(PlayerPrefs.GetString("Config_Refresh_Time")) - DateTime.Now.Ticks).TotalMinutes, 59, 60);
		// The served config changes while the game runs; the reloads below show when it is fetched
		// again.
		ChangeConfig("\"module\": 7", "\"module\": 3");

		Click("Stats");
		Click("Back");
		// Still inside the hour, returning to the main menu keeps module 7.
		Assert.Equal(7, ConfigModule());

		// Moving the refresh time one minute into the past makes the next return reload the config
		// (module 3) and set a new time an hour ahead.
		PlayerPrefs.SetString("Config_Refresh_Time", DateTime.Now.AddMinutes(-1).Ticks.ToString());
		Click("Stats");
		Click("Back");
		Assert.Equal(3, ConfigModule());
		Assert.True(long.Parse(PlayerPrefs.GetString("Config_Refresh_Time")) > DateTime.Now.AddMinutes(59).Ticks);
	}

	[Fact]
	public void AConfigWithTheKillSwitchOnShowsItsMessageAndCompletesNoLoad () {
		StartServer(ConfigWith("\"shouldKillApp\": false", "\"shouldKillApp\": true"));
		StartGame();

		Assert.Equal("This version of the game is no longer available. Please update it.", Text("KillSwitch/Label"));
		// With the kill switch on, the load never completes: no cache timeout is set and no
		// refresh time is saved.
		Assert.Equal(0, EVLEDEXConfigManager.Instance.ConfigTimeout);
		Assert.False(PlayerPrefs.HasKey("Config_Refresh_Time"));
	}

	[Fact]
	public void TheOverlayButtonsGoBackHomeToSettingsInstructionsAndPause () {
		StartServer(ServerFiles);
		ZenraRaManager manager = StartGame();
		Assert.True(Shown("Settings") && Shown("Mute"));
		Assert.False(Shown("Back") || Shown("Pause") || Shown("Instructions"));

		Click("Settings");
		Assert.True(Shown("Menu - Settings"));
		Click("Close");
		Assert.False(Shown("Menu - Settings"));
		PlayerPrefs.SetInt("Story_Levels_Complete", 3);
		Click("Stats");
		Click("Back");
		Assert.False(Shown("Menu - Stats"));
		Assert.Equal("Menu - MainMenu", manager.CurrentMenu.name);
		Click("Wolfout");
		Click("Instructions");
		Assert.True(Shown("Menu - Instructions"));
		Click("Close");
		Assert.False(Shown("Menu - Instructions"));

		// Starts a Wolfout run directly, without going through the menus; Pause appears once the
		// run is under way.
		manager.LevelSelected(Globals.GameMode.wolfout, -1, 0);
		manager.CutSceneComplete();
		Assert.True(RunUntil(() => Shown("Pause")));
		Engine.Run(1f);
		Click("Pause");
		Click("Home");
		WaitForMenus();
		Assert.True(Shown("Menu - MainMenu"));
		// Leaving through Pause and then Home puts time back to normal speed.
		Assert.Equal(1f, Time.timeScale);
	}

	// A power-up cancelled, then another collected: the HUD's timer shows the new one for its
	// whole time.
	[Fact]
	public void APickupCollectedAfterACancelledOneShowsForItsOwnTime () {
		StartServer(ServerFiles);
		ZenraRaManager manager = StartGame();
		// A fixed seed makes the run's random events repeatable.
		UnityEngine.Random.seed = 1;
		manager.LevelSelected(Globals.GameMode.wolfout, -1, 0);
		manager.CutSceneComplete();
		Assert.True(RunUntil(() => Shown("Pause")));
		manager.PickupCollected(WolfPackManager.SkillType.Shadow_Shield, 3f);
		Engine.Run(1f);
		manager.PickupCancelled(WolfPackManager.SkillType.Shadow_Shield);
		Engine.Run(0.5f);
		Assert.False(Shown("Menu - Game/Pickup"));
		// By the check, 1 + 0.5 + 2.5 = 4 s have passed since the 3 s shield was collected. The
		// timer still shows, so it follows the 5 s multiplier and not the cancelled shield.
		manager.PickupCollected(WolfPackManager.SkillType.Multiplier, 5f);
		Engine.Run(2.5f);
		Assert.True(Shown("Menu - Game/Pickup/Multiplier"));
	}

	[Fact]
	public void TheParentGateOpensItsMenuOnASwipeAndCloseLeavesItShut () {
		// The platform is set before the game starts, so the mobile buttons are built.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		StartServer(ServerFiles);
		ZenraRaManager manager = StartGame();

		Click("MoreGames");
		Assert.True(Shown("Menu - ParentGate"));
		Click("Close");
		Assert.False(Shown("Menu - ParentGate") || Shown("Menu - MoreGames"));
		Assert.Equal("Menu - MainMenu", manager.CurrentMenu.name);
		Assert.True(Shown("InstructionsMobile"));

		Click("MoreGames");
		// A short 50 px swipe to the right leaves the gate shut; the 200 px swipe to the left
		// below opens the menu behind it.
		Input.QueueSwipe(new Vector2(500, 300), new Vector2(550, 300), 5);
		Engine.Run(1f);
		Assert.True(Shown("Menu - ParentGate"));
		Input.QueueSwipe(new Vector2(500, 300), new Vector2(300, 300), 5);
		Engine.Run(1f);
		Assert.False(Shown("Menu - ParentGate"));
		Assert.True(Shown("Menu - MoreGames"));
		Assert.Equal("Menu - MoreGames", manager.CurrentMenu.name);
	}

	[Fact]
	public void PrivacyMoreGamesVisitAndContactOpenTheirLinksThroughTheGate () {
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		StartServer(ServerFiles);
		StartGame();
		System.Collections.Generic.List<string> pages = new System.Collections.Generic.List<string>();
		// Each click records the fourth dot-separated part of the tracked page name; whenever the
		// parent gate appears, it is clicked through.
		foreach (string button in new[] { "Visit", "Privacy", "FullPolicy", "Contact", "Back", "MoreGames", "AppStore" }) {
			Assert.True(UIClick.Send(GameObject.Find(button)));
			pages.Add(Tracking.CurrentPage.Split('.')[3]);
			Engine.Run(1f);
			if (Shown("Menu - ParentGate")) {
				Click("Menu - ParentGate");
			}
		}
		// The page each click tracks; back on the main menu, and past the gate, the game page.
		Assert.Equal(new[] { "other_cbbc_apps", "privacy", "privacy", "contactus", "game", "other_cbbc_apps", "game" }, pages);

		// Only four of the seven clicks open a URL. Substring(9) removes the "OpenURL: " prefix
		// that the engine logs.
		Assert.Equal(new[] { "http://www.kidschannel.example/kids", "http://www.kidschannel.example/kids/privacy",
			"http://www.kidschannel.example/kids/articles/contact-us", "http://play.store.example/apps/kidschannel" },
			Log.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9).Trim()));
	}

	[Fact]
	public void MuteAllMusicAndEffectsAndTheMuteIsKeptForTheNextStart () {
		StartServer(ServerFiles);
		// Mute and unmute while loading, before any sound played.
		Load("preloader");
		// Muting and unmuting before any sound has played must not throw.
		Click("Mute");
		Click("Mute");
		Assert.DoesNotContain("Exception", Log.ToString());
		WaitForMenus();
		SoundManager sound = SoundManager.Instance;
		AudioSource music = GameObject.Find("Music Channel 1").GetComponent<AudioSource>();
		Assert.Equal("menu_music", music.clip.name);
		Assert.True(music.isPlaying);

		Click("Settings");
		Click("MuteMusic");
		Assert.True(sound.IsMuteMusic && Shown("MuteMusic/Off"));
		Assert.Equal(0f, music.volume);
		Click("MuteMusic");
		Assert.Equal(1f, music.volume);
		Click("MuteSFX");
		Assert.True(sound.IsMuteSFX && !sound.IsMute);
		Click("MuteAll");
		Assert.True(sound.IsMute && sound.IsMuteMusic);
		// Unmuting the music alone lifts the mute-all and the effects stay muted; muting it again
		// mutes all.
		Click("MuteMusic");
		Assert.True(!sound.IsMute && sound.IsMuteSFX && Shown("MuteAll/On") && Shown("MuteMusic/On") && Shown("MuteSFX/Off"));
		// After this unmute the listener and the music are at full volume, and IsMute is saved as
		// 0.
		Assert.Equal((1f, 1f, 0), (AudioListener.volume, music.volume, PlayerPrefs.GetInt("IsMute")));
		Click("MuteMusic");
		Assert.True(sound.IsMute && Shown("MuteAll/Off"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("IsMute"));

		// The prefs file survives Engine.Reset, so the saved mute is restored on the next start.
		Engine.Reset();
		StartGame();
		Assert.True(SoundManager.Instance.IsMute);
		Assert.Equal(0f, GameObject.Find("Music Channel 1").GetComponent<AudioSource>().volume);
		Click("Settings");
		Assert.True(Shown("MuteAll/Off"));
		// Unmuting all saves IsMute as 0 and brings the listener back to full volume.
		Click("MuteAll");
		Assert.Equal(0, PlayerPrefs.GetInt("IsMute"));
		Assert.Equal(1f, AudioListener.volume);

		// A level button fades the menu track out.
		Click("Close");
		Click("Story");
		Click("Level 1");
		// Clicking a level button stops the menu music.
		Assert.False(GameObject.Find("Music Channel 1").audio.isPlaying);
	}

	[Fact]
	public void EachLanguageScriptSwitchesTheLabelsAndAnUnknownLanguageIsIgnored () {
		StartServer(ServerFiles);
		StartGame();
		UILabel story = GameObject.Find("Story/Label").GetComponent<UILabel>();
		Click("Settings");

		Click("French");
		Assert.Equal(("Histoire", "Réglages"), (story.text, Text("Title")));
		Click("Spanish");
		Assert.Equal("Historia", story.text);
		Click("English");
		Assert.Equal("Story", story.text);
		// An unknown language name leaves the labels unchanged.
		GameObject.Find("English").GetComponent<SetLanguage>().Language = "Klingon";
		Click("English");
		Assert.Equal("Story", story.text);
		// From English, the Language button switches the labels to Spanish.
		Click("Language");
		Assert.Equal("Historia", story.text);

		// The tools scene's label, its language cycled every 3 s.
		Load("tools");
		// The tools scene opens in Spanish and then cycles to English and French, one language
		// every 3 s.
		UILabel title = GameObject.Find("SettingsTitle").GetComponent<UILabel>();
		Assert.Equal("Ajustes", title.text);
		Engine.Run(3f);
		Assert.Equal("Settings", title.text);
		Engine.Run(3f);
		Assert.Equal("Réglages", title.text);
	}

	[Fact]
	public void WhileStatsAreOffNoEventReachesThePageAndTheChoiceIsSaved () {
		StartServer(ServerFiles);
		StartGame();
		Click("Stats");
		Assert.True(Shown("On"));

		// Clicking On turns tracking off. The off event is the last one sent, and the count stays
		// fixed while tracking is off.
		Click("On");
		Assert.Equal((false, 0), (Tracking.IsEnabled, PlayerPrefs.GetInt("Tracking_Enabled")));
		Assert.True(Shown("Off"));
		Assert.Contains("\"actionType\":\"app_share_stats\",\"actionName\":\"off\"", Events().Last());
		int sent = Events().Length;
		Click("Back");
		Click("Settings");
		Assert.Equal(sent, Events().Length);

		Click("Close");
		Click("Stats");
		// Turning tracking back on saves 1, and the next click reaches the page again.
		Click("Off");
		Assert.Equal((true, 1), (Tracking.IsEnabled, PlayerPrefs.GetInt("Tracking_Enabled")));
		Click("Back");
		Click("Settings");
		Assert.Contains("\"actionType\":\"game_click\",\"actionName\":\"settings\",\"additionalParams\":{\"game_referring_page\":\"main\"", Events().Last());
	}

	[Fact]
	public void TheMenusPagesAndActionsReachThePage () {
		StartServer(ServerFiles);
		StartGame();
		Assert.Contains(Events(), e => e.Contains("{\"actionType\":\"game_loaded\",\"actionName\":\"true\",\"additionalParams\":{\"game_entry_point\":\"main\""));
		// The counter name follows the menu shown: game on the main menu, statistics on Stats.
		Assert.EndsWith(".game.page", WebPage.Countername);

		Click("Stats");
		Assert.EndsWith(".statistics.page", WebPage.Countername);

		// Each main menu button and Mute sends its event.
		PlayerPrefs.SetInt("Story_Levels_Complete", 3);
		Click("Back");
		foreach (string button in new[] { "Story", "Wolfout", "Leaderboard", "Achievements" }) {
			Click(button);
			// The Story button reports its event as storymode; the others report their own names
			// in lower case.
			Assert.Contains("\"actionType\":\"game_click\",\"actionName\":\"" + button.ToLower().Replace("story", "storymode") + "\"", Events().Last());
			Click("Back");
		}
		Click("Mute");
		Assert.Contains("\"actionType\":\"app_sound\",\"actionName\":\"click\"", Events().Last());
	}

	[Fact]
	public void TheAchievementsScreenListsTheLocalAchievementsWithTheAwardedOnesOn () {
		StartServer(ServerFiles);
		StartGame();
		// Adding 10 to smash10 awards it before the screen is built, so entry 18 shows as on and
		// entry 19 as off.
		AchievementManager.Instance.AddValue("smash10", 10);

		Click("Achievements");
		Assert.Equal(30, GameObject.Find("Menu - Achievements/ScrollView/Grid").GetComponent<UIGrid>().GetChildList().size);
		Assert.Equal("SMASH 10 OBSTACLES", Text("Achievement 18/Label"));
		Assert.True(Shown("Achievement 18/smash_on") && Shown("Achievement 19/smash_off"));
		Assert.False(Shown("Achievement 18/smash_off") || Shown("Achievement 19/smash_on") || Shown("Achievement 18/run_off"));
	}

	[Fact]
	public void TheLeaderboardFillsItsRowsFromTheServerAndHidesTheSpareOnes () {
		StartServer(ServerFiles);
		StartGame();
		// The score is sent first, with a second allowed for the request, so the leaderboard has
		// one row to fill; rows 1 to 4 stay hidden.
		P3EVLEDEXEvreNexManager.Instance.SendScore(1234);
		Engine.Run(1f);

		Click("Leaderboard");
		Assert.True(RunUntil(() => Shown("Row 0")));
		Assert.Equal((Server.Settings.DisplayName, "1234"), (Text("Row 0/Label - name"), Text("Row 0/Label - score")));
		Assert.False(Shown("Row 1") || Shown("Row 4"));
	}
}
