// The endless run ("wolfout"), started from the main menu through wolf select and Play
// as a player would, driven by gestures through SwipeGestures; then the rules it rests on.
using System.Linq;
using achievements;
using UnityEngine;
using Xunit;
using zenrara;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// What the wolf select and endless tests share: starting the game with progress, and a run.
public abstract class WolfoutHarness : Harness {

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with the localization
	/// manager reset and the server started before any game code runs.
	/// </summary>
	protected WolfoutHarness () {
		I2.Loc.LocalizationManager.Reset();
		StartServer();
	}

	protected void AssertNoException () {
		// Checks the whole harness log text, so an exception that was only logged, and never
		// thrown into the test, still fails it.
		Assert.DoesNotContain("Exception:", Log.ToString());
	}

	// Starts the game once, sets the progress a player would have (three story levels by default,
	// the wolf select tutorial seen) and starts it again; ends on the main menu.
	protected static void StartWithProgress (int storyLevels = 3, bool tutorialSeen = true, int scent = 0) {
		// The prefs are written after a first start and saved before Engine.Reset, so the second
		// start, which the test goes on from, begins with them.
		StartGame();
		PlayerPrefs.SetInt("Story_Levels_Complete", storyLevels);
		PlayerPrefs.SetInt("Tutorial_WolfSelect_Complete", tutorialSeen ? 1 : 0);
		PlayerPrefs.SetInt("wolfpack_scent", scent);
		PlayerPrefs.Save();
		Engine.Reset();
		StartGame();
	}

	// Main menu, Wolfout, wolf select, Play; returns the wolf once it runs.
	protected static Player StartRun (int storyLevels = 3) {
		// Seeds UnityEngine.Random before the game starts, so whatever the run draws from it comes
		// out the same in every test.
		Random.seed = 1;
		StartWithProgress(storyLevels);
		Click("Wolfout");
		Click("Play");
		// Ready when the endless manager exists and the wolf's state machine is in Run; fsm is
		// tested for null before its state is read, within a limit of 300.
		Assert.True(RunUntil(() => GameManagerEndless.Instance != null && GameManager.Instance.player.fsm != null
			&& GameManager.Instance.player.fsm.CurrentStateID == StateID.Run, 300));
		return GameManager.Instance.player;
	}
}

public class EndlessTests : WolfoutHarness {

	static Player Wolf {
		get { return GameManager.Instance.player; }
	}

	static LevelScoreData Score {
		get { return ZenraRaManager.Instance.LevelScoreData; }
	}

	// An object of the named pool put in the wolf's lane that far ahead, as the lanes place them;
	// the pool's others leave the track.
	static GameObject Place (string pool, float ahead) {
		// The first child of the pool object is used; the loop switches off every child, this one
		// too, before it is switched back on. X is lane times 2: for lane 1, with the wolf at z
		// 100 and ahead 3, the object goes to (2, 0, 103).
		GameObject go = GameObject.Find(pool).transform.GetChild(0).gameObject;
		foreach (Transform other in go.transform.parent) {
			other.gameObject.SetActive(false);
		}
		go.SetActive(true);
		go.transform.position = new Vector3(Wolf.currentLane * 2f, 0f, Wolf.transform.position.z + ahead);
		return go;
	}

	// Scent and bone pools come after the four powerups, in the order the manager reads them.
	const string Shield = "Pool 0", Autopilot = "Pool 1", Multiplier = "Pool 2", Magnet = "Pool 3", Scents = "Pool 4", Bones = "Pool 5";

	static int Hearts () {
		// A heart counts while its own active flag is set, whatever the state of its parents.
		return GameObject.Find("Lives").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
	}

