// The game scenes' shared parts: the `game` scene (GameSceneForwarder), the prefabs the game code
// loads by path (Wolves/*, Gameobjects/*, Tracks/*) and builders that the endless scene and the
// story levels both use: a wolf, a track for one lane, the camera, the gestures, the audio and the
// light settings.
using SimpleJSON;
using Splinecreator;
using UnityEngine;

public static partial class Scenes {

	// The obstacle layer (ObstacleManager.layer).
	public const int ObstacleLayer = 31;

	static void RegisterGame () {
		Engine.RegisterScene("game", () => new GameObject("GameSceneForwarder").AddComponent<GameSceneForwarder>());
		// A wolf for each entry of the wolf pack data, and the one the endless manager falls back on.
		Engine.RegisterPrefab("Wolves/Rhydian_Geo", () => Wolf("Rhydian_Geo"));
		TextAsset data = Resources.Load("ui/wolfpack_data") as TextAsset;
		if (data != null) {
			foreach (JSONNode wolf in JSON.Parse(data.text)["wolfData"].AsArray) {
				string name = wolf["prefabname"];
				Engine.RegisterPrefab("Wolves/" + name, () => Wolf(name));
			}
		}
		Engine.RegisterPrefab("Gameobjects/WolfParticles", WolfParticles);
		Engine.RegisterPrefab("Gameobjects/PowerupTrails", PowerupTrails);
		foreach (string type in new[] { "River", "Dry", "Muddy" }) {
			string path = "Tracks/" + type + "/" + type + "_01";
			Engine.RegisterPrefab(path, () => {
				GameObject go = new GameObject(type + "_01");
				for (int lane = 0; lane < 3; lane++) {
					Track((Lane.LaneType)lane, 30f).transform.parent = go.transform;
				}
				return go;
			});
		}
	}

