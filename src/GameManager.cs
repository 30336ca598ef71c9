using UnityEngine;
using System;

using zenrara;

/// <summary>
/// 	Game controller. It will be instanced in the when the scene awakes.
/// 	Its other methods will be called and tracked by Main.cs
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// When left unassigned, Start looks it up in the scene; the endless manager always replaces it
	/// with a freshly instantiated wolf.
	/// </summary>
	public Player player;
	
#region Public variables
	
	[HideInInspector] public ShadowrunnerAudio audiomanager;
	[HideInInspector] public LanesManager lanesmanager;
	[HideInInspector] public LevelScoreData score;
	[HideInInspector] public Wolfparticles wolfparticles;
	
	public int playerLife = 3;
	//Reference fields used for the lane switching raycasts
	[HideInInspector] public float castRayUpBy = 0.1f;
	[HideInInspector] public float castRayDownBy = 1.3f;
	
#endregion
	
	// Singleton instance of the Main controller.
	private static GameManager _instance;
	public static GameManager Instance { get { return _instance; } }
	
#region Unity Methods
	
	// Awake is called when the script instance is being loaded.
	// Setup the singleton instance.
	protected virtual void Awake()
	{
		// Each subclass Awake calls this first, so the base Instance and the subclass Instance
		// point to the same object.
		_instance = this;
	}
	
	// This function is called when the MonoBehaviour will be destroyed.
	// Destroy the singleton instance.
	protected virtual void OnDestroy()
	{
		RemoveEventListeners();
		_instance = null;
	}

	// Destroy the singleton instance.
	protected virtual void OnApplicationQuit()
	{
		_instance = null;
	}
	
