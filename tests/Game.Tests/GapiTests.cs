// The GAPI client's jobs, through the GAPI object as the host builds it, against the
// stand-in GAPI server; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using GAPI;
using MiniJSON;
using UnityEngine;
using Xunit;

public class GapiTests : Harness {

	const string Secret = "YOUR_SERVICE_KEY";
	/// <summary>
	/// Name of the first request that failed; null while none has.
	/// </summary>
	string failure;

	public GapiTests () {
		// Registered so that Load("gapi") can build the GAPI scene; xUnit runs this for every
		// test, each on a new instance.
		Engine.RegisterScene("gapi", () => Scenes.Gapi());
	}

	// An error handler that records which request failed.
	GAPICompleteHandler Fails (string request) {
		// ?? keeps the first failure, so a later one doesn't hide which request failed first.
		return () => failure = failure ?? request + " failed";
	}

	void RunUntilReplied (Func<bool> replied) {
		// The wait ends on a reply or on any failure; the second assert then names the failed
		// request rather than leaving a timeout.
		Assert.True(RunUntil(() => replied() || failure != null), "no reply");
		Assert.Null(failure);
	}

	[Fact]
	public void StartUpGathersTheModulesInjectsThePageScriptsAndSetsTheEnvironment () {
		Load("gapi");

		Assert.Equal("http://www.test.gamesportal.example/gapi/", EvreNex.environment.GetBaseUrl());
		// Every public static field of EvreNex must hold a value after the load, so each module
		// was created.
		Assert.All(typeof(EvreNex).GetFields(BindingFlags.Public | BindingFlags.Static), f => Assert.NotNull(f.GetValue(null)));
		// WebPage answers a gapiUnityCall only when both gapiUnityCall and the called function
		// appear as "function name(" in an injected script, so these four must be injected.
		foreach (string function in new[] { "gapiUnityCall", "gapiIsUserSignedIn", "gapiGetIdFromIDCTA", "gapiGetCountername" }) {
			Assert.Contains(WebPage.InjectedScripts, s => s.Contains("function " + function + "("));
		}
		// A script with backslashes and Windows line ends reaches the page as the same text.
		string script = "var digits = /\\d+/;\r\nvar path = \"a\\\\b\";\r\n", file = Path.Combine(AppContext.BaseDirectory, "Resources", "Escapes.txt");
		File.WriteAllText(file, script);
		try {
			EvreNex.jsInterface.InjectJS("Escapes");
		} finally {
			File.Delete(file);
		}
		// The script reaches the page inside a JS string literal between js.text = " and
		// ";document.; parsing that literal as a JSON string undoes escapes that read the same in
		// both, such as those for backslashes and \r\n, and must give back the file's text.
		string literal = WebPage.InjectedScripts.Last().Split("js.text = \"")[1].Split("\";document.")[0];
		Assert.Equal(script, JsonSerializer.Deserialize<string>("\"" + literal + "\""));
	}

	[Fact]
	public void SignInIsNoticedAndTheUserIsAuthenticated () {
		StartServer();
		Load("gapi");
		bool signedIn = false;

		// The callback is set before any frames run and fires once the page reports the user as
		// signed in.
		EvreNex.userDetails.InitSignInListener(() => signedIn = true);

		Assert.True(RunUntil(() => signedIn));
		Assert.True(EvreNex.userDetails.IsUserAuth());
		// The user id and the display name come from the server's settings.
		Assert.Equal(Server.Settings.UserId, EvreNex.userDetails.GetUserId());
		Assert.Equal(Server.Settings.DisplayName, EvreNex.userDetails.GetDisplayName());
		EvreNex.userDetails.RedirectToIdentitySignin();
		// WebPage records each call as its name followed by its arguments joined with ", ", so the
		// JSON parameters start right after the function name.
		Assert.Contains(WebPage.Calls, c => c.StartsWith("gapiUnityCall(gapiRedirectToIdentitySignin, {\"signinUrl\":\"" + EvreNex.environment.GetSigninUrl()));
	}

