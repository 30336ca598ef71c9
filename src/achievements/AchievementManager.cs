/*
 * Scene singleton that owns the shared task list and the achievements built from it, and changes
 * task values by task name. Init must be called once after the inspector lists are set: it
 * initialises each achievement and attaches every task whose name appears in that achievement's
 * taskNames. AddValue and SetValue change a task and then run CheckAchievements, which tests each
 * achievement not yet awarded and raises AchievementCompleteEvent for each one that now passes.
 * TestValue, ResetTask and ResetTasks change tasks without checking achievements.
 */
using UnityEngine;
using System.Collections.Generic;

namespace achievements
{
	public class AchievementManager : MonoBehaviour
	{
		public delegate void AchievementCompleteDelegate (Achievement achievement);
		/// <summary>
		/// Handlers receive the achievement that has just passed TestTasks inside
		/// CheckAchievements.
		/// </summary>
		public event AchievementCompleteDelegate AchievementCompleteEvent;
		
		public enum ActivationType
		{
			GREATER_THAN_OR_EQUAL,
			GREATER_THAN,
			LESS_THAN,
			EQUAL_TO
		}
	
		/// <summary>
		/// Prefixes for PlayerPrefs keys; Achievement and Task append their own names to these.
		/// </summary>
		public const string ACHIEVEMENT = "ACH-COMPLETE_";
		public const string ACHIEVEMENT_TASK = "ACH-TASK_";


		public List<Task> tasks;

		[Space (20)]
		public List<Achievement> achievements;
	
		//avoid multple instances of this class -> may be overkill	
		static AchievementManager _instance;
		/// <summary>
		/// If Awake has not set the instance yet, the first access searches the scene and keeps the
		/// found GameObject across scene loads. It returns null with a warning when there is none.
		/// </summary>
		public static AchievementManager Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType (typeof(AchievementManager)) as AchievementManager;
            
					if (_instance != null) {
						DontDestroyOnLoad (_instance.gameObject);
					} else {
						Debug.LogWarning ("(AchievementManager) Cound not find the AchievementManager GameObject.");
					}
				}
        
				return _instance;
			}   
		}
	
		void Awake ()
		{
			if (_instance == null) {
				_instance = this;
				DontDestroyOnLoad (this);
			} else if (this != _instance) {
				// A second manager destroys its whole GameObject, so the first instance stays the
				// only one.
				Destroy (this.gameObject);
			}
		}

	
		public void Init ()
		{
			//for each achievement, 
			foreach (Achievement achievement in achievements) {
 
			//initialize it
				achievement.Init ();
	
				//loop the taskenames and get a preloaded task, and add it to achievement
				List<string> taskNames = achievement.taskNames;
				foreach (string name in taskNames) {
					// Task objects are shared, so a task named by several achievements is added to
					// each of them. Each AddTask calls Init again, which resets the value and
					// reloads it from PlayerPrefs.
					foreach (Task task in tasks) {
						if (task.Name == name) {
							achievement.AddTask (task);
						}
					}
				}
			}
		}

		public void AddValue (string taskName, int value)
		{
			Debug.Log ("♦ (AchievementManager) AddValue: " + taskName + ":" + value);
			
			Task task = ReturnTask (taskName);
			
			if (task != null) {
				task.Value = task.Value + value;
			}
			
			// Runs even when no task has that name, so achievements are still checked.
			CheckAchievements ();
		}

		public void SetValue (string taskName, int value)
		{
			Debug.Log ("♦ (AchievementManager) SetValue: " + taskName + ":" + value);
			
			Task task = ReturnTask (taskName);
			
			if (task != null) {
				task.Value = value;
			}
			
			CheckAchievements (); 
		}

		public void TestValue (string taskName, int value)
		{
			Task task = ReturnTask (taskName);
	
			// Same change as AddValue, but achievements are not checked afterwards.
			if (task != null) {
				task.Value = task.Value + value;
			}
		}
	
		public int GetValue (string taskName)
		{
			Task task = ReturnTask (taskName);
			
			if (task != null) {
				return task.Value;
			}
			
			// A result of -1 means that no task has that name.
			return -1;
		}

		public void CheckAchievements ()
		{
			foreach (Achievement achievement in achievements) {
				// Awarded is tested first, so achievements that are already awarded never reach
				// TestTasks, and the side effects of their tasks' IsComplete do not run.
				if (!achievement.Awarded && achievement.TestTasks ()) {
					string name = achievement.Name;
					Debug.Log ("♦ (AchievementManager) Achievement Complete: " + name);
					
					if (AchievementCompleteEvent != null) {
						AchievementCompleteEvent (achievement);
					}	
				}
			}
		}
	
		public void ResetTask (string taskName)
		{
			Task task = ReturnTask (taskName);
			
			if (task != null) {
				task.Reset ();
			}
		}
		
		public void ResetTasks ()
		{
			foreach (Task task in tasks) {
				task.Reset ();
			}
		}

		Task ReturnTask (string taskName)
		{
			//get the preloaded task, and add it to achievement
			foreach (Task task in tasks) {
				// The first task with a matching name wins.
				if (task.Name == taskName) {
					return task;
				}
			}
			
			Debug.Log ("♦ (AchievementManager) Task not found: " + taskName);
			return null;
		}
			
	}
}