	[Fact]
	public void ARunDrivenByGesturesSwitchesLanesJumpsDucksSmashesAndCountsTheMetres () {
		Player wolf = StartRun();
		Assert.Equal("Grey_Geo(Clone)", wolf.name);
		// Relays with no receivers added pass the wolf's triggers and collisions over.
		wolf.gameObject.AddComponent<ForwardTrigger>();
		wolf.gameObject.AddComponent<ForwardCollision>();
		// The run starts in the middle of the lanes 0 to 2.
		Assert.Equal(1, wolf.currentLane);

		// Each assert follows its command with no frame run, so the lane changes as the gesture is
		// handled; a second of running comes between gestures.
		Commands.Run("swipe left");
		Assert.Equal(0, wolf.currentLane);
		Engine.Run(1f);
		Commands.Run("swipe right");
		Assert.Equal(1, wolf.currentLane);
		Engine.Run(1f);
		// The arrow key moves the wolf as a swipe does: from lane 1 to 2 here.
		Commands.Run("key RightArrow");
		Assert.Equal(2, wolf.currentLane);
		Engine.Run(1f);
		Commands.Run("swipe up");
		// State and jump count are compared as one tuple, so a failure shows both.
		Assert.Equal((StateID.Jump, 1), (wolf.fsm.CurrentStateID, Score.Jumps));
		Engine.Run(1f);
		Commands.Run("swipe down");
		Assert.Equal(StateID.Duck, wolf.fsm.CurrentStateID);
		Engine.Run(1f);
		// A tap, here at (300, 300), followed by three frames at 60 per second (0.05 s), is enough
		// to enter Barge and count a smash.
		Input.QueueTap(new Vector2(300f, 300f));
		Engine.Run(3 / 60f);
		Assert.Equal((StateID.Barge, 1), (wolf.fsm.CurrentStateID, Score.Smashes));
		Commands.Run("key LeftArrow");
		Engine.Run(3f);

		// Streaming track ahead, with obstacles and scents from the generation data.
		Assert.True(Score.Distance > 40, "distance " + Score.Distance);
		Assert.Equal(Score.Distance + "m", Text("Distance/Label"));
		float z = wolf.transform.position.z;
		// Each kind is looked for beyond the wolf's z, so the track has been built ahead of it and
		// not only around the start.
		Assert.Contains(Object.FindObjectsOfType<Splinecreator.TrackInformation>(), t => t.transform.position.z > z);
		Assert.Contains(Object.FindObjectsOfType<Obstacle>(), o => o.transform.position.z > z);
		Assert.Contains(Object.FindObjectsOfType<Scent>(), s => s.transform.position.z > z);
		AssertNoException();
	}

	[Fact]
	public void AJumpAtAJumpObstacleStandingHigherThanTheWolfRisesAboveItsTop () {
		Player wolf = StartRun();
		Obstacle obstacle = Place("0-Jump", 3f).GetComponent<Obstacle>();
		// Raised by 0.15, so its top is higher than for an obstacle resting on the ground.
		obstacle.transform.position += new Vector3(0f, 0.15f, 0f);
		Commands.Run("swipe up");
		float top = 0f;
		// top keeps the highest y seen, updated inside the condition each time it is checked;
		// requiring it above 0 keeps the wait from ending before the wolf leaves the ground, as
		// the state is already Jump when the swipe returns.
		Assert.True(RunUntil(() => (top = Mathf.Max(top, wolf.transform.position.y)) > 0f && wolf.fsm.CurrentStateID != StateID.Jump, 120));
		// The highest point must reach the obstacle's top within 0.05: with the obstacle at y 0.15
		// and height h, top must be at least 0.1 + h.
		Assert.True(top >= obstacle.transform.position.y + obstacle.GetHeight() - 0.05f, "top " + top);
	}