	[Fact]
	public void HighscoresAreSetAndReadBackOnTheLeaderboardAndForTeams () {
		StartServer();
		Load("gapi");
		int done = 0;
		Dictionary<string, object> own = null, board = null, team = null, parent = null;

		// Six requests go out before any reply; the reads see the score set just before them
		// because the queue sends the requests one after another.
		EvreNex.highscores.SetUserScore(() => done++, Fails("SetUserScore"), new[] { "level1" }, new[] { 300f }, new Dictionary<string, object> { { "wolf", "grey" } });
		EvreNex.highscores.GetUserScore(d => { own = d; done++; }, Fails("GetUserScore"), new[] { "level1" }, null);
		EvreNex.highscores.GetLeaderboard(d => { board = d; done++; }, Fails("GetLeaderboard"), new[] { "level1" }, 1, "rank", null);
		EvreNex.highscores.GetLeaderboard(d => { parent = d; done++; }, Fails("GetLeaderboard"), new[] { "level1" }, 1, "rank", "parent");
		EvreNex.highscores.SetTeamScore(() => done++, Fails("SetTeamScore"), new[] { "level1" }, new[] { 50f }, new Dictionary<string, object>(), "wolves");
		EvreNex.highscores.GetTeamScore(d => { team = d; done++; }, Fails("GetTeamScore"), new[] { "wolves" }, new[] { "level1" });

		// Every callback raises done, so the wait ends when all six have answered.
		RunUntilReplied(() => done == 6);
		HighscoresEntry mine = Assert.Single((List<HighscoresEntry>)own["level1"]);
		Assert.Equal(300f, mine.highscore);
		Assert.Equal(Server.Settings.UserId, mine.user);
		Assert.Equal("grey", mine.metadata["wolf"]);
		HighscoresEntry top = ((List<HighscoresEntry>)board["level1"])[0];
		Assert.Equal((300f, 1), (top.highscore, top.rank));
		// The parent form: by child service, then by grouping.
		Assert.Equal(300f, ((List<HighscoresEntry>)((Dictionary<string, object>)parent["gapi_dev"])["level1"])[0].highscore);
		HighscoresEntry wolves = Assert.Single((List<HighscoresEntry>)team["level1"]);
		Assert.Equal(("wolves", 50f), (wolves.user, wolves.highscore));
	}

	[Fact]
	public void AFailedRequestReachesItsErrorHandlerAndTheQueueGoesOn () {
		StartServer();
		Load("gapi");
		// Stopped after the load, so every request from here on fails.
		Server.Stop();
		List<string> results = new List<string>();

		// The sign-in check's callback throws on a failure, as it is written to; the queue goes on.
		EvreNex.userDetails.OnUserSignedIn();
		EvreNex.highscores.SetUserScore(() => results.Add("sent"), () => results.Add("SetUserScore failed"), new[] { "level1" }, new[] { 300f }, new Dictionary<string, object>());
		EvreNex.highscores.GetLeaderboard(d => results.Add("read"), () => results.Add("GetLeaderboard failed"), new[] { "level1" }, 1, "rank", null);
		// The queue is busy as soon as requests are queued; both error handlers run in the order
		// the requests were made, and the queue is idle afterwards.
		Assert.True(EvreNex.requestQueue.IsHandlingRequest());

		Assert.True(RunUntil(() => results.Count == 2));
		Assert.Equal(new[] { "SetUserScore failed", "GetLeaderboard failed" }, results);
		Assert.False(EvreNex.requestQueue.IsHandlingRequest());
	}

	[Fact]
	public void AchievementsAreListedSetAndReadBackOwnAndParent () {
		StartServer();
		Load("gapi");
		int done = 0;
		List<Unlockable> unlockables = null;
		List<Achievement> own = null;
		Dictionary<string, List<Achievement>> parent = null, again = null;

		// Eight requests, each counting done; the parent requests are signed with the evrenex
		// service and Secret.
		EvreNex.achievements.GetUnlockables(l => { unlockables = (List<Unlockable>)l; done++; }, Fails("GetUnlockables"));
		EvreNex.achievements.SetAchievement(() => done++, Fails("SetAchievement"), "27560", 10f, false);
		EvreNex.achievements.SetAchievements(() => done++, Fails("SetAchievements"), new[] { "27561", "27562" }, new[] { 20f, 30f }, new[] { false, false });
		EvreNex.achievements.GetAchievements(l => { own = (List<Achievement>)l; done++; }, Fails("GetAchievements"), string.Empty);
		EvreNex.achievements.SetParentAchievement(() => done++, Fails("SetParentAchievement"), "43390", 40f, false, new EvreNexService("evrenex", Secret));
		EvreNex.achievements.GetAchievements(l => { parent = (Dictionary<string, List<Achievement>>)l; done++; }, Fails("GetAchievements"), "parent");
		// Sent with unlock set, so the second read of the parent list shows 43391 as unlocked.
		EvreNex.achievements.SetParentAchievement(() => done++, Fails("SetParentAchievement"), "43391", 50f, true, new EvreNexService("evrenex", Secret));
		EvreNex.achievements.GetAchievements(l => { again = (Dictionary<string, List<Achievement>>)l; done++; }, Fails("GetAchievements"), "parent");

		RunUntilReplied(() => done == 8);
		// GetAchievements with an empty string gives the own list, and with "parent" a list for
		// each service.
		Assert.Contains(unlockables, u => u.id == "27562" && u.title == "Secret Unlockable Test 1");
		Assert.Equal(10f, own.Single(a => a.unlockableId == "27560").progress);
		Assert.Equal(20f, own.Single(a => a.unlockableId == "27561").progress);
		Achievement secret = own.Single(a => a.unlockableId == "27562");
		Assert.Equal((30f, "Secret Unlockable Test 1", "A test for a secret unlockable - The first"), (secret.progress, secret.title, secret.description));
		Assert.Equal(40f, parent["evrenex"].Single(a => a.unlockableId == "43390").progress);
		Assert.True(again["evrenex"].Single(a => a.unlockableId == "43391").unlocked);
	}

