/*
 * Holds one achievement made of several tasks and keeps whether it has been awarded in
 * PlayerPrefs. Init must run before TestTasks, because it builds the storage key from the
 * ACHIEVEMENT prefix plus the name and reloads any award already stored. AddTask appends a task
 * and initialises it. TestTasks marks the achievement awarded only when every attached task
 * reports complete, and then saves the award.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace achievements
{
	[Serializable]
	public class Achievement
	{ 
		[SerializeField]
		private string _name;
		public string Name { get { return _name; } private set { _name = value; } }
		
		[SerializeField]
		private int _idTest;
		public int IDTest { get { return _idTest; } private set { _idTest = value; } }
		
		[SerializeField]
		private int _idStage;
		public int IDStage { get { return _idStage; } private set { _idStage = value; } }
		
		[SerializeField]
		private int _idLive;
		public int IDLive { get { return _idLive; } private set { _idLive = value; } }
		
		/// <summary>
		/// Filled in the inspector; AchievementManager.Init turns these names into Task objects
		/// through AddTask.
		/// </summary>
		public List<string> taskNames; 
		public List<Task> Tasks { get; private set; }
		private string _playerPrefsKey;
		public bool Awarded { get; set; }
		
		public Achievement ()
		{
			Tasks = new List<Task> ();
		}

		public void Init ()
		{
			_playerPrefsKey = AchievementManager.ACHIEVEMENT + Name;	
			CheckPlayerPrefs ();
		}

		public void AddTask (Task task)
		{	
			Tasks.Add (task);	
			task.Init ();
		}
		
		public bool TestTasks ()
		{
			int taskCount = Tasks.Count;
			int taskCompleteCount = 0;
			
			// IsComplete is called on every task, even after one has failed, and each call can
			// change that task's value.
			foreach (Task task in Tasks) {
				if (task.IsComplete ()) {
					taskCompleteCount++;
				}
			}
			
			// With no tasks attached, 0 equals 0, so an empty achievement counts as awarded on its
			// first test.
			Awarded = (taskCompleteCount == taskCount);
			
			if (Awarded) {
				SaveToPlayerPrefs ();
			}
			
			return Awarded;
		}
		
		private void CheckPlayerPrefs ()
		{
			// the achievement has already been awarded for this user, get the information from playerPrefs.  
			if (PlayerPrefs.HasKey (_playerPrefsKey)) {			
				int awardValue = PlayerPrefs.GetInt (_playerPrefsKey);
				// Convert.ToBoolean turns a stored 1 into true and 0 into false.
				Awarded = Convert.ToBoolean (awardValue);
			}
		}
		
		private void SaveToPlayerPrefs ()
		{
			PlayerPrefs.SetInt (_playerPrefsKey, Convert.ToInt32 (Awarded));
		}
	}
}
