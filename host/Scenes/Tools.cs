// The tools scene: the level, settings and track tools and the scene components that no menu or
// level drives, each with what it needs; the prefabs and materials the tools load by path (tools/*).
using Splinecreator;
using UnityEngine;
using wellevio.sound;

public static partial class Scenes {

	// A box from min to max: eight corners, twelve triangles, corner normals.
	static Mesh BoxMesh (Vector3 min, Vector3 max) {
		Mesh mesh = new Mesh();
		Vector3[] v = new Vector3[8];
		Vector3[] n = new Vector3[8];
		for (int i = 0; i < 8; i++) {
			v[i] = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
			n[i] = (v[i] - (min + max) * 0.5f).normalized;
		}
		mesh.vertices = v;
		mesh.normals = n;
		mesh.uv = new Vector2[8];
		mesh.triangles = new int[] { 0,2,1, 1,2,3, 4,5,6, 5,7,6, 0,1,4, 1,5,4, 2,6,3, 3,6,7, 0,4,2, 2,4,6, 1,3,5, 3,7,5 };
		return mesh;
	}

	static Material NamedMaterial (string name) {
		Material material = new Material((Shader)null);
		material.name = name;
		return material;
	}

	// A shown mesh: a MeshFilter and a MeshRenderer with the material.
	static GameObject Shown (string name, Mesh mesh, Material material) {
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterial = material;
		return go;
	}

	static void RegisterTools () {
		Engine.RegisterScene("tools", Tools);
		Engine.RegisterPrefab("tools/Block", delegate {
			GameObject go = Shown("Block", BoxMesh(-Vector3.one, Vector3.one), NamedMaterial("Block"));
			go.AddComponent<LevelObject>().resourcePath = "tools/Block";
			return go;
		});
		Engine.RegisterPrefab("tools/TerrainPiece", delegate {
			GameObject go = Shown("TerrainPiece", BoxMesh(new Vector3(0, -1, -1), new Vector3(2, 0, 1)), NamedMaterial("Terrain"));
			go.AddComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
			// The box that the terrain stretches to the next piece.
			new GameObject("Collision").AddComponent<BoxCollider>().transform.parent = go.transform;
			return go;
		});
		Engine.RegisterPrefab("tools/Terrain", delegate {
			GameObject go = new GameObject("Terrain");
			go.AddComponent<LevelObject>().resourcePath = "tools/Terrain";
			GenerateTerrain terrain = go.AddComponent<GenerateTerrain>();
			terrain.referencePiece = Resources.Load("tools/TerrainPiece");
			terrain.trackPieceWidth = 2;
			terrain.maxSectionsInCollider = 3;
			return go;
		});
		// The material the environment settings name.
		Engine.RegisterPrefab("tools/Ground", delegate {
			Material ground = NamedMaterial("Ground");
			ground.SetColor("LightColor", Color.white);
			ground.SetFloat("Intensity", 1);
			ground.SetColor("_Color", Color.white);
			return Shown("Ground", null, ground);
		});
		foreach (string name in new string[] { "EnvironmentA", "EnvironmentB" }) {
			string prefab = name;
			Engine.RegisterPrefab("tools/" + name, delegate {
				GameObject go = new GameObject(prefab);
				go.AddComponent<SerializePrefab>();
				go.AddComponent<LoadMaterialSettings>().settingsFile = Resources.Load<TextAsset>("tools/" + prefab + "_settings");
				return go;
			});
		}
		Engine.RegisterPrefab("tools/TrackPiece", delegate {
			Mesh mesh = BoxMesh(new Vector3(-1, -1, -1), new Vector3(1, 0, 1));
			GameObject go = Shown("TrackPiece", mesh, NamedMaterial("Track"));
			go.AddComponent<TrackPiece>().originalMesh = mesh;
			return go;
		});
	}

