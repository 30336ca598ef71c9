/*
 * Runs endless mode on top of the base game controller. Start swaps the scene player for a wolf
 * prefab named in the saved wolf data, points the particles, camera and follow objects at it, and
 * reads the generation JSON into checkpoint, speed, power-up and lane-swap values. It then calls
 * Loading on the obstacle, lane, collection and audio managers and last on the player. Update
 * turns the player's z position into distance travelled, and GetCurrentCheckpoint uses that
 * distance to step through checkpoints and raise run speed. Probability lists are turned in place
 * into running totals, so one random number can be compared against rising thresholds.
 */
using UnityEngine;
using zenrara;
using SimpleJSON;
using System.Collections.Generic;

public class GameManagerEndless : GameManager
{
	/// <summary>
	/// Kept apart from the base class's static, so after Awake both GameManager.Instance and
	/// GameManagerEndless.Instance refer to this object.
	/// </summary>
	private static GameManagerEndless _instance;
	
	public TextAsset jsonFile;
	
	/// <summary>
	/// Only ever increases, and can reach checkpointArray.Length once the last checkpoint's range
	/// is passed.
	/// </summary>
	private uint checkpointIndex;
	/// <summary>
	/// Filled by ReadJson during Start, so GetCurrentCheckpoint depends on Start having run.
	/// </summary>
	private CheckpointData[] checkpointArray;
	private WolfPackData wolfdata;
	
	
	/// <summary>
	/// GameManager.ShowDeathReasonPopup turns this into a tooltip: Duck gives Duck; Jump and both
	/// WalkOverH1 types give Jump; Smashable gives Smash; anything else gives Move.
	/// </summary>
	[HideInInspector] public Obstacle.Type showTooltipForObstacletype;
	[HideInInspector] public Powerups powerups;
	[HideInInspector] public ObstacleManager obstaclemanager;
	[HideInInspector] public CollectionManager collectionmanager;
	
    public TriggerGlasswall distanceGlasswall;
    /// <summary>
    /// Subtracted from the player's z in Update, so distance counts from this offset instead of
    /// from world zero.
    /// </summary>
    [HideInInspector] public float distanceOffset;
    private float _distanceTravelled;
	
	/// <summary>
	/// One entry of the "Checkpoints" array. Its data stays in use until distance travelled passes
	/// distanceRangeEnd.
	/// </summary>
	public class CheckpointData : IJSONEntity
	{
		public int index;
		public int distanceRangeEnd;
		
		// Obstacles
		public List<int> distancesBetweenObstacles;
		
		public List<float> groupTypePercentages;
		public List<float> singleVSGroupPercentages;
		
		// Single obstacles
		public List<float> singleobstacleTypePercentages;
		public List<SingleObstacles.SingleObstacleTypeStruct> singleObstacleData;
		
		public CheckpointData() { }
		
        public void PopulateFromJSON(JSONWrapper json)
		{
			// Falls back to -1 when the key is absent. Only the position in the array decides
			// checkpoint order.
			index = json.GetInt("Checkpoint", -1);
			distanceRangeEnd = json.GetInt("RangeEnd", 0);
			
			// Obstacle Distances
			json.GetList("ObstacleDistances", ref distancesBetweenObstacles);
			// Turned into running totals, for example [10, 0, 5] becomes [10, 0, 15].
			CumulativeDistributionFunction(ref distancesBetweenObstacles);
			
			// Single Obstacles
			SingleObstacles singleObstacles = new SingleObstacles();
			// The nested object gets its own wrapper. Its per-type chances are accumulated and
			// then shared with this checkpoint, in the same index order as singleObstacleData.
			singleObstacles.PopulateFromJSON(new JSONWrapper((System.Collections.IDictionary)json.data["SingleObstacles"]));
			CumulativeDistributionFunction(ref singleObstacles.singleobstacleTypePercentages);
			singleobstacleTypePercentages = singleObstacles.singleobstacleTypePercentages;
			singleObstacleData = singleObstacles.obstacles;
			
			// Group obstacles
			json.GetList("GroupObstacles", ref groupTypePercentages);
			// Group chances are accumulated as well. GenerationSingleVSGroup, read next, stays
			// exactly as read.
			CumulativeDistributionFunction(ref groupTypePercentages);
			
			// Generation between them
			json.GetList("GenerationSingleVSGroup", ref singleVSGroupPercentages);
		}
	}
	
