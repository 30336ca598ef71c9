using UnityEngine;
using zenrara;

public class GameManagerStory : GameManager
{
	public enum StoryMode { None, Race, Chase, Follow, Escape, Explore };
	
	private static GameManagerStory _instance;
	
	public StoryMode storymode;
	
	private float npcspeed;
	private int npclane;
	
	public GameObject npc;
	
	private float playerStartPosition;
	private float levelEndPosition;
	
	// Singleton instance of the Main controller.
	public new static GameManagerStory Instance { get { return _instance; } }
	
	private float _percentageOfLevelDone = -1;
	public float percentageOfLevelDone { 
		get {
			if (_percentageOfLevelDone == -1) { SaveDistancePercentage(); }
			return _percentageOfLevelDone; 
		} 
		set {
			_percentageOfLevelDone = value;
		}
	}
	
	#region Unity Methods
	
	// Awake is called when the script instance is being loaded.
	// Setup the singleton instance.
	protected override void Awake()
	{
		base.Awake();
		_instance = this;
	}
	
	// This function is called when the MonoBehaviour will be destroyed.
	// Destroy the singleton instance.
	protected override void OnDestroy()
	{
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
	
	public override void Start() {
		// Hack: DOnt like instancing script only to remove them right away!?
		if (npc != null) { 
			Player npccomponent = npc.GetComponent<Player>(); 
			if (npccomponent != null) { 
				npcspeed = npccomponent.runspeed; npclane = npccomponent.currentLane; 
				DestroyImmediate(npccomponent); 
			}
		}

		// Call back to parent
		base.Start();

		
		// Check for any transforms to update
		FollowTransform[] followts = (FollowTransform[])FindObjectsOfType(typeof(FollowTransform));
		foreach (FollowTransform ft in followts) {
			if (ft.gameObject.name.IndexOf("[Wolf]") > -1)
				ft.target = player.transform;
			
			if (ft.gameObject.name.IndexOf("[Camera]") > -1)
				ft.target = CameraControl.Instance.gameObject.transform;
		}
		
		// Get generator
		lanesmanager = (LanesManagerStory)FindObjectOfType(typeof(LanesManagerStory)); // Lanes Manager
		if (lanesmanager != null) {
			lanesmanager.Loading(); 
		}
		
		// Get the AudioManager
		if (audiomanager != null) {
			audiomanager.Loading();
		}

		// Get the player
		player.Loading();
		
		playerStartPosition = player.gameObject.transform.position.z;
		TriggerLevelEnd levelEnd = (TriggerLevelEnd)FindObjectOfType(typeof(TriggerLevelEnd));
		// Requires a TriggerLevelEnd in the scene; without one this throws.
		levelEndPosition = levelEnd.transform.position.z;
		
		
		//level types
		ZenraRaManager.LevelType levelType = ZenraRaManager.LevelType.Explore;
		
		// Setup NPC
		if (npc != null) {
			//story Mode initial v ariable sets correct mode, init some varisbles dependen, etc
			if (npc.GetComponent<Van>() != null)
			{
				storymode = StoryMode.Follow;
			}
			
			switch (storymode) {
			case StoryMode.Race:
				levelType = ZenraRaManager.LevelType.Race;
				NPCChase r = npc.AddComponent<NPCChase>();
				r.maxSpeed = npcspeed;
				r.runspeed = npcspeed;
				r.currentLane = npclane;
				break;
			case StoryMode.Chase:
				levelType = ZenraRaManager.LevelType.Chase;
				NPCChase c = npc.AddComponent<NPCChase>();
				c.runspeed = npcspeed;
				c.currentLane = npclane;
				break;
			case StoryMode.Follow:
				levelType = ZenraRaManager.LevelType.Follow;
				Van v = npc.GetComponent<Van>();
				// The van starts moving half a second after load, giving the player a head start
				// before it drives off.
				this.DoAfterSeconds(0.5f, delegate {
					v.enabled = true;
				});
				break;
			case StoryMode.Escape:
				levelType = ZenraRaManager.LevelType.Escape;
				NPCFollow e = npc.AddComponent<NPCFollow>();
				e.maxSpeed = npcspeed;
				e.runspeed = npcspeed;
				e.currentLane = npclane;
				e.followtype = NPCFollow.FollowType.Flashlight;
				break;
			}
			
		}

		if (Globals.isTutorial) {
			// Tutorials give 100 lives so the player cannot fail out.
			playerLife = 100;
			if(score != null){
				score.Lives = playerLife;
			}
		}
			
		// Register level start
		if (ZenraRaManager.Instance != null) { ZenraRaManager.Instance.GameLevelStarted(levelType); }
	}
	
	public void SaveDistancePercentage() {
		
		float pos = player.gameObject.transform.position.z;
		// Positions within one unit of the end count as done, so the run reaches exactly 100
		// percent.
		pos = Mathf.Min(pos, levelEndPosition);
		if(pos > levelEndPosition-1)
		{
			pos = levelEndPosition;
		}
		
		float length = levelEndPosition-playerStartPosition;
		float completed = length-(levelEndPosition-pos);
		
		
		// E.g. start 0, end 200, wolf at 50 gives 25 percent. A level whose end equals its start
		// divides by zero.
		_percentageOfLevelDone = (completed*100.0f)/length;
		
		Debug.Log("Percentage of level done: "+_percentageOfLevelDone);
	}
}