	[Fact]
	public void DataIsStoredAndFetchedPrivateAndPublic () {
		StartServer();
		Load("gapi");
		int done = 0;
		Dictionary<string, object> mine = null, shared = null;

		EvreNex.dataModule.SetData(() => done++, Fails("SetData"), "private", "config", new Dictionary<string, object> { { "volume", "low" } });
		EvreNex.dataModule.SetData(() => done++, Fails("SetData"), "public", "settings", new Dictionary<string, object> { { "mode", "endless" } });
		EvreNex.dataModule.GetData(d => { mine = d; done++; }, Fails("GetData"), "private", "config");
		EvreNex.dataModule.GetData(d => { shared = d; done++; }, Fails("GetData"), "public", "settings");

		// The private and the public slot each keep their own data.
		RunUntilReplied(() => done == 4);
		Assert.Equal("low", mine["volume"]);
		Assert.Equal("endless", shared["mode"]);
	}

	[Fact]
	public void UserStorageKeepsTheOwnSlotAndTheParentSlot () {
		StartServer();
		Load("gapi");
		ICreateOrUpdate own = null, parent = null;
		bool done = false;

		// 12L, a long, the type an integer is read back as.
		EvreNex.userStorage.SetUserStorage(() => done = true, Fails("SetUserStorage"), new Dictionary<string, object> { { "coins", 12L } });
		EvreNex.userStorage.GetUserStorage((e, from) => parent = e, Fails("GetUserStorage"), "parent");
		RunUntilReplied(() => done && parent != null);
		// The success callback sets parent back to null, so waiting for null shows the set is done
		// before the slot is read again.
		EvreNex.userStorage.SetUserStorage(() => parent = null, Fails("SetUserStorage"), new Dictionary<string, object> { { "pack", "grey" } }, "parent");
		RunUntilReplied(() => parent == null);
		EvreNex.userStorage.GetUserStorage((e, from) => parent = e, Fails("GetUserStorage"), "parent");
		RunUntilReplied(() => parent != null);
		// A new GAPI object has no cache: the own slot comes from the server.
		Load("gapi");
		EvreNex.userStorage.GetUserStorage((e, from) => own = e, Fails("GetUserStorage"));
		RunUntilReplied(() => own != null);

		Assert.Equal("grey", parent.GetData()["pack"]);
		// The coins set through the first GAPI object are read back by the new one, so they came
		// from the server.
		Assert.Equal(12L, own.GetData()["coins"]);
	}

	[Fact]
	public void SendToAFriendSendsAndReportsABadRecipientThroughTheErrorHandler () {
		StartServer();
		Load("gapi");
		List<string> results = new List<string>();

		// An address the server refuses goes to the error handler; the valid one is sent, and the
		// results keep the order of the requests.
		EvreNex.sendToAFriend.Send(() => results.Add("sent"), () => results.Add("error"), "mi_high_default", "sender@mail.example", "not an address", "Ben", "Bill", new string[0]);
		EvreNex.sendToAFriend.Send(() => results.Add("sent"), () => results.Add("error"), "mi_high_default", "sender@mail.example", "recipient@mail.example", "Ben", "Bill", new[] { "var1" });

		Assert.True(RunUntil(() => results.Count == 2));
		Assert.Equal(new[] { "error", "sent" }, results);
		// The server keeps one mail, with the recipient's address and name and the extra value as
		// field1.
		Dictionary<string, string> mail = Assert.Single(Server.SentMails);
		Assert.Equal(("recipient@mail.example", "Bill", "var1"), (mail["recipient_email"], mail["recipient_name"], mail["field1"]));
	}