	/// <summary>
	/// Speed-up rules applied by GetCurrentCheckpoint.
	/// </summary>
	public class Wolfspeed : IJSONEntity
	{
		public int playerModificationPerCheckpoints;
		public float increaseSpeedPercentage;
		public float maxWolfSpeed;
		
		public Wolfspeed() { }
		
        public void PopulateFromJSON(JSONWrapper json)
		{
			// Used as a modulus over the checkpoint index. With the -1 fallback the remainder is
			// always 0, so speed would rise at every checkpoint.
			playerModificationPerCheckpoints = json.GetInt("IncreaseSpeedPerCheckpoint", -1);
			increaseSpeedPercentage = json.GetFloat("IncreaseSpeedPercentage", 0);
			maxWolfSpeed = json.GetFloat("MaxWolfSpeed", 0);
		}
	}
	
	/// <summary>
	/// The four counts are the wolf's upgrade levels. PopulateFromJSON needs them already set when
	/// it runs.
	/// </summary>
	public class Powerups : IJSONEntity
	{
		private int shield;
		private int autopilot;
		private int multiplier;
		private int magnet;
		
		// Total percentage to generate a powerup
		public List<float> totalPowerupProbabilityArray;
		// After knowing that it should generate something if we generate something specific (if this is not shield, then shield!)
		public List<float> individualPowerupProbabilityArray;
		
		public float[] powerupTimes;
		
		public class Poweruptype : IJSONEntity
		{
			public List<int> shieldUpgradeableTimes;
			public List<int> moonpathUpgradeableTimes;
			public List<int> multiplierUpgradeableTimes;
			public List<int> magnetUpgradeableTimes;
			
			public Poweruptype() {}
			
	        public void PopulateFromJSON(JSONWrapper json)
			{
				json.Get("ShadowShieldUpgrade", ref shieldUpgradeableTimes);
				json.Get("MoonPathUpgrade", ref moonpathUpgradeableTimes);
				json.Get("MultiplierUpgrade", ref multiplierUpgradeableTimes);
				json.Get("SuperSense", ref magnetUpgradeableTimes);
			}
		}
		
		private Poweruptype poweruptypes;
		private int _powerupWaypointLength;
		
		public Powerups() : this(0, 0, 0, 0) {} 
		public Powerups(int shield, int autopilot, int multiplier, int magnet) {
			this.shield = shield;
			this.autopilot = autopilot;
			this.multiplier = multiplier;
			this.magnet = magnet;
		}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			// Get how many upgrades have happened
			int amountOfUpgrades = shield+autopilot+multiplier+magnet;
			
			// Total probability that is going to generate
			json.Get("ChangeOfPowerUpGeneration", ref totalPowerupProbabilityArray);

			// Individual probability
			individualPowerupProbabilityArray = new List<float>();
			// Each share is that upgrade's percentage of all upgrades, for example (1,1,1,1) gives
			// 25 each and, once accumulated, 25, 50, 75, 100. If all four counts are zero, every
			// share is NaN.
			individualPowerupProbabilityArray.Add(shield * 100f / amountOfUpgrades);
			individualPowerupProbabilityArray.Add(autopilot * 100f / amountOfUpgrades);
			individualPowerupProbabilityArray.Add(multiplier * 100f / amountOfUpgrades);
			individualPowerupProbabilityArray.Add(magnet * 100f / amountOfUpgrades);

			// Looked up here because ReadJson runs before Start assigns the collectionmanager
			// field.
			CollectionManager cm = (CollectionManager)FindObjectOfType(typeof(CollectionManager));
			
			if (cm != null) {
				// Only the first cm.powerups.Length shares are accumulated. A length of 0
				// accumulates all four, and without a CollectionManager the plain shares are kept.
				CumulativeDistributionFunction(ref individualPowerupProbabilityArray, cm.powerups.Length);
			}
			// Powerup group
			int minLength = json.GetInt("WaypointLength", -1);
			int amountOfDecreaseOnUpgrade = json.GetInt("WaypointLengthDecreaseBy", -1);
			// Each upgrade shortens the power-up group. For example, length 10, decrease 1 and 4
			// upgrades give 6 waypoints.
			_powerupWaypointLength = minLength - (amountOfUpgrades * amountOfDecreaseOnUpgrade);
			
