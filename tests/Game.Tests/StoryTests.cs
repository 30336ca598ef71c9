// Story mode from the host's preloader scene: the map, the cutscene, the story levels with
// their chasers and tutorial triggers, the tutorial level and the story results, played through
// clicks and gestures; then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using achievements;
using I2.Loc;
using UnityEngine;
using wellevio.evledex;
using Xunit;
using zenrara;

public class StoryTests : Harness {

	public StoryTests () {
		LocalizationManager.Reset();
	}

	public override void Dispose () {
		DebugBools.isMVP = false;
		base.Dispose();
	}

	// Story progress, kept past the first play's reset of the wolf pack values.
	static void Progress (int levels) {
		PlayerPrefs.SetString(WolfPackManager.WOLFPACK + WolfPackManager.FIRST_PLAY, "complete");
		PlayerPrefs.SetInt(Globals.STORY_LEVELS_COMPLETE, levels);
	}

	static GameObject Child (string parent, string child) {
		return GameObject.Find(parent).transform.Find(child).gameObject;
	}

	static string Text (string parent, string label) {
		return Child(parent, label).GetComponent<UILabel>().text;
	}

	static bool Enabled (int level) {
		return GameObject.Find("Level " + level).GetComponent<UIButton>().isEnabled;
	}

	static Player Wolf { get { return GameManager.Instance.player; } }
	static bool Paused { get { return Time.timeScale == 0f; } }
	static bool ResultsShown { get { return Shown("Menu - Results"); } }

	// Map → the level's button → its cutscene, skipped → the level, its wolf about to run.
	static void EnterLevel (int level) {
		StartGame();
		Click("Story");
		Click("Level " + level);
		Assert.True(RunUntil(() => Application.loadedLevelName.StartsWith("cutscene")));
		Click("SkipButton");
		Assert.True(RunUntil(() => GameManagerStory.Instance != null && Wolf.fsm != null));
	}

	// The tutorial course: each trigger pauses with its popup until its gesture; a wrong one
	// leaves it paused, any goes on from the scent tutorial. After the move the wolf goes back to
	// the middle lane, where the bones lie.
	static void PassTutorials () {
		Assert.True(RunUntil(() => Paused));
		Assert.Equal("MOVE", Text("TutorialPopup/Panel", "Title"));
		Commands.Run("swipe up");
		Engine.Run(0.5f);
		Assert.True(Paused);
		Commands.Run("swipe left");
		Assert.False(Paused);
		Assert.True(RunUntil(() => Wolf.transform.position.z > 33f));
		Commands.Run("swipe right");
		foreach (string gesture in new[] { "swipe up", "swipe down", "tap" }) {
			Assert.True(RunUntil(() => Paused));
			Commands.Run(gesture);
			Assert.False(Paused, gesture);
		}
		Assert.True(RunUntil(() => Paused));
		Assert.Equal(("SCENT", "COLLECT SCENT TO BUY UPGRADES"), (Text("TutorialPopup/Panel", "Title"), Text("TutorialPopup/Panel", "SubTitle")));
		// Shown after four hides, the popup is back at full size and alpha.
		Engine.Run(0.5f);
		UI2DSprite panel = GameObject.Find("TutorialPopup/Panel").GetComponent<UI2DSprite>();
		Assert.Equal((1f, 1f), (panel.alpha, panel.transform.localScale.x));
		Commands.Run("swipe down");
		Assert.False(Paused);
	}

