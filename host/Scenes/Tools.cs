using Splinecreator;
using UnityEngine;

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

	// Public tools and scene parts that no menu or level drives.
	static void Tools () {
		new GameObject("Level").AddComponent<LevelData>();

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

		// A longer track finished in the editor: laid, moulded, its collider built, then copied
		// into static batches (TrackBatch) in place of the generator.
		generator = new GameObject("EditorTrack").AddComponent<GenerateTrack>();
		generator.referenceTrackPieces = new GameObject[] { Resources.Load<GameObject>("tools/TrackPiece") };
		generator.GenerateTrackCurvePieces(new AnimationCurve(new Keyframe(0, 0), new Keyframe(120, 12)), 1, 120);
		generator.MouldTrack();
		generator.GenerateTrackColliders(Vector3.zero);
		generator.FinalizeTrackInEditor();

		// Meshes under one CombineChildren: two share a material, one has its own.
		GameObject props = new GameObject("Props");
		props.AddComponent<CombineChildren>();
		Material shared = NamedMaterial("Shared");
		for (int i = 0; i < 3; i++) {
			Shown("Prop", BoxMesh(Vector3.zero, Vector3.one), i < 2 ? shared : NamedMaterial("Own")).transform.parent = props.transform;
			props.transform.GetChild(i).localPosition = new Vector3(i * 2, 0, 0);
		}
	}
}