	[Fact]
	public void AHitCostsAHeartTheWolfBlinksTheShieldIsImmuneAndTheLastLifeEndsWithTheDeathTip () {
		Player wolf = StartRun();
		// The wolf from StartRun starts with 3 lives and 3 hearts shown.
		Assert.Equal((3, 3), (Score.Lives, Hearts()));

		Place("0-Jump", 3f);
		// Running into the jump obstacle puts the wolf in Hit; 1.1 s later it is running again
		// with one life and one heart less.
		Assert.True(RunUntil(() => wolf.fsm.CurrentStateID == StateID.Hit, 60));
		Engine.Run(1.1f);
		Assert.Equal((2, 2, StateID.Run), (Score.Lives, Hearts(), wolf.fsm.CurrentStateID));
		Assert.True(wolf.playerIsInvincible);
		SkinnedMeshRenderer mesh = wolf.GetComponentInChildren<SkinnedMeshRenderer>();
		bool hidden = false;
		// hidden is set by any checked frame in which the mesh was off, so the wait ends only once
		// a blink has been seen and invincibility is over; the mesh must then be on again.
		Assert.True(RunUntil(() => (hidden |= !mesh.enabled) && !wolf.playerIsInvincible, 180));
		Assert.True(mesh.enabled);

		// The shield taken 2 ahead makes the wolf invincible again.
		Place(Shield, 2f);
		Engine.Run(0.5f);
		Assert.True(wolf.playerIsInvincible);
		Place("1-Duck", 3f);
		// The duck obstacle still puts the wolf in Hit, but the life is kept and the shield's
		// invincibility is used up.
		Assert.True(RunUntil(() => wolf.fsm.CurrentStateID == StateID.Hit, 60));
		Assert.Equal(2, Score.Lives);
		Assert.False(wolf.playerIsInvincible);
		// A shield taken after the hit lasts its own time, not to the end of the interrupted one.
		GameManagerEndless.Instance.obstaclemanager = null;
		foreach (Obstacle obstacle in Object.FindObjectsOfType<Obstacle>()) {
			obstacle.gameObject.SetActive(false);
		}
		Assert.True(RunUntil(() => wolf.fsm.CurrentStateID == StateID.Run && !wolf.playerIsInvincible, 300));
		Place(Shield, 2f);
		// Three seconds after this second shield the wolf is still invincible.
		Engine.Run(3f);
		Assert.True(wolf.playerIsInvincible);

		// Each pass waits for Run without invincibility, since a hit while invincible costs no
		// life, then runs the wolf into a smashable obstacle with no barge: 2 lives, then 1, then
		// 0.
		for (int lives = 2; lives > 0; lives--) {
			Assert.True(RunUntil(() => wolf.fsm.CurrentStateID == StateID.Run && !wolf.playerIsInvincible, 300));
			Place("5-Smashable", 3f);
			Engine.Run(2f);
		}
		// At 0 lives the state is End, the tip speaks of the glass the wolf failed to smash, and
		// the gesture callback is cleared so swipes no longer reach the wolf.
		Assert.Equal((0, StateID.End), (Score.Lives, wolf.fsm.CurrentStateID));
		Assert.Equal("OUCH! SMASH THROUGH THE GLASS!", Text("DeathLabel"));
		Assert.Null(SwipeGestures.Instance.OnGestureCallback);
	}