	[Fact]
	public void MapOpensLevelsByProgressWithFlagsAndBones () {
		Progress(2);
		PlayerPrefs.SetInt(Globals.STORY_ALL_BONES + 1, 1);
		StartGame();
		Click("Story");
		Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(1, 5).Select(Enabled));
		Assert.True(Child("Level 1", "Flag").activeSelf && Child("Level 1", "Bone").activeSelf);
		Assert.True(Child("Level 2", "Flag").activeSelf && !Child("Level 2", "Bone").activeSelf);
		Assert.False(Child("Level 3", "Flag").activeSelf);
		Assert.Null(GameObject.Find("Level 11"));
	}

	// The config's module opens the TX levels; the newly opened grow in once; the won ones are
	// flagged; a count past the module is cut back to it.
	[Fact]
	public void TxLevelsOpenAsFarAsTheModule () {
		StartServer(ServerFiles);
		PlayerPrefs.SetInt(Globals.TX_LEVELS_UNLOCKED, 3);
		Progress(12);
		StartGame();
		Assert.Equal(7, EVLEDEXConfigManager.Instance.GetAppSpecific()["module"].AsInt);
		UIClick.Send(GameObject.Find("Story"));
		Engine.Step(1f / 60f);
		Assert.Equal(1f, GameObject.Find("Level 13").transform.localScale.x);
		Assert.True(GameObject.Find("Level 14").transform.localScale.x < 1f);
		Engine.Run(5f);
		Assert.Equal(1f, GameObject.Find("Level 17").transform.localScale.x);
		Assert.Equal(7, PlayerPrefs.GetInt(Globals.TX_LEVELS_UNLOCKED));
		Assert.True(Child("Level 12", "Flag").activeSelf && !Child("Level 13", "Flag").activeSelf);

		Click("Back");
		PlayerPrefs.SetInt(Globals.TX_LEVELS_UNLOCKED, 9);
		UIClick.Send(GameObject.Find("Story"));
		Engine.Step(1f / 60f);
		Assert.Equal(7, PlayerPrefs.GetInt(Globals.TX_LEVELS_UNLOCKED));
		Assert.Equal(1f, GameObject.Find("Level 17").transform.localScale.x);
		Assert.True(Enabled(17));
	}

	[Fact]
	public void CutscenePlaysItsSubscenesThenTheLevel () {
		StartGame();
		Click("Story");
		Click("Level 1");
		Assert.True(RunUntil(() => Shown("SpeechBubble0")));
		Assert.Equal("cutscene1a", Application.loadedLevelName);
		Engine.Step(1f / 60f);
		Assert.Equal(new Rect(0, 0, 64, 64), GameObject.Find("Panel").GetComponent<SpriteRenderer>().sprite.rect);
		TextMesh line = GameObject.Find("SpeechBubble0").GetComponentInChildren<TextMesh>();
		Assert.Equal("The moor is quiet tonight.", line.text);
		Assert.Equal((line.text.Length * 0.05f + 0.8f) * 2f, GameObject.Find("SpeechBubble0/Bubble").transform.localScale.x, 3);
		Assert.True(RunUntil(() => Paused));
		UIClick.Send(GameObject.Find("NextButton"));
		Assert.True(RunUntil(() => Shown("SpeechBubble1")));
		Assert.Null(GameObject.Find("SpeechBubble0"));
		Assert.True(RunUntil(() => Paused));
		UIClick.Send(GameObject.Find("NextButton"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "cutscene1b"));
		Engine.Run(0.6f);
		Assert.Equal("Stay close and learn to run.", GameObject.Find("SpeechBubble0").GetComponentInChildren<TextMesh>().text);

		// Skipped just before the subscene's next pause: the level still runs.
		Click("SkipButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "storymode_level1"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("CutsceneManagerGameObject"));
		Assert.Equal("Menu - Game", ZenraRaManager.Instance.CurrentMenu.name);
		Assert.Single(WebPage.Calls, c => c.Contains("\"game_video\"") && c.Contains("started"));
		Assert.Single(WebPage.Calls, c => c.Contains("\"game_video\"") && c.Contains("skipped") && c.Contains("\"game_video_panel\":\"1\""));
	}

	// Back ends the cutscene on the map, Home on the main menu; neither leaves its manager behind.
	[Fact]
	public void LeavingTheCutsceneEndsIt () {
		StartGame();
		Click("Story");
		foreach ((string button, string menu) in new[] { ("Back", "Menu - MapLevelSelect"), ("Home", "Menu - MainMenu") }) {
			Click("Level 1");
			Assert.True(RunUntil(() => Application.loadedLevelName == "cutscene1a"));
			Click(button);
			WaitForMenus();
			Assert.Null(GameObject.FindGameObjectWithTag("CutsceneManager"));
			Assert.NotNull(GameObject.Find(menu));
		}
	}

	// Level 1 with its tutorial triggers, won: bones and scents counted, the progress saved, the
	// achievement task set, and the next level open on the map with this one's flag and bone.
	[Fact]
	public void StoryLevelWonThroughItsTutorials () {
		EnterLevel(1);
		Assert.Equal("0/5", Text("Menu - Game/Bones", "Label"));
		PassTutorials();
		Assert.True(RunUntil(() => ResultsShown, 1200));
		Assert.True(Child("Menu - Results/Story", "Success").activeSelf);
		Assert.Equal("Level 1 complete!", Text("Menu - Results/Story", "storyWinLbl"));
		Assert.Equal("5/5", Text("Menu - Game/Bones", "Label"));
		Engine.Run(4f);
		Assert.Equal("5", Text("Menu - Results/Story", "storyBonesLbl"));
		Assert.Equal("5", Text("Menu - Results/Story", "storyScentLbl"));
		Assert.Equal(5, ZenraRaManager.Instance.LevelScoreData.ScentsCollected);
		Assert.Equal(3, ZenraRaManager.Instance.LevelScoreData.Lives);
		Assert.Equal(1, PlayerPrefs.GetInt(Globals.STORY_LEVELS_COMPLETE));
		Assert.Equal(1, PlayerPrefs.GetInt(Globals.STORY_ALL_BONES + 1));
		Assert.Equal(1, AchievementManager.Instance.GetValue("complete-2-stamp-level"));

		Click("Continue");
		Assert.True(RunUntil(() => Shown("Menu - MapLevelSelect")));
		Engine.Run(1f);
		Assert.True(Enabled(2));
		Assert.False(Enabled(3));
		Assert.True(Child("Level 1", "Bone").activeSelf);
	}

	// A tip that hid itself after its time, shown again (here as the death tip), is back at full
	// size and alpha.
	[Fact]
	public void ATipPopupShownAgainIsAtFullSize () {
		StartGame();
		ZenraRaManager.Instance.GameShowInGamePopup(ZenraRaManager.TutorialType.Jump);
		UI2DSprite panel = GameObject.Find("InGamePopup/Panel").GetComponent<UI2DSprite>();
		Engine.Run(4f);
		Assert.False(Shown("InGamePopup"));
		ZenraRaManager.Instance.GameShowDeathPopup(ZenraRaManager.TutorialType.Duck);
		Engine.Run(1f);
		Assert.Equal((1f, 1f), (panel.alpha, panel.transform.localScale.x));
	}

	// Each chaser fails the level its own way while lives are left; the results' buttons go where
	// they say.
	[Theory]
	[InlineData(3, "PlayAgain")]
	[InlineData(4, "Continue")]
	[InlineData(5, "Home")]
	public void ChaserFailsTheLevel (int level, string button) {
		Progress(16);
		EnterLevel(level);
		Transform npc = GameManagerStory.Instance.npc.transform;
		Assert.True(RunUntil(() => ResultsShown, 3000));
		float ahead = npc.position.z - Wolf.transform.position.z;
		switch (GameManagerStory.Instance.storymode) {
		case GameManagerStory.StoryMode.Chase:
			Assert.True(npc.GetComponent<NPCChase>().nextWaypoint.position.z - Wolf.nextWaypoint.position.z > 26f);
			break;
		case GameManagerStory.StoryMode.Follow:
			Assert.True(ahead > 20f);
			break;
		case GameManagerStory.StoryMode.Escape:
			Assert.True(npc.position.z > Wolf.nextWaypoint.position.z + 0.1f);
			break;
		}
		Assert.True(ZenraRaManager.Instance.LevelScoreData.Lives > 0);
		Assert.True(Child("Menu - Results/Story", "Failed").activeSelf);
		Assert.Equal("Level " + level + " failed, try again!", Text("Menu - Results/Story", "storyFailLbl"));
		Assert.Equal(16, PlayerPrefs.GetInt(Globals.STORY_LEVELS_COMPLETE));

		GameManagerStory played = GameManagerStory.Instance;
		Click(button);
		Engine.Run(1.5f);
		if (button == "PlayAgain") {
			Assert.Equal("storymode_level" + level, Application.loadedLevelName);
			Assert.NotSame(played, GameManagerStory.Instance);
			Assert.Equal(3, ZenraRaManager.Instance.LevelScoreData.Lives);
		} else {
			Assert.Equal("menu_background", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find(button == "Home" ? "Menu - MainMenu" : "Menu - MapLevelSelect"));
		}
	}

	// The race NPC keeps a little ahead, and eases back after the wolf has lost ground on a hit.
	[Fact]
	public void RaceNpcKeepsAhead () {
		Progress(1);
		EnterLevel(2);
		Transform npc = GameManagerStory.Instance.npc.transform;
		Func<float> ahead = () => npc.position.z - Wolf.transform.position.z;
		Engine.Run(2f);
		Assert.True(RunUntil(() => {
			Assert.InRange(ahead(), 2f, 4f);
			return Wolf.fsm.CurrentStateID == StateID.Hit;
		}, 1200));
		Assert.True(RunUntil(() => ahead() > 8f));
		Engine.Run(6f);
		Assert.InRange(ahead(), 2f, 4f);
	}

	// The share of the level done rounds to a whole percent: 99.5 % is a win, 99.4 % a fail.
	[Theory]
	[InlineData(0.995f, true)]
	[InlineData(0.994f, false)]
	public void EndShareRoundsToAWin (float share, bool won) {
		Progress(5);
		EnterLevel(6);
		Assert.True(RunUntil(() => Wolf.fsm.CurrentStateID == StateID.Run));
		float start = Wolf.transform.position.z;
		float end = UnityEngine.Object.FindObjectOfType<TriggerLevelEnd>().transform.position.z;
		Wolf.transform.position = new Vector3(2f, 0f, start + share * (end - start));
		Wolf.TriggerPlayerEnd();
		Assert.True(RunUntil(() => ResultsShown));
		Assert.Equal(won, Globals.levelSuccess);
		Assert.Equal(won ? 6 : 5, PlayerPrefs.GetInt(Globals.STORY_LEVELS_COMPLETE));
	}

	// The MVP build, on a new profile: story is coming soon, Wolfout open; a first wolfout run is
	// the tutorial level; finishing it shows the tutorial-complete popup and saves the tutorial as
	// done, and the next run is the endless one.
	[Fact]
	public void TutorialLevelCompletes () {
		Environment.SetEnvironmentVariable("MVP_BUILD", "1");
		StartGame();
		Assert.False(GameObject.Find("Story").GetComponent<UIButton>().isEnabled);
		Assert.True(Shown("ComingSoon"));
		Click("Wolfout");
		Click("Tutorial Next");
		Click("Tutorial Close");
		Click("Play");
		Assert.True(RunUntil(() => Application.loadedLevelName == "storymode_tutorial"));
		Assert.True(Globals.isTutorial);
		PassTutorials();
		Assert.True(RunUntil(() => PlayerPrefs.GetInt(Globals.TUTORIAL_COMPLETE) == 1, 1200));
		Engine.Run(1f);
		Assert.Equal("WELL DONE!", Text("TutorialPopup/Panel", "Title"));
		Assert.False(ResultsShown);
		Click("Close");
		Assert.True(RunUntil(() => Shown("Menu - MainMenu")));
		Assert.False(Globals.isTutorial);
		Click("Wolfout");
		Click("Play");
		Assert.True(RunUntil(() => Application.loadedLevelName == "game_endless"));
	}
}