	static T Placed<T> (string name, Vector3 position) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	// Public tools and scene parts that no menu or level drives.
	static void Tools () {
		AudioManager audioManager = Placed<AudioSource>("AudioManager", Vector3.zero).gameObject.AddComponent<AudioManager>();
		audioManager.masterSoundVolume = 0.5f;
		Placed<AudioSource>("Music", Vector3.zero).gameObject.AddComponent<CompliantAudioSource>();
		AudioSource ambience = Placed<AudioSource>("Ambience", Vector3.zero);
		ambience.gameObject.AddComponent<AudioSource>();
		ambience.gameObject.AddComponent<CompliantMultiAudioSources>().selfVolumeRatio = 0.5f;

		Camera main = Placed<Camera>("Main Camera", Vector3.zero);
		main.tag = "MainCamera";
		main.orthographic = true;
		UIViewport viewport = Placed<Camera>("Viewport", Vector3.zero).gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Placed<Transform>("TopLeft", new Vector3(-10 / 3f, 2.5f, 10));
		viewport.bottomRight = Placed<Transform>("BottomRight", new Vector3(10 / 3f, -2.5f, 10));
		viewport.fullSize = 10;
		OrthographicSizes sizes = Placed<Camera>("UICamera", Vector3.zero).gameObject.AddComponent<OrthographicSizes>();
		sizes.states = new OrthographicSizes.State[] { new OrthographicSizes.State { screenHeight = 600, orthographicSize = 5 }, new OrthographicSizes.State { screenHeight = 768, orthographicSize = 7 } };
		GameObject button = Placed<BoxCollider>("Button", new Vector3(0, 0, 10)).gameObject;
		button.AddComponent<UIButton>();
		button.AddComponent<DisableButton>();
		button.AddComponent<Button>();
		Placed<UILabel>("FPS", Vector3.zero).gameObject.AddComponent<UIFPSLabel>();
		// Two buttons on one clip: one plays it on SoundManager's SFX channel, the other stops it.
		Placed<SoundManager>("SoundManager", Vector3.zero);
		AudioClip click = new AudioClip { name = "click" };
		Placed<UIButton>("PlaySound", Vector3.zero).gameObject.AddComponent<BtnPlaySound>().clickAudioClip = click;
		Set(Placed<UIButton>("StopSound", Vector3.zero).gameObject.AddComponent<BtnStopSound>(), "_audioClip", click);
		// A localised label, its language cycled every 3 s.
		Placed<UILabel>("SettingsTitle", Vector3.zero).gameObject.AddComponent<I2.Loc.Localize>().Term = "SETTINGS_TITLE";
		Placed<ToggleLanguage>("ToggleLanguage", Vector3.zero);

		Placed<MeshRenderer>("Blur", Vector3.zero).gameObject.AddComponent<BlurControl>().blurFraction = 0.5f;
		Placed<LightParam>("ShadowLight", new Vector3(20, 0, -10));
		UVScrolling water = Placed<UVScrolling>("Water", Vector3.zero);
		water.scrollSpeed = new Vector2(0.5f, 0);
		water.scrollingMaterial = NamedMaterial("Water");
		Placed<MeshRenderer>("Signal", Vector3.zero).gameObject.AddComponent<signal>();
		Placed<Rotate>("Spinner", Vector3.zero).direction = new Vector3(0, 90, 0);
		Placed<Translate>("Mover", Vector3.zero).direction = new Vector3(0, 0, 2);
		Shown("Wobble", BoxMesh(-Vector3.one, Vector3.one), null).AddComponent<MeshTest>();
		ParticleRenderLayer sparks = Placed<ParticleSystem>("Sparks", Vector3.zero).gameObject.AddComponent<ParticleRenderLayer>();
		sparks.gameObject.AddComponent<MeshRenderer>();
		sparks.layerName = "Foreground";
		sparks.layerOrder = 3;
		Shown("Triggerbox", BoxMesh(-Vector3.one, Vector3.one), null).AddComponent<BoxCollider>().gameObject.AddComponent<TriggerboxVisibilityOff>();
		Placed<Light>("Cookie", Vector3.zero);
		Placed<Storm>("Storm", Vector3.zero);
		Placed<QualityManager>("Quality", Vector3.zero);
		Placed<EchoClientInit>("Echo", Vector3.zero);

		// The game manager the effects ask for, switched off: only its Instance is wanted, given its
		// wolf and lanes (on the track below) as a game manager's Start would.
		GameManager game = Placed<GameManager>("GameManager", Vector3.zero);
		game.enabled = false;
		LanesManagerStory lanes = Placed<LanesManagerStory>("LanesManager", Vector3.zero);
		ProjectorShadow shadow = Placed<ProjectorShadow>("Shadow", Vector3.zero);
		Player wolf = Placed<Player>("Wolf", new Vector3(0, 0, 4));
		shadow.followTransform = wolf.transform;
		shadow.offset = new Vector3(0, 5, 0);
		Placed<FollowWaypoints>("Mist", new Vector3(0, 3, 0));

		new GameObject("Level").AddComponent<LevelData>();
		EventDelegate.Add(button.GetComponent<UIButton>().onClick, UseTools);

		LightsettingsManager lights = new GameObject("Lightsettings").AddComponent<LightsettingsManager>();
		lights.lightsettings = new SerializePrefab[] { Resources.Load<SerializePrefab>("tools/EnvironmentA"), Resources.Load<SerializePrefab>("tools/EnvironmentB") };
		Object.Instantiate(lights.lightsettings[0]).name = "EnvironmentA";

		// The scene's track, laid by the editor tool; it moulds, batches and builds its collider on
		// Awake.
		GameObject track = new GameObject("Track");
		track.AddComponent<TrackRoot>();
		GenerateTrack generator = track.AddComponent<GenerateTrack>();
		generator.referenceTrackPieces = new GameObject[] { Resources.Load<GameObject>("tools/TrackPiece") };
		track.AddComponent<TrackInformation>();
		generator.GenerateTrackCurvePieces(new AnimationCurve(new Keyframe(0, 0), new Keyframe(10, 2), new Keyframe(20, 0)), 1, 20);
		// The game manager's lanes on it, and its wolf on them.
		game.lanesmanager = lanes;
		lanes.Loading();
		game.player = wolf;
		wolf.nextWaypoint = lanes.GetWayPoint(0, true);

		// A longer track finished in the editor: laid, moulded, its collider built, then copied
		// into static batches (TrackBatch) in place of the generator.
		generator = new GameObject("EditorTrack").AddComponent<GenerateTrack>();
		generator.referenceTrackPieces = new GameObject[] { Resources.Load<GameObject>("tools/TrackPiece") };
		generator.GenerateTrackCurvePieces(new AnimationCurve(new Keyframe(0, 0), new Keyframe(120, 12)), 1, 120);
		generator.MouldTrack();
		generator.GenerateTrackColliders(Vector3.zero);
		generator.FinalizeTrackInEditor();

		// Meshes under one CombineChildren: two share a material, the second under the first, one
		// has its own.
		GameObject props = new GameObject("Props");
		props.AddComponent<CombineChildren>();
		Material shared = NamedMaterial("Shared");
		for (int i = 0; i < 3; i++) {
			Shown("Prop", BoxMesh(Vector3.zero, Vector3.one), i < 2 ? shared : NamedMaterial("Own")).transform.parent = props.transform;
			props.transform.GetChild(i).localPosition = new Vector3(i * 2, 0, 0);
		}
		props.transform.GetChild(1).parent = props.transform.GetChild(0);
		// And one with a mesh of its own and a child.
		GameObject rock = Shown("Rock", BoxMesh(Vector3.zero, Vector3.one), shared);
		rock.AddComponent<CombineChildren>();
		Shown("Pebble", BoxMesh(Vector3.zero, Vector3.one), shared).transform.parent = rock.transform;
	}