			// Arrays of array
			json.Get<Poweruptype>("Types", ref poweruptypes);
			
			// Get the time of each powerup for its upgrade level
			powerupTimes = new float[4];
			// Each upgrade count indexes its own time list, so a count must be below that list's
			// length. Slots 0 to 3 are shield, autopilot, multiplier and magnet, in constructor
			// order.
			powerupTimes[0] = poweruptypes.shieldUpgradeableTimes[shield];
			powerupTimes[1] = poweruptypes.moonpathUpgradeableTimes[autopilot];
			powerupTimes[2] = poweruptypes.multiplierUpgradeableTimes[multiplier];
			powerupTimes[3] = poweruptypes.magnetUpgradeableTimes[magnet];
		}
		
		public int amountOfWayPointsInPowerupGroup { get { return _powerupWaypointLength; } }
	}
	
	/// <summary>
	/// Builds both lists in a fixed order: Jump, Duck, WalkableH1D1, WalkableH1D2, Avoidable,
	/// Smashable, Stealth, WalkableH2D1, WalkableH2D2. An index into either list identifies the
	/// type.
	/// </summary>
	public class SingleObstacles : IJSONEntity
	{
		public List<SingleObstacleTypeStruct> obstacles;
		public List<float> singleobstacleTypePercentages;

		public class SingleObstacleTypeStruct : IJSONEntity
		{
			public float obstacleGenerationPercentage;
			
			public float scentGenerationPercentage;
			public List<int> scentRange;
			
			public SingleObstacleTypeStruct() {
				obstacleGenerationPercentage = 0;
				
				scentGenerationPercentage = 0;
				scentRange = new List<int>();
			}
			
	        public void PopulateFromJSON(JSONWrapper json)
			{
				// Missing chances and probabilities fall back to -1.
				obstacleGenerationPercentage = json.GetFloat("GenerationChance", -1);
				
				scentGenerationPercentage = json.GetFloat("ScentProbability", -1);
				json.Get("ScentRange", ref scentRange);
			}
		}
		
		public SingleObstacles() {}
		
        public void PopulateFromJSON(JSONWrapper json)
		{
			obstacles = new List<SingleObstacleTypeStruct>();
			singleobstacleTypePercentages = new List<float>();
			
			obstacles = new List<SingleObstacleTypeStruct>();
			singleobstacleTypePercentages = new List<float>();

			// A new object is made before each key so that every list entry is a separate instance
			// instead of nine references to one object.
			SingleObstacleTypeStruct obstacle = new SingleObstacleTypeStruct();
			
			//JUMP
			json.Get("Jump", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
			
			//DUCK
			obstacle = new SingleObstacleTypeStruct();
			json.Get("Duck", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);

			//WALKAVIAIBLE_H1_D1
			obstacle = new SingleObstacleTypeStruct();
			json.Get("WalkableH1D1", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
			
			//WALKAVIAIBLE_H1_D2
			obstacle = new SingleObstacleTypeStruct();
			json.Get("WalkableH1D2", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);

			//AVOIDABLE
			obstacle = new SingleObstacleTypeStruct();
			json.Get("Avoidable", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
			
			//SMASHABLE
			obstacle = new SingleObstacleTypeStruct();
			json.Get("Smashable", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
			
			//STEALTH
			obstacle = new SingleObstacleTypeStruct();
			json.Get("Stealth", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);

			//WALKAVIAIBLE_H2_D1
			obstacle = new SingleObstacleTypeStruct();
			json.Get("WalkableH2D1", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
			
			//WALKAVIAIBLE_H2_D2
			obstacle = new SingleObstacleTypeStruct();
			json.Get("WalkableH2D2", ref obstacle);
			obstacles.Add(obstacle);
			singleobstacleTypePercentages.Add(obstacle.obstacleGenerationPercentage);
		}
	}

	// Singleton instance of the Main controller.
	public new static GameManagerEndless Instance {
		get { return _instance; }
	}
	
#region Unity Methods
	
	// Awake is called when the script instance is being loaded.
	// Setup the singleton instance.
	protected override void Awake()
	{
		// base.Awake sets the base singleton, and this line sets the endless one.
		base.Awake();
		_instance = this;
	}
	
	// This function is called when the MonoBehaviour will be destroyed.
	// Destroy the singleton instance.
	protected override void OnDestroy()
	{
		// The base call also unsubscribes from the pause event before both singletons are cleared.
		base.OnDestroy();
		_instance = null;
	}

	// Destroy the singleton instance.
	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();
		_instance = null;
	}

	#endregion

    public float distanceTravelled
    {
        get { return _distanceTravelled; }
        set { _distanceTravelled = value; }
    }
	
	/// <summary>
	/// base.Start must run first, because it sets the score, audio manager and particles that the
	/// rest of this method uses.
	/// </summary>
	public override void Start() {
		// Call back to parent
		base.Start();

		// Register level start
		if (ZenraRaManager.Instance != null) { ZenraRaManager.Instance.GameLevelStarted(ZenraRaManager.LevelType.Endless); }

		LightsettingsManager lm = (LightsettingsManager)FindObjectOfType(typeof(LightsettingsManager));
		if (lm != null) { lm.Loading(); }

		// Prefab used when there is no score data to name a wolf.
		string prefabname = "Rhydian_Geo";
		
		
		// Call score level to assign score vars
		if (score != null) {
			// The wolf's JSON entry is looked up by the score's wolf ID, and its "prefabname"
			// later picks the prefab to load.
			JSONNode node = ZenraRaManager.Instance.WolfPackManager.WolfDataJSON[score.WolfID];
			
			// Wolfstats
			wolfdata = ZenraRaManager.Instance.WolfPackManager.GetWolfAttributes(score.WolfID);
			
			
			// Life
			playerLife = score.Lives; if (playerLife == 0) { playerLife = 3; } // No lives saved? 3!
			
			// Instance player from wolfpack data
			prefabname = (string)node["prefabname"];
		}
		
		// Instantiate wolf 
		if(player != null)
		{
			// Any existing player is removed at once, so only the newly instantiated wolf remains.
			DestroyImmediate(player.gameObject);
		}
		// Loads "Wolves/" plus the prefab name from Resources. The prefab must carry a Player
		// component.
		player = ((GameObject)Instantiate(Resources.Load("Wolves/"+prefabname))).GetComponent<Player>();

		// Check for any transforms to update
		wolfparticles.target = player.transform; // Update particles target
		// Every holder of the old player's transform is pointed at the new one.
		CameraControl.Instance.target = player.transform; // Update camera target
		
		// Follow objects are matched by name. An object whose name holds both "[Wolf]" and
		// "[Camera]" ends up following the camera.
		FollowTransform[] followts = (FollowTransform[])FindObjectsOfType(typeof(FollowTransform));
		foreach (FollowTransform ft in followts) {
			if (ft.gameObject.name.IndexOf("[Wolf]") > -1)
				ft.target = player.transform;
			
			if (ft.gameObject.name.IndexOf("[Camera]") > -1)
				ft.target = CameraControl.Instance.gameObject.transform;
		}
		
		// Get the json
		ReadJson();
		
		// Get Obstacle manager
		obstaclemanager = (ObstacleManager)FindObjectOfType(typeof(ObstacleManager));
		
		// ReadJson has already run, so the checkpoint, power-up and lane-swap values are set
		// before each manager's Loading.
		if (obstaclemanager != null) {
			obstaclemanager.Loading();
		}
		
		// Get generator
		lanesmanager = (LanesManagerEndless)FindObjectOfType(typeof(LanesManagerEndless)); // Lanes Manager
		if (lanesmanager != null) {
			lanesmanager.Loading();
		}
		
		// Get collection manager
		collectionmanager = (CollectionManager)FindObjectOfType(typeof(CollectionManager)); // Collection Manager
		if (collectionmanager != null) {
			collectionmanager.Loading();
		}
		
		// Get the AudioManager
		if (audiomanager != null) {
			// The audio manager was found in base.Start. The player's own Loading is the last
			// call.
			audiomanager.Loading();
		}

		// Get the player
		player.Loading();
	}
	
	void Update() {
		// Skips frames while no player exists.
		if(player == null)
			return;
		
		// For example, z 150 with offset 20 gives 130, and the score receives 130 after truncation
		// to int.
		_distanceTravelled = player.transform.position.z - distanceOffset;
		if (score != null) { score.UpdateDistance((int)_distanceTravelled); }
	}
	
	public void SaveDistance() {
		// Passes the raw z position, not the offset distance. It is reached through
		// GameManager.SaveEndgameValues.
		distanceGlasswall.SaveBestDistance(player.transform.position.z);
	}
	
	
	/// <summary>
	/// Advances at most one checkpoint per call, so a large jump in distance takes several calls to
	/// catch up.
	/// </summary>
	public CheckpointData GetCurrentCheckpoint() {
		if (checkpointIndex < checkpointArray.Length) {
			if (_distanceTravelled > checkpointArray[checkpointIndex].distanceRangeEnd) {
				checkpointIndex++;
				
				// Example: with a modulus of 2, speed rises on reaching checkpoints 2, 4 and so
				// on. At 5 percent, runspeed 10 becomes 10.5, capped at maxWolfSpeed.
				if (checkpointIndex % wolfspeed.playerModificationPerCheckpoints == 0) {
					player.runspeed += player.runspeed * wolfspeed.increaseSpeedPercentage/100.0f;
					player.runspeed = Mathf.Min(player.runspeed, wolfspeed.maxWolfSpeed);
				}
				
				
			}
		}
		
		// Past the last checkpoint its data stays in use.
		return checkpointArray[Mathf.Min((int)checkpointIndex, checkpointArray.Length - 1)];
	}


	
	// Json file for gamelogic
	private Wolfspeed wolfspeed;
	#region Json & Calculations
	/// <summary>
	/// Reads the game-generation json file and initializes every GenerationController variable.
	/// </summary>
	private void ReadJson() 
	{	
		// jsonFile must be assigned, because every generation value comes from it.
		JSONWrapper json = new JSONWrapper(jsonFile.text);
		
        //Create data classes and get items from json
        List<CheckpointData> checkpoint = new List<CheckpointData>();
		json.Get("Checkpoints", ref checkpoint);
		// Array order is the checkpoint order that GetCurrentCheckpoint walks.
		checkpointArray = checkpoint.ToArray();

		json.Get("Wolfspeed", ref wolfspeed);
		
		// Upgrade counts come from the wolf's attributes. Without wolf data, (1,1,1,1) gives each
		// power-up an equal 25 percent share.
		if (wolfdata != null) {
			powerups = new Powerups(wolfdata.totalValues.shield, wolfdata.totalValues.autopilot, wolfdata.totalValues.scentMultiplier, wolfdata.totalValues.scentMagnet); 
		} else { 
        	powerups = new Powerups(1,1,1,1); 
		}
        // The counts were set by the constructor before this section is read, because
        // Powerups.PopulateFromJSON uses them.
        json.Get("Power-ups", ref powerups);
		
		// Swipe controls
		JSONWrapper laneSwap = new JSONWrapper((System.Collections.IDictionary)json.data["Laneswap"]);
		// Written through the base singleton, which is this object after Awake. A missing key
		// gives -1.
		GameManager.Instance.castRayUpBy 		= laneSwap.GetFloat("CastRayUpBy"	, -1);
		GameManager.Instance.castRayDownBy 		= laneSwap.GetFloat("CastRayDownBy"	, -1);
		
	}
	
	/// <summary>
	/// Turns a list into running totals in place. The length limits how many entries are processed,
	/// and 0 means the whole list. Entries of zero or less keep their value but still add to the
	/// sum, for example [20, 0, 30, 50] becomes [20, 0, 50, 100].
	/// </summary>
	private static void CumulativeDistributionFunction(ref List<float> array, int length = 0) {
		int arrayLength = length;
		
		if (length == 0) {
			arrayLength = array.Count;
		}
		
		float summation = 0;
		for (int i=0; i<arrayLength; ++i) {
			summation += array[i];
			if (array[i] > 0) {
				array[i] = summation; //store result in-place	
			}
		}
	}
	/// <summary>
	/// Integer version of the running-total routine, used for obstacle distances.
	/// </summary>
	private static void CumulativeDistributionFunction(ref List<int> array) {
        int arrayLength = array.Count;
		int summation = 0;
		for (int i=0; i<arrayLength; ++i) {
			summation += array[i];
			if (array[i] > 0) {
				array[i] = summation; //store result in-place	
			}
		}
	}
	
	#endregion
}