	// A box collider with its centre and size.
	public static BoxCollider Box (GameObject go, Vector3 center, Vector3 size, bool trigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A running wolf: Player, Rigidbody, Animator, a collider and the skinned mesh that blinks.
	public static GameObject Wolf (string name) {
		GameObject go = new GameObject(name);
		go.AddComponent<Player>().runspeed = 8f;
		go.AddComponent<Rigidbody>();
		go.AddComponent<Animator>();
		Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 1f));
		Obj("Mesh", go).AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material((Shader)null);
		return go;
	}

	// A flat track section for one lane, at x = 2 * lane as TrackRoot keeps it: its piece, the
	// curve, and a waypoint every 2 units along its length. GenerateTrack builds its floor
	// collider on wake.
	public static GameObject Track (Lane.LaneType lane, float length) {
		GameObject go = new GameObject("Track " + lane);
		go.transform.position = new Vector3((int)lane * 2, 0f, 0f);
		go.AddComponent<TrackRoot>().lanePosition = lane;
		Mesh mesh = new Mesh();
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(2f, 0f, 2f));
		GameObject piece = Obj("Piece", go);
		piece.AddComponent<MeshFilter>().sharedMesh = mesh;
		piece.AddComponent<TrackPiece>().originalMesh = mesh;
		GenerateTrack generate = go.AddComponent<GenerateTrack>();
		generate.trackSpline = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(length, 0f));
		generate.trackLength = length;
		generate.trackpieces = new[] { piece };
		Vector3[] points = new Vector3[(int)(length / 2f)];
		for (int i = 0; i < points.Length; i++) {
			points[i] = new Vector3(0f, 0f, i * 2f);
		}
		go.AddComponent<TrackInformation>().trackPiecePositions = points;
		return go;
	}

	static GameObject WolfParticles () {
		GameObject go = new GameObject("WolfParticles");
		Wolfparticles particles = go.AddComponent<Wolfparticles>();
		particles.runParticles = Obj("run", go);
		particles.duckParticles = Obj("duck", go);
		particles.smashParticles = Obj("smash", go);
		return go;
	}

	static GameObject PowerupTrails () {
		GameObject go = new GameObject("PowerupTrails");
		PowerupTrails trails = go.AddComponent<PowerupTrails>();
		trails.shieldTrail = Obj("shield", go);
		trails.moonpathTrail = Obj("moonpath", go);
		trails.supersenseTrail = Obj("supersense", go);
		trails.multiplierTrail = Obj("multiplier", go);
		return go;
	}

	// The game camera.
	public static CameraControl GameCamera () {
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		return go.AddComponent<CameraControl>();
	}

	public static SwipeGestures Swipe () {
		return new GameObject("SwipeGestures").AddComponent<SwipeGestures>();
	}

	// The game's sounds: each clip library on its own source, with blank clips under the names the
	// code plays; the ambient clip.
	public static ShadowrunnerAudio GameAudio () {
		GameObject go = new GameObject("Audio");
		ShadowrunnerAudio audio = go.AddComponent<ShadowrunnerAudio>();
		string[] levels = new string[zenrara.Globals.TOTAL_LEVELS_WITH_TX];
		for (int i = 0; i < levels.Length; i++) {
			levels[i] = "level" + (i + 1);
		}
		audio.failEndlessVOs = Library(go, "failEndlessVOs", false, "fail1");
		audio.gestures = Library(go, "gestures", false, "up", "down", "left", "right", "tap");
		audio.wolfaudio = Library(go, "wolfaudio", false, "collectscent", "collectscentx2", "wolfjump", "wolfduck", "changelaneleft", "changelaneright",
			"lostlife", "newPB", "collectbone", "collectsuperscent", "collectmoonpath", "collectshield", "collectmultiplier");
		audio.wolfstepsaudio = Library(go, "wolfstepsaudio", false, "step1");
		audio.wolfdeadaudio = Library(go, "wolfdeadaudio", false, "dead1");
		audio.wolfstartaudio = Library(go, "wolfstartaudio", false, "howl1");
		audio.impactSounds = Library(go, "impactSounds", false, "impact1");
		audio.tracktypes = Library(go, "tracktypes", false, "River", "Dry", "Muddy", "TrackAmbience");
		audio.musicEndless = Library(go, "musicEndless", true, "endless1");
		audio.musicEndlessEndSting = Library(go, "musicEndlessEndSting", true, "sting1");
		audio.startStoryVOs = Library(go, "startStoryVOs", false, levels);
		audio.musicStory = Library(go, "musicStory", true, levels);
		audio.ambience = Library(go, "ambience", false, "ambience");
		audio.storm = Library(go, "storm", false, "storm1");
		audio.tutorialVOs_m = Library(go, "tutorialVOs_m", false, "move", "jump", "duck", "smash", "scent");
		audio.tutorialVOs_d = Library(go, "tutorialVOs_d", false, "move", "jump", "duck", "smash", "scent");
		audio.smashableSFX = Library(go, "smashableSFX", false, "panel1", "fence", "bush1", "boxes", "barrels", "generic");
		audio.successVO = Library(go, "successVO", false, "success1");
		new GameObject("AmbientSound").AddComponent<LoadAmbientSound>().ambientSoundAudioclip = Clip("ambient");
		return audio;
	}

	static AudioClip Clip (string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static AudioClipLibrary Library (GameObject parent, string name, bool music, params string[] clips) {
		GameObject go = Obj(name, parent);
		AudioClipLibrary library = new AudioClipLibrary();
		library.audiosource = go.AddComponent<AudioSource>();
		go.AddComponent<CompliantAudioSource>().soundtype = music ? CompliantAudioSource.SoundType.music : CompliantAudioSource.SoundType.sfx;
		library.audioclips = new AudioClipInfo[clips.Length];
		for (int i = 0; i < clips.Length; i++) {
			library.audioclips[i] = new AudioClipInfo { name = clips[i], audioclip = Clip(clips[i]) };
		}
		return library;
	}

	// The light settings: the scene's environment and the environment prefabs to pick from (kept
	// under an inactive holder, as assets are out of the scene).
	public static LightsettingsManager Lights () {
		GameObject assets = Obj("LightsettingsPrefabs", null);
		assets.SetActive(false);
		LightsettingsManager lights = new GameObject("LightsettingsManager").AddComponent<LightsettingsManager>();
		lights.lightsettings = new[] { Obj("Environment_Day", assets).AddComponent<SerializePrefab>(), Obj("Environment_Night", assets).AddComponent<SerializePrefab>() };
		new GameObject("Environment_Day").AddComponent<SerializePrefab>();
		return lights;
	}
}
