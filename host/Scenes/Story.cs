// The story levels: storymode_level1..10, TX_1..7 and storymode_tutorial. Each holds GameManagerStory
// with its mode and chaser, LanesManagerStory over three start tracks as long as the level, the
// camera, gestures and sounds, the hand-placed obstacles, scents and bones, the tutorial triggers
// and the level end.
using SimpleJSON;
using UnityEngine;
using Mode = GameManagerStory.StoryMode;
using Tip = zenrara.ZenraRaManager.TutorialType;

public static partial class Scenes {

	// Each level's mode (index 0 is the tutorial); every StoryMode runs in at least one.
	static readonly Mode[] StoryModes = { Mode.Explore,
		Mode.Explore, Mode.Race, Mode.Chase, Mode.Follow, Mode.Escape, Mode.None, Mode.Race, Mode.Chase, Mode.Follow, Mode.Escape,
		Mode.None, Mode.Race, Mode.Chase, Mode.Follow, Mode.Escape, Mode.Explore, Mode.Race };

	// The NPC's lane in Race, Chase and Escape: only jumps stand in it, which its recorded path
	// clears (recordedPath_<scene>).
	const int ChaserLane = 0;

	static void RegisterStory () {
		for (int i = 1; i < StoryModes.Length; i++) {
			int level = i;
			Engine.RegisterScene(level < 11 ? "storymode_level" + level : "TX_" + (level - 10), () => StoryLevel(level));
		}
		Engine.RegisterScene("storymode_tutorial", () => StoryLevel(0));
	}

	// A race or a chase runs long, so that the NPC reaching the end a few units ahead leaves the
	// wolf's share of the level rounding to 100 %.
	public static float StoryLength (int level) {
		Mode mode = StoryModes[level];
		return level < 2 ? 190f : mode == Mode.Race || mode == Mode.Chase ? 1000f : mode == Mode.Escape ? 220f : 300f;
	}

	static void StoryLevel (int level) {
		Mode mode = StoryModes[level];
		float length = StoryLength(level);
		CameraControl camera = GameCamera();
		camera.effect = camera.gameObject.AddComponent<GrayscaleEffect>();
		camera.effect.enabled = false;
		camera.particle = Obj("Rain", camera.gameObject).AddComponent<ParticleSystem>();
		camera.particle.gameObject.SetActive(false);
		GameManagerStory manager = Obj("GameManager", null).AddComponent<GameManagerStory>();
		manager.storymode = mode;
		manager.player = Wolf("Player").GetComponent<Player>();
		Swipe();
		GameAudio();
		Obj("LanesManager", null).AddComponent<LanesManagerStory>();
		for (int lane = 0; lane < 3; lane++) {
			Track((Lane.LaneType)lane, length);
		}

		GameObject course = Obj("Course", null);
		float end = length - 20f;
		Box(Obj("LevelEnd", course), Vector3.zero, new Vector3(6f, 4f, 1f), true).gameObject.AddComponent<TriggerLevelEnd>().transform.position = new Vector3(2f, 0f, end);
		TextAsset bonesData = Resources.Load("ui/level_bones") as TextAsset;
		int bones = level > 0 && bonesData != null ? JSON.Parse(bonesData.text)["bones"][level - 1].AsInt : 0;
		if (level < 2) {
			TutorialCourse(course, bones);
		} else {
			int rows = 0;
			for (float z = 30f; z < end - 10f; z += 24f) {
				int k = rows++;
				int lane = (k + level) % 3;
				Obstacle.Type type = new[] { Obstacle.Type.Jump, Obstacle.Type.Duck, Obstacle.Type.Smashable, Obstacle.Type.Avoidable }[(k + level) % 4];
				Place(ObstaclePrefab(course, lane == ChaserLane && mode != Mode.Follow ? Obstacle.Type.Jump : type), lane, z);
				for (int i = 0; i < 3; i++) {
					Place(ScentPickup(course), (lane + 1) % 3, z + 8f + 2f * i, PickupY);
				}
			}
			for (int i = 0; i < bones; i++) {
				int k = 1 + i * (rows - 1) / Mathf.Max(bones, 1);
				Place(BonePickup(course), (k + level + 2) % 3, 42f + 24f * k, PickupY);
			}
		}

		// The chaser: a wolf with the Player values the manager hands on to its NPC script, or the
		// van (its script switched on by the manager).
		GameObject npc = null;
		if (mode == Mode.Race || mode == Mode.Chase || mode == Mode.Escape) {
			npc = Wolf(mode == Mode.Escape ? "Flashlight" : "Rival");
			Player values = npc.GetComponent<Player>();
			values.currentLane = ChaserLane;
			values.runspeed = mode == Mode.Race ? 8.5f : mode == Mode.Chase ? 7.8f : 8.7f;
			if (mode == Mode.Escape) {
				npc.layer = LayerMask.NameToLayer("Flashlight");
			}
		} else if (mode == Mode.Follow) {
			npc = Obj("Van", null);
			npc.transform.position = new Vector3(2f, 0f, 8f);
			Box(npc, new Vector3(0f, 1f, 0f), new Vector3(1.8f, 2f, 4f));
			npc.AddComponent<Rigidbody>().useGravity = false;
			Van van = npc.AddComponent<Van>();
			van.constantSpeed = 8f;
			van.enabled = false;
		}
		manager.npc = npc;
	}

	// The tutorial's course (and level 1's): each trigger a little before what it teaches.
	static void TutorialCourse (GameObject course, int bones) {
		Tip[] tips = { Tip.Move, Tip.Jump, Tip.Duck, Tip.Smash };
		for (int i = 0; i < tips.Length; i++) {
			float z = 30f + 30f * i;
			TutorialTrigger(course, tips[i], z - 3f);
			Obstacle.Type type = new[] { Obstacle.Type.Avoidable, Obstacle.Type.Jump, Obstacle.Type.Duck, Obstacle.Type.Smashable }[i];
			for (int lane = i == 0 ? 1 : 0; lane < (i == 0 ? 2 : 3); lane++) {
				Place(ObstaclePrefab(course, type), lane, z);
			}
		}
		TutorialTrigger(course, Tip.Scent, 140f);
		for (int i = 0; i < 5; i++) {
			for (int lane = 0; lane < 3; lane++) {
				Place(ScentPickup(course), lane, 146f + 2f * i, PickupY);
			}
		}
		for (int i = 0; i < bones; i++) {
			Place(BonePickup(course), 1, 44f + 30f * i, PickupY);
		}
	}

	static void TutorialTrigger (GameObject course, Tip tip, float z) {
		GameObject go = Obj("Tutorial " + tip, course);
		go.transform.position = new Vector3(2f, 0f, z);
		Box(go, new Vector3(0f, 1f, 0f), new Vector3(6f, 2f, 1f), true);
		TriggerTutorial trigger = go.AddComponent<TriggerTutorial>();
		trigger.tutorialtype = tip;
	}

	// On the lane's track at z (tracks stand at x = 2 * lane), y up.
	static void Place (GameObject go, int lane, float z, float y = 0f) {
		go.transform.position = new Vector3(lane * 2f, y, z);
	}

	// The height the level's scents and bones float at.
	const float PickupY = 0.6f;
}