	[Fact]
	public void ScentsBonesAndEachPowerupWorkForTheirTimeWithThePickupTimer () {
		Player wolf = StartRun();
		// No obstacles from here on: only the ones placed below.
		GameManagerEndless.Instance.obstaclemanager = null;
		foreach (Obstacle obstacle in Object.FindObjectsOfType<Obstacle>()) {
			obstacle.gameObject.SetActive(false);
		}
		// Transform.Find also finds inactive children, unlike GameObject.Find, so the timer is
		// reached while it is hidden.
		GameObject timer = GameObject.Find("Menu - Game").transform.Find("Pickup").gameObject;
		// A scent 2 ahead and a bone 4 ahead are both taken within the second: 1 of each.
		Place(Scents, 2f);
		Place(Bones, 4f);
		Engine.Run(1f);
		Assert.Equal((1, 1), (Score.ScentsCollected, Score.BonesCollected));

		// Each powerup lasts as long as the data gives for the skill's level (1 here: 6 s).
		Place(Multiplier, 2f);
		Engine.Run(0.5f);
		Assert.True(timer.activeSelf && timer.transform.Find("Multiplier").gameObject.activeSelf);
		// Under the multiplier one scent counts twice: 1 + 2 = 3.
		Place(Scents, 2f);
		Engine.Run(0.5f);
		Assert.Equal(3, Score.ScentsCollected);
		// After 6.5 s in all (0.5 + 0.5 + 5.5) the multiplier is over and the next scent counts
		// once: 3 + 1 = 4.
		Engine.Run(5.5f);
		Assert.False(timer.activeSelf);
		Place(Scents, 2f);
		Engine.Run(0.5f);
		Assert.Equal(4, Score.ScentsCollected);

		Place(Magnet, 2f);
		Engine.Run(0.5f);
		GameObject magnet = GameObject.Find("Magnet");
		Assert.True(magnet != null && timer.transform.Find("Scent").gameObject.activeSelf);
		// Shifted one lane towards the middle (lane 0 moves right, the others left), so it stays
		// on the track but out of the wolf's lane; the magnet still collects it: 4 + 1 = 5.
		GameObject aside = Place(Scents, 5f);
		aside.transform.position += new Vector3(wolf.currentLane == 0 ? 2f : -2f, 0f, 0f);
		Engine.Run(1f);
		Assert.Equal(5, Score.ScentsCollected);
		// 6.5 s after the magnet was taken it is switched off and the timer hidden.
		Engine.Run(5f);
		Assert.False(magnet.activeSelf || timer.activeSelf);

		Place(Autopilot, 2f);
		Engine.Run(0.5f);
		// Autopilot runs at 10 and makes the wolf invincible; 8 is the speed once it ends.
		Assert.Equal((10f, true), (wolf.runspeed, wolf.playerIsInvincible));
		int lane = wolf.currentLane;
		Commands.Run("swipe left");
		Commands.Run("swipe right");
		Assert.Equal(lane, wolf.currentLane);
		Place("4-Avoidable", 4f);
		// The avoidable obstacle 4 ahead doesn't put the wolf in Hit while autopilot drives it.
		Engine.Run(1f);
		Assert.NotEqual(StateID.Hit, wolf.fsm.CurrentStateID);
		Engine.Run(7f);
		// 8.5 s after the pickup the speed is back to 8, invincibility has ended and the
		// PlayerAutomode component is gone.
		Assert.Equal((8f, false, null), (wolf.runspeed, wolf.playerIsInvincible, wolf.GetComponent<PlayerAutomode>()));
		// Pickups counts the three powerups taken here, not the scents or the bone.
		Assert.Equal(3, Score.Pickups);
	}

	[Fact]
	public void TheGlassWallStandsAtTheBestDistanceAndBreaksWhenPassed () {
		// Set before StartRun, so the wall is placed from it, at z 30.
		PlayerPrefs.SetFloat("game_bestDistance", 30f);
		Player wolf = StartRun();
		TriggerGlasswall wall = Object.FindObjectOfType<TriggerGlasswall>();
		Assert.Equal(30f, wall.transform.position.z);
		Assert.True(wall.collider.enabled);
		// Ignoring the obstacle layer lets the wolf run on past the wall; once past z 31, the
		// wall's collider is off and its smash animation plays.
		Physics.IgnoreLayerCollision(wolf.gameObject.layer, Scenes.ObstacleLayer);
		Assert.True(RunUntil(() => wolf.transform.position.z > 31f, 600));
		Assert.False(wall.collider.enabled);
		Assert.True(wall.anim.IsPlaying("smash"));
	}