#endregion
	
	// Called after Awake from Main when the scene has all the object instanced.
	// At this game controller level, only subscription to events in the UI Manager;
	// this script is not a behaviour that is meant for any method call from other scripts.
	public virtual void Start() 
	{		
		// Get the AudioManager. Called in the GameManager so that all editors can inherit from this.
		audiomanager = (ShadowrunnerAudio)FindObjectOfType(typeof(ShadowrunnerAudio));
		
		// Find Player
		if (player == null) {
			player = (Player)FindObjectOfType(typeof(Player));			
		}
		
		// Instance particles object
		wolfparticles = Instantiate(Resources.Load("Gameobjects/WolfParticles", typeof(Wolfparticles))) as Wolfparticles;
		// Depends on player being set above; Start throws if the scene has no Player.
		wolfparticles.target = player.transform;
		
		// Register UI events
        if (ZenraRaManager.Instance != null) { 
			// Get score data
			score = ZenraRaManager.Instance.LevelScoreData;
			
       		// Register game pause/unpause
        	ZenraRaManager.Instance.PauseEvent += PauseGame;
        }
	}
	
	/// <summary>
	/// Updates the bones count by one.
	/// </summary>
	public void UpdateBones() {
		if (score != null) { score.UpdateBones(1); }
	}
	
	/// <summary>
	/// Updates the scents. Called by Player.cs when a scent npc is collected
	/// </summary>
	public void UpdateScents(int multiplier = 1) {
		if (score != null) { score.UpdateScents(1*multiplier); }
	}
	
	/// <summary>
	/// Updates the jump. Called by Player.cs when a Jump is performed
	/// </summary>
	public void UpdateJump() {
		if (score != null) { score.UpdateJumps(); }
	}
	
	/// <summary>
	/// Updates the smash. Called by Player.cs when a Smash is performed
	/// </summary>
	public void UpdateSmash() {
		if (score != null) { score.UpdateSmashes(); }
	}
	
	/// <summary>
	/// Updates the life. Called by Player.cs when a player collides with an obstacle. 
	/// Data is saved in the levelScoredata, updated through UI and playerLife is updated
	/// </summary>
	public void UpdateLife(Player player) {

		// Hits while invincible or not under player control cost no life and play no sound.
		if (player.playerIsInvincible || !player.isPlayerControlled)
		{
			return;
		}

		if (score != null) {
			// When score data exists, the life count comes from it rather than from local
			// decrement, so both stay in step.
			score.UpdateLives(); playerLife = score.Lives;
			if(Instance.audiomanager != null && !Globals.isTutorial)
			{
				Instance.audiomanager.loseLife();
			}
		}
		else {
			// Without score data, playerLife is the only record and may go below zero; nothing
			// here clamps it.
			playerLife -= 1;
		}
        
        
	}

	public void ShowDeathReasonPopup() {
		if (ZenraRaManager.Instance == null) return;

		// Only endless runs get a death tooltip; in story levels this method does nothing.
		if (GameManagerEndless.Instance != null) {
			zenrara.ZenraRaManager.TutorialType tooltipType;
			
			switch (GameManagerEndless.Instance.showTooltipForObstacletype) {
				case Obstacle.Type.Duck: 
					tooltipType = zenrara.ZenraRaManager.TutorialType.Duck;
					break;
				case Obstacle.Type.Jump:
				// Both walk-over heights with depth one or two are taught as jumps.
				case Obstacle.Type.WalkOverH1D1:
				case Obstacle.Type.WalkOverH1D2:
					tooltipType = zenrara.ZenraRaManager.TutorialType.Jump;
					break;
				case Obstacle.Type.Smashable:
					tooltipType = zenrara.ZenraRaManager.TutorialType.Smash;
					break;
				// Any other obstacle type, including Avoidable and Stealth, falls back to the move
				// tooltip.
				default :
					tooltipType = zenrara.ZenraRaManager.TutorialType.Move;
					break;
			}
			
			ZenraRaManager.Instance.GameShowDeathPopup(tooltipType);
		}
	}
	
	/// <summary>
	/// Saves the end game values. Called by TriggerGlaswall.cs when a Glaswall is hit and Player.cs when a player life is zero
	/// </summary>
	public void SaveEndgameValues() {
		if (GameManagerEndless.Instance != null) { GameManagerEndless.Instance.SaveDistance(); }
		if (GameManagerStory.Instance != null) { GameManagerStory.Instance.SaveDistancePercentage(); }
	}

	public void CallUIGameComplete() {
		if (ZenraRaManager.Instance == null)
			return;

		// Guards against repeated triggers at the level end; once set it never resets for this
		// instance, so the complete screen shows only once.
		if (hasBeenCalled)
		{
			return;
		}

		hasBeenCalled = true;
		
        /* if endless */ 
        if (GameManagerEndless.Instance != null) { 
			
            ZenraRaManager.Instance.GameLevelComplete(0); 
        }
		else if (GameManagerStory.Instance != null) {
			// Rounding means 99.5 percent or more counts as 100 and finishes the tutorial.
			int perc = Mathf.RoundToInt(GameManagerStory.Instance.percentageOfLevelDone);
			if(perc == 100 && Globals.isTutorial)
			{
				Globals.tutorialFinished = true;
			}
			ZenraRaManager.Instance.GameLevelComplete(perc);
		}
		
	}
	
	
	private bool hasBeenCalled;
	
	/// <summary>
	/// 	Removes any listeners for the events of the ui manager
	/// </summary>
	private void RemoveEventListeners()
	{		
		// UI events
        if (ZenraRaManager.Instance != null) { 
        	ZenraRaManager.Instance.PauseEvent -= PauseGame;
        }
	}

	/// <summary>
	/// 	Pause or resume the game.
	/// </summary>
	/// <param name='isPaused'>
	/// 	If <c>true</c> the game will be paused; otherwise, the game will be resumed.
	/// </param>
	private void PauseGame(bool isPaused) {
		if (audiomanager != null) { 
			if(isPaused){
				audiomanager.SetMuteMusic(true);
			}else{
				audiomanager.SetMuteMusic(false);
			}
		}
		// Pausing stops all time-scaled motion, including Update-driven distance changes; music is
		// muted separately because audio ignores timeScale.
		Time.timeScale = (isPaused ? 0 : 1);
	}

}
