// The endless run's scene, game_endless: the manager with its generation data, a placeholder wolf
// (replaced at start by the chosen one), the glass wall, the obstacles, the pickups and the lanes
// with their three start tracks.
using UnityEngine;

public static partial class Scenes {

	static void GameEndless () {
		GameCamera();
		GameManagerEndless manager = Obj("GameManager", null).AddComponent<GameManagerEndless>();
		manager.jsonFile = Resources.Load("endless_generation") as TextAsset;
		manager.player = Wolf("Player").GetComponent<Player>();
		GameObject wall = Obj("Glasswall", null);
		Box(wall, new Vector3(0f, 1.5f, 0f), new Vector3(6f, 3f, 0.5f), true);
		manager.distanceGlasswall = wall.AddComponent<TriggerGlasswall>();
		manager.distanceGlasswall.anim = wall.AddComponent<Animation>();
		Swipe();
		GameAudio();
		Lights();

		// What the managers' inspector lists point to, kept out of play.
		GameObject assets = Obj("Prefabs", null);
		assets.SetActive(false);
		assets.transform.position = new Vector3(0f, -1000f, 0f);

		ObstacleManager obstacles = Obj("ObstacleManager", null).AddComponent<ObstacleManager>();
		obstacles.objectsPerPool = 8;
		Obj("ObstaclePoolManager", obstacles.gameObject).AddComponent<ObstaclePoolManager>();
		obstacles.singleObstacles = new ObstacleSingle[9];
		for (int i = 0; i < 9; i++) {
			obstacles.singleObstacles[i] = new ObstacleSingle { name = ((Obstacle.Type)i).ToString(), prefabs = new[] { ObstaclePrefab(assets, (Obstacle.Type)i) } };
		}
		obstacles.groupsOfObstacles = new[] { new ObstacleGroup { difficulty = "Easy", prefabgroup = new[] { new ObstacleArray { groupname = "Group_Easy",
			prefabs = new[] { ObstaclePrefab(assets, Obstacle.Type.Smashable), ObstaclePrefab(assets, Obstacle.Type.Avoidable), ObstaclePrefab(assets, Obstacle.Type.Jump) } } } } };

		CollectionManager collection = Obj("CollectionManager", null).AddComponent<CollectionManager>();
		collection.scentsPerPool = 30;
		Obj("CollectionPoolManager", collection.gameObject).AddComponent<CollectionPoolManager>();
		collection.powerups = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			collection.powerups[i] = Pickup(assets, ((Powerup.PowerupType)i).ToString());
			collection.powerups[i].AddComponent<Powerup>().powerupType = (Powerup.PowerupType)i;
		}
		collection.collections = new[] { ScentPickup(assets), BonePickup(assets) };
		collection.magnet = Obj("Magnet", null);
		collection.magnet.AddComponent<SphereCollider>().radius = 4f;
		collection.magnet.collider.isTrigger = true;
		collection.magnet.AddComponent<Rigidbody>().isKinematic = true;
		collection.magnet.AddComponent<ForwardTrigger>();

		LanesManagerEndless lanes = Obj("LanesManager", null).AddComponent<LanesManagerEndless>();
		Obj("TrackPoolManager", lanes.gameObject).AddComponent<TrackPoolManager>();
		for (int lane = 0; lane < 3; lane++) {
			Track((Lane.LaneType)lane, 30f);
		}
	}

	// An obstacle of a type: a box on the obstacle layer as high and deep as the type asks for
	// (a duck bar leaves room below it).
	static GameObject ObstaclePrefab (GameObject parent, Obstacle.Type type) {
		GameObject go = Obj(type.ToString(), parent);
		go.layer = ObstacleLayer;
		float bottom = type == Obstacle.Type.Duck ? 0.5f : 0f;
		float height = type == Obstacle.Type.Jump ? 0.8f : type == Obstacle.Type.Avoidable || type == Obstacle.Type.Stealth ? 3f : 1.5f;
		if (type >= Obstacle.Type.WalkOverH2D1) {
			height = 2f;
		} else if (type == Obstacle.Type.WalkOverH1D1 || type == Obstacle.Type.WalkOverH1D2) {
			height = 1.3f;
		}
		float depth = type == Obstacle.Type.WalkOverH1D2 || type == Obstacle.Type.WalkOverH2D2 ? 3.5f : type == Obstacle.Type.WalkOverH1D1 || type == Obstacle.Type.WalkOverH2D1 ? 1.5f : 0.5f;
		Box(go, new Vector3(0f, bottom + height / 2f, 0f), new Vector3(1.6f, height, depth));
		Obstacle obstacle = go.AddComponent<Obstacle>();
		obstacle.type = type;
		if (type == Obstacle.Type.Smashable) {
			obstacle.animationclip = go.AddComponent<Animation>();
		}
		return go;
	}

	// A pickup: a trigger that rays pass through.
	static GameObject Pickup (GameObject parent, string name) {
		GameObject go = Obj(name, parent);
		go.layer = 2;
		Box(go, new Vector3(0f, 0f, 0f), new Vector3(0.8f, 0.8f, 0.8f), true);
		return go;
	}

	// The scent (with its particles) and the bone, for the endless pools and the story levels.
	static GameObject ScentPickup (GameObject parent) {
		GameObject scent = Pickup(parent, "Scent");
		scent.AddComponent<Scent>().ps = Obj("Particles", scent).AddComponent<ParticleSystem>();
		return scent;
	}

	static GameObject BonePickup (GameObject parent) {
		GameObject bone = Pickup(parent, "Bone");
		bone.AddComponent<Bone>();
		return bone;
	}
}