	[Fact]
	public void PauseStopsTheWolfAndTheClockAndMutesTheMusicResumeGoesOn () {
		Player wolf = StartRun();
		AudioSource music = GameObject.Find("musicEndless").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && !music.mute);
		// During the run the endless music plays unmuted while the music on Music Channel 1 is
		// stopped.
		Assert.False(GameObject.Find("Music Channel 1").audio.isPlaying);
		Click("Pause");
		float z = wolf.transform.position.z;
		Engine.Run(2f);
		// With the time scale at 0, two seconds of frames leave the wolf's z unchanged.
		Assert.Equal((0f, z, true), (Time.timeScale, wolf.transform.position.z, music.mute));
		Assert.True(Shown("Menu - Pause"));
		Click("Resume");
		// Resume sets the time scale back to 1 and unmutes at once.
		Assert.Equal((1f, false), (Time.timeScale, music.mute));
		Assert.True(wolf.transform.position.z > z + 5f);
	}

	[Fact]
	public void TheResultsCountUpSaveTheRecordAndScentSetTheTasksSendTheScoreAndTheirButtonsGoWhereTheySay () {
		Player wolf = StartRun();
		// One scent, a jump and Space give the scent, jump and smash counts that the results, the
		// saved prefs and the achievements are checked against.
		Place(Scents, 2f);
		Engine.Run(1f);
		Commands.Run("swipe up");
		Engine.Run(1f);
		Commands.Run("key Space");
		// Each life goes to a jump obstacle placed once the wolf is running and not invincible,
		// until none are left.
		while (Score.Lives > 0) {
			Assert.True(RunUntil(() => wolf.fsm.CurrentStateID == StateID.Run && !wolf.playerIsInvincible, 300));
			Place("0-Jump", 3f);
			Engine.Run(1.5f);
		}
		Assert.True(RunUntil(() => Shown("Menu - Results"), 300));
		int distance = Score.Distance, scents = Score.ScentsCollected;
		Assert.True(distance > 0 && scents > 0);
		// After 5 s the results' count-up has reached the run's numbers; the scent total equals
		// the run's scents because the progress started with 0.
		Engine.Run(5f);
		Assert.Equal((distance + "m", scents.ToString(), scents.ToString()), (Text("wolfoutDistanceLbl"), Text("wolfoutScentLbl"), Text("wolfoutScentTotalLbl")));
		Assert.True(Shown("wolfoutHighLabel1") && !Shown("wolfoutBestValue"));
		// The run sets Wolfout_Record and the scent total; game_bestDistance is a separate value
		// that stays above this distance.
		Assert.Equal((distance, scents), (PlayerPrefs.GetInt("Wolfout_Record"), PlayerPrefs.GetInt("wolfpack_scent")));
		Assert.True(PlayerPrefs.GetFloat("game_bestDistance") > distance);
		AchievementManager achievements = AchievementManager.Instance;
		// The four achievements carry the run's distance, scents, smashes and jumps as their
		// values.
		Assert.Equal((distance, scents, Score.Smashes, Score.Jumps), (achievements.GetValue("run-500"), achievements.GetValue("pickup-100"), achievements.GetValue("smash10"), achievements.GetValue("jump500")));
		Assert.True(Score.Smashes > 0 && Score.Jumps > 0);


		Click("PlayAgain");
		// PlayAgain makes a new wolf, so the wait compares against the old one; lives and scents
		// start over.
		Assert.True(RunUntil(() => GameManagerEndless.Instance != null && Wolf != wolf && Wolf.fsm != null && Wolf.fsm.CurrentStateID == StateID.Run, 300));
		Assert.Equal((3, 0, "Menu - Game"), (Score.Lives, Score.ScentsCollected, ZenraRaManager.Instance.CurrentMenu.name));
		// Ends the second run at once; it doesn't beat the first, so the best value shows the
		// first distance and Wolfout_Record keeps it.
		ZenraRaManager.Instance.GameLevelComplete(0);
		Engine.Run(1f);
		Assert.True(Shown("wolfoutBestValue") && !Shown("wolfoutHighLabel1"));
		Assert.Equal((distance + "m", distance), (Text("wolfoutBestValue"), PlayerPrefs.GetInt("Wolfout_Record")));
		Click("Continue");
		Assert.True(RunUntil(() => Application.loadedLevelName == "menu_background" && Shown("Menu - Wolf Select")));
		Click("Back");
		Click("Leaderboard");
		// Waits in real time, as the leaderboard rows come from the server; the top row carries
		// this run's distance as it was sent.
		Assert.True(RunUntilRealTime(() => Shown("Row 0")));
		Assert.Equal(distance.ToString(), Text("Row 0/Label - score"));
		Click("Back");
		Click("Wolfout");
		Click("Play");
		Assert.True(RunUntil(() => Shown("Menu - Game")));
		// A run ended straight away; Home then returns to the main menu in the menu scene.
		ZenraRaManager.Instance.GameLevelComplete(0);
		Engine.Run(1f);
		Click("Home");
		Assert.True(RunUntil(() => Application.loadedLevelName == "menu_background" && Shown("Menu - MainMenu")));
	}
	[Fact]
	public void ALaneSwitchIsRefusedWhereTheGroundRayFindsNoFloor () {
		Player wolf = StartRun();
		// Floors centred left of x 1 are the left lane's, which Place puts at x 0.
		MeshCollider[] leftFloor = Object.FindObjectsOfType<MeshCollider>().Where(floor => floor.bounds.center.x < 1f).ToArray();
		foreach (MeshCollider floor in leftFloor) {
			floor.enabled = false;
		}
		Commands.Run("swipe left");
		// With them off the swipe is refused; once they are switched back on, the same swipe is
		// taken.
		Assert.Equal(1, wolf.currentLane);
		foreach (MeshCollider floor in leftFloor) {
			floor.enabled = true;
		}
		Commands.Run("swipe left");
		Assert.Equal(0, wolf.currentLane);
	}

	[Fact]
	public void ATrackPoolOfRightLaneTracksAloneHandsThemOutForTheRightLane () {
		// A pool given only a right-lane track still returns a clone of it for lane 2, the right
		// lane.
		TrackPoolManager pools = new GameObject("TrackPoolManager").AddComponent<TrackPoolManager>();
		pools.InitPool(new[] { Scenes.Track(Lane.LaneType.right, 30f) }, 2);
		Assert.Equal("Track right(Clone)", pools.PoolTrackByLane(2).name);
	}

	[Fact]
	public void LivesComeFromTheWolfsAndTheBoughtStrength () {
		// Twelve story levels and 500 scent are set before the wolf select opens; five swipes left
		// page through it to the wolf that runs here.
		StartWithProgress(12, scent: 500);
		Click("Wolfout");
		for (int page = 0; page < 5; page++) {
			Commands.Run("swipe left");
		}
		Engine.Run(1f);
		Click("Upgrade Life");
		Click("Buy Life");
		Click("Play");
		Assert.True(RunUntil(() => GameManagerEndless.Instance != null && Wolf.fsm != null && Wolf.fsm.CurrentStateID == StateID.Run, 300));
		// The paged-to wolf runs with 5 lives and shows 5 hearts, its own lives and the bought
		// strength together.
		Assert.Equal(("Ceri_Geo(Clone)", 5, 5), (Wolf.name, Score.Lives, Hearts()));
	}

	[Fact]
	public void SpeedRisesByCheckpointUpToItsMaximumAndTheLastCheckpointHoldsBeyondItsRange () {
		Player wolf = StartRun();
		// Obstacles are ignored, so the wolf keeps running through the long wait at the end.
		Physics.IgnoreLayerCollision(wolf.gameObject.layer, Scenes.ObstacleLayer);
		GameManagerEndless game = GameManagerEndless.Instance;
		// Lowering distanceOffset by 150 is enough, after one step, for the current checkpoint to
		// be index 1, which puts the speed at 8.8.
		game.distanceOffset -= 150f;
		Engine.Step(1f / 60f);
		Assert.Equal(1, game.GetCurrentCheckpoint().index);
		Assert.Equal(8.8f, wolf.runspeed, 3);
		// Asking for the checkpoint again doesn't raise the speed a second time.
		game.GetCurrentCheckpoint();
		Assert.Equal(8.8f, wolf.runspeed, 3);

		// From 11, with the offset 5000 further, the checkpoint stays 2 however often it is asked
		// for, and the speed stops at 12.
		wolf.runspeed = 11f;
		game.distanceOffset -= 5000f;
		Engine.Step(1f / 60f);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(2, game.GetCurrentCheckpoint().index);
		}
		Assert.Equal(12f, wolf.runspeed);
		float z = wolf.transform.position.z;
		Engine.Run(5f);
		// Five seconds later obstacles are still being placed more than 40 beyond where the wolf
		// was.
		Assert.Contains(Object.FindObjectsOfType<Obstacle>(), o => o.transform.position.z > z + 40f);
		AssertNoException();
	}
}