	[Fact]
	public void StatsSendActionEventsAndTheCounterNameThroughThePage () {
		// Set on the page before the load; iStats reads it through the page, whose reply comes a
		// frame later, so it is awaited with a limit of 10.
		WebPage.Countername = "wolves.home";
		Load("gapi");
		Assert.True(RunUntil(() => EvreNex.iStats.Countername == "wolves.home", 10));

		EvreNex.iStats.Countername = "wolves.level1";
		// There is no StartServer here: the counter name and the action event go to the page, not
		// the server.
		EvreNex.iStats.ActionEvent("game", "start", new Dictionary<string, object>());

		// Setting the name sends gapiSetCountername, which WebPage stores.
		Assert.Equal("wolves.level1", WebPage.Countername);
		string call = Assert.Single(WebPage.Calls, c => c.StartsWith("gapiUnityCall(gapiActionEvent, "));
		// The empty parameter dictionary arrives with the app name, the game name and the version
		// added.
		Assert.Contains("\"actionType\":\"game\",\"actionName\":\"start\",\"additionalParams\":{\"app_name\":\"gapi_dev\",\"game_name\":\"GAPI Dev\",\"game_version\":\"1.0\"}", call);
	}

	[Fact]
	public void TemporaryStorageKeepsScoresAchievementsResourcesAndTheUserUntilItsTimeout () {
		Load("gapi");
		TemporaryStorage store = EvreNex.temporaryStorage;
		// Stored without a server; the last two calls store data under a name and under null.
		store.StoreTempUserScore("level1", 400f);
		store.StoreTempAchievement("27560", 10f);
		store.StoreTempData(new Dictionary<string, object> { { "skin", "grey" } }, "wardrobe");
		store.StoreTempData(new Dictionary<string, object> { { "coins", 5L } }, null);

		// From the PlayerPrefs file, in a new run.
		Engine.Reset();
		Load("gapi");
		store = EvreNex.temporaryStorage;
		Assert.Equal(400f, store.FetchTempUserScore("level1"));
		Assert.Equal(10f, store.FetchTempAchievement("27560"));
		Assert.Equal("grey", store.FetchTempData("wardrobe")["skin"]);
		Assert.Equal(5L, store.FetchTempData(null)["coins"]);

		// At 31 minutes old every value is gone: scores and achievements give 0, data gives null.
		AgePrefs(31);
		Assert.Equal(0f, store.FetchTempUserScore("level1"));
		Assert.Equal(0f, store.FetchTempAchievement("27560"));
		Assert.Null(store.FetchTempData("wardrobe"));
		Assert.Null(store.FetchTempData(null));
	}

	[Fact]
	public void TheSelfTestSuiteRunsEverySpecAndAllPass () {
		StartServer();
		Load("gapi_tests");
		GAPITestRunner runner = UnityEngine.Object.FindObjectOfType<GAPITestRunner>();

		// Waits in real time until all 41 specs have reported; the assert then wants 41 passed and
		// none failed.
		RunUntilRealTime(() => runner.passed + runner.failed == 41);

		Assert.Equal((41, 0), (runner.passed, runner.failed));
	}

	// --- the rules the jobs rest on

	[Fact]
	public void ScoreAndAchievementPayloadsAreSignedOverTheirFieldsInOrder () {
		EvreNex.service = new EvreNexService("wolf_run", "0123456789abcdefSECRET");
		// Each checksum's text starts with the service name and secret joined: "wolf_run" +
		// "0123456789abcdefSECRET".
		string own = "wolf_run0123456789abcdefSECRET";

		HighscoresEntryList scores = new HighscoresEntryList();
		scores.AddEntry(new HighscoresEntry(1.5f, "level1"));
		scores.AddEntry(new HighscoresEntry(300f, "endless"));
		Dictionary<string, object> p = scores.GetPayload();
		// Values and groupings are joined with | in the order added: 1.5 and 300 give "1.5|300".
		Assert.Equal(("1.5|300", "level1|endless"), (p["values"], p["groupings"]));
		// The checksum is the lowercase hex SHA-1 of the name and secret, the values, the
		// timestamp and the groupings, in that order.
		Assert.Equal(Sha1(own + "1.5|300" + p["timestamp"] + "level1|endless"), p["checksum"]);

		p = new HighscoresTeamEntry(new[] { 50f }, "wolves", new[] { "level1" }).GetPayload();
		// For a team score the team name comes between the timestamp and the groupings.
		Assert.Equal(Sha1(own + "50" + p["timestamp"] + "wolves" + "level1"), p["checksum"]);

		p = new AchievementProgress("27560", 100f, true).GetPayload();
		// An unlocked achievement is signed with "unlock" in place of its progress.
		Assert.Equal(Sha1(own + "unlock" + p["timestamp"] + "27560"), p["checksum"]);

		AchievementProgressList list = new AchievementProgressList();
		list.AddEntry(new AchievementProgress("27561", 20f));
		list.AddEntry(new AchievementProgress("27562", 30f));
		p = list.GetPayload();
		Assert.Equal(Sha1(own + "20|30" + p["timestamp"] + "27561|27562"), p["checksum"]);

		// A parent achievement is signed with the parent's name and secret, not the game's.
		p = new AchievementParentProgress("43390", 10f, "evrenex", "parentsecret").GetPayload();
		// The payload names the parent service and sends progress as text: 10f gives "10".
		Assert.Equal(("evrenex", "10"), (p["serviceName"], p["progress"]));
		Assert.Equal(Sha1("evrenexparentsecret" + "10" + p["timestamp"] + "43390"), p["checksum"]);
		// The timestamp is UTC to the second, in the form year-month-dayThour:minute:secondZ.
		Assert.Matches("^\\d{4}-\\d\\d-\\d\\dT\\d\\d:\\d\\d:\\d\\dZ$", (string)p["timestamp"]);
	}