	// The button: what the tools' editor does with them, each once, printing what came back.
	static void UseTools () {
		LevelData level = LevelData.Instance;
		level.LoadLevel(Resources.Load<TextAsset>("tools/level"));
		string saved = level.SaveLevel();
		Debug.Log("Level saved: " + saved);
		level.ClearLevel();
		Debug.Log("Level cleared: " + Object.FindObjectsOfType<LevelObject>().Length + " objects left");
		level.LoadLevel(saved);
		foreach (LevelObject loaded in Object.FindObjectsOfType<LevelObject>()) {
			Transform t = loaded.transform;
			Debug.Log("Level loaded: " + loaded.name + " at " + t.position + ", rotated " + t.eulerAngles + ", scaled " + t.localScale);
		}
		Object.FindObjectOfType<GenerateTerrain>().CombineSectionsIntoGroups();
		foreach (MeshCollider group in Object.FindObjectsOfType<MeshCollider>()) {
			if (group.transform.parent == null) {
				Debug.Log("Terrain group: " + group.sharedMesh.vertexCount + " vertices, " + group.sharedMesh.bounds);
			}
		}

		Material[] ground = { Resources.Load<Material>("tools/Ground") };
		string[] properties = { "LightColor", "_Color" };
		string fog = ReadWriteSettings.WriteFogSettings(), materials = ReadWriteSettings.WriteMaterialSettings(ground, properties);
		Debug.Log("Settings written: " + fog + " " + materials);
		ReadWriteSettings.LoadFogSettings(fog.Split('@')[1]);
		ReadWriteSettings.LoadMaterialSettings(materials.Split('@')[1]);

		LightsettingsManager lights = Object.FindObjectOfType<LightsettingsManager>();
		lights.specificLightSettingsLoad = 1;
		lights.Loading();
		Debug.Log("Environment 1 (" + lights.lightsettings[1].name + "): " + ReadWriteSettings.WriteFogSettings() + " " + ReadWriteSettings.WriteMaterialSettings(ground, properties));
	}
}
