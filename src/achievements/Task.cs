/*
 * One named integer counter that is compared with an activation value using the chosen
 * ActivationType. The value is kept in PlayerPrefs under the ACHIEVEMENT_TASK prefix plus the
 * name. Init first resets to the initial value and then loads any saved value unless the task is
 * OneTime. Every assignment to Value saves it when it differs from the initial value.
 */
using System;
using UnityEngine;
using achievements;

namespace achievements
{
	[Serializable]
	public class Task
	{
		[SerializeField]
		private string _name;
		public string Name { get { return _name; } private set { _name = value; } }
		
		[SerializeField]
		private int _initialValue;
		
		[SerializeField]
		private AchievementManager.ActivationType _activation;
		public AchievementManager.ActivationType activation { get { return _activation; } private set { _activation = value; } }
		
		[SerializeField]
		private int _activationValue;
		
		[SerializeField]
		private bool _oneTime;
		public bool OneTime { get { return _oneTime; } private set { _oneTime = value; } }
		
		private int _value;
		public int Value {
			get { return _value; }
			set {
				_value = value;
       
			// Setting the value back to the initial value writes nothing, so Reset leaves an
			// already saved value in PlayerPrefs.
			if(_value != _initialValue){
				SaveToPlayerPrefs ();
				}
			}
		}
		
		string _playerPrefsKey;
		protected string PlayerPrefsKey { get{ return _playerPrefsKey; } }
		
		public void Init ()
		{
			_playerPrefsKey = AchievementManager.ACHIEVEMENT_TASK + Name;
			Reset ();
			CheckPlayerPrefs ();
		}
		
		public bool IsComplete ()
		{
			bool taskComplete = false;
			// Example: GREATER_THAN_OR_EQUAL with an activation value of 10 and a Value of 12 is
			// complete.
			switch (_activation) {
			case AchievementManager.ActivationType.GREATER_THAN_OR_EQUAL:
				taskComplete = Value >= _activationValue;
				break;
			case AchievementManager.ActivationType.GREATER_THAN:
				taskComplete = Value > _activationValue;
				break;
			case AchievementManager.ActivationType.LESS_THAN:
				taskComplete = Value < _activationValue;
				break;
			case AchievementManager.ActivationType.EQUAL_TO:
				taskComplete = Value == _activationValue;
				break;
			}
			
			if (taskComplete) {
				// A completed value is set to the activation value, so 12 becomes 10, and the
				// setter saves 10.
				Value = _activationValue;
			}
			
			// OneTime tasks go back to their initial value after every check, whether they passed
			// or not.
			if (OneTime) {
				Reset ();
			}
			
			return taskComplete;
		}

		//Sets the val to the initial value 
		public void Reset ()
		{
			Value = _initialValue;
		}

		private void CheckPlayerPrefs ()
		{
			// check playerPrefs for a current value for this task.
			if (!OneTime && PlayerPrefs.HasKey (PlayerPrefsKey)) {			
				int taskValue = PlayerPrefs.GetInt (PlayerPrefsKey);
				Value = taskValue;
			}
		}
		
		private void SaveToPlayerPrefs ()
		{
			if (!OneTime) {
				PlayerPrefs.SetInt (PlayerPrefsKey, Value);
				}
		}

	}
}