	[Fact]
	public void RepliesParseWholeAndFractionalNumbersAndMetadataAsTextOrObject () {
		HighscoresEntry entry = new HighscoresEntry();
		entry.InitParams((Dictionary<string, object>)Json.Deserialize("{\"user\":\"u1\",\"displayName\":\"Ann\",\"grouping\":\"level1\",\"highscore\":1.5,\"rank\":2,\"page\":1,\"createdAt\":1700000000,\"rankOutOfDate\":false,\"metadata\":{\"wolf\":\"grey\"}}"));
		// highscore 1.5 is read as 1.5f, and rank and page as ints from whole numbers.
		Assert.Equal((1.5f, 2, 1, "Ann", "grey"), (entry.highscore, entry.rank, entry.page, entry.displayName, entry.metadata["wolf"]));
		entry.InitParams((Dictionary<string, object>)Json.Deserialize("{\"highscore\":300,\"metadata\":\"{\\\"wolf\\\":\\\"white\\\"}\"}"));
		// The same entry reads 300 as 300f and reads metadata given as JSON text rather than as an
		// object.
		Assert.Equal((300f, "white"), (entry.highscore, entry.metadata["wolf"]));

		Achievement achievement = new Achievement((Dictionary<string, object>)Json.Deserialize("{\"unlockableId\":\"27560\",\"title\":\"T\",\"pointsValue\":10,\"progress\":12.5,\"unlocked\":true}"));
		// pointsValue 10 is kept as the text "10", and progress 12.5 as 12.5f.
		Assert.Equal(("27560", "10", 12.5f, true), (achievement.unlockableId, achievement.pointsValue, achievement.progress, achievement.unlocked));
	}

	[Fact]
	public void TemporaryStorageExpiresAfterItsTimeoutInMinutesAndNeverWithZero () {
		Load("gapi");
		TemporaryStorage store = EvreNex.temporaryStorage;
		store.StoreTempUserScore("level1", 400f);

		// The default timeout keeps a value 29 minutes old; EvreNexLocalTimeout(0) keeps it even
		// ten days old (60 * 24 * 10 = 14400 minutes); with 5, a value 6 minutes old is gone.
		AgePrefs(29);
		Assert.Equal(400f, store.FetchTempUserScore("level1"));
		store.EvreNexLocalTimeout(0);
		AgePrefs(60 * 24 * 10);
		Assert.Equal(400f, store.FetchTempUserScore("level1"));
		store.EvreNexLocalTimeout(5);
		AgePrefs(6);
		Assert.Equal(0f, store.FetchTempUserScore("level1"));
	}

	// Makes the GAPI_PREFS blob as old as the given minutes.
	static void AgePrefs (double minutes) {
		Dictionary<string, object> blob = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("GAPI_PREFS"));
		// Sets the blob's time in seconds to now minus minutes * 60, plus 0.5: AgePrefs(6) puts it
		// 359.5 s back, past a 5-minute timeout of 300 s, and AgePrefs(29) 1739.5 s back.
		blob["time"] = TemporaryStorage.GAPIPrefsObject.DateTimeToTimestamp(DateTime.Now) - minutes * 60 + 0.5;
		PlayerPrefs.SetString("GAPI_PREFS", Json.Serialize(blob));
	}

	static string Sha1 (string text) {
		// Lowercase hex, the form in which the payload checksums are compared.
		return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}
}
