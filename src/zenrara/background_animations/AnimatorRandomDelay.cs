/*
 * Every _timeInterval seconds, writes a new random float between _randomDelayMin and
 * _randomDelayMax to the Animator parameter named _delayName, so that copies of the same animation
 * fall out of step.
 */
using UnityEngine;

namespace zenrara.background_animations
{
	/// <summary>
	/// Sets a random time in the animator controller.  This way, swarming activity won't match.
	/// </summary>
	public class AnimatorRandomDelay : MonoBehaviour
	{
		[SerializeField]
		private string _delayName;
		
		[SerializeField]
		private float _randomDelayMin;
		[SerializeField]
		private float _randomDelayMax;
		
		[SerializeField]
		private float _timeInterval;
	
		private float _timer;

		private Animator _animator;
	
		void Awake ()
		{
			// The Animator must be on the same GameObject.
			_animator = gameObject.GetComponent<Animator> ();
			
			// The timer starts full, so the first value is written after one interval and not on
			// the first frame.
			_timer = _timeInterval;
		}
	
		void Start ()
		{
		}
	
		void Update ()
		{
			_timer -= Time.deltaTime;	
			if (_timer <= 0) {	
				// The timer is reset to the full interval, so any overshoot from a long frame is
				// dropped.
				_timer = _timeInterval;
				
				float randomDelay = Random.Range (_randomDelayMin, _randomDelayMax);
			
				_animator.SetFloat (_delayName, randomDelay);
			}	
		}
	
	}
}
