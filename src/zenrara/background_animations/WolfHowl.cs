/*
 * Plays a wolf howl over and over. After an initial delay, a coroutine fires the animator's
 * HowlTrigger, schedules the howl sound and the breath particles at their own delays, then waits a
 * random interval and repeats for the life of the object. Awake needs a child named "Wolf" with an
 * Animator and a child named "BreathParticles" with a ParticleSystem.
 */
using UnityEngine;
using System.Collections;

namespace zenrara.background_animations
{
	/// <summary>
	/// Wolf howl.
	/// </summary>
	public class WolfHowl : MonoBehaviour
	{
		
		[SerializeField]
		private float _initialDelay;
		[SerializeField]
		private float _interval;
		[SerializeField]
		private float _intervalRandomness;
		
		[Space(10)]
		[SerializeField]
		private float _howlSoundDelay;
		[SerializeField]
		private float _howlBreathDelay;
		[SerializeField]
		private AudioClip _howlAudioClip;
		
		GameObject _wolf;
		Animator _animator;
		/// <summary>
		/// The hash is computed once, so SetTrigger does not have to look the parameter up by name
		/// on every howl.
		/// </summary>
		int _howlHash = Animator.StringToHash ("HowlTrigger");
		ParticleSystem _breath;
	
		void Awake ()
		{
			_wolf = transform.Find ("Wolf").gameObject;
			_breath = transform.Find ("BreathParticles").GetComponent<ParticleSystem> ();
			_animator = _wolf.GetComponent<Animator> ();
		} 
		
		void Start ()
		{
			StartCoroutine (DoHowl ());
		}
		
		IEnumerator DoHowl ()
		{		
			// The initial delay is waited before the first howl only. Gaps are interval plus 0 to
			// randomness, so 10 and 3 give 10 to 13 seconds.
			yield return new WaitForSeconds (_initialDelay);
			while (true) {	
				_animator.SetTrigger (_howlHash);
			
				// Invoke finds the methods by name, so renaming PlayDelayedAudio or
				// PlayDelayedParticles stops these calls. Both delays are counted from the trigger
				// and not from the coroutine's wait.
				Invoke ("PlayDelayedAudio", _howlSoundDelay);
				Invoke ("PlayDelayedParticles", _howlBreathDelay);
				
				float randomTime = Random.Range(0.0f, _intervalRandomness);
				yield return new WaitForSeconds (_interval + randomTime);
			}
		}
		
		private void PlayDelayedAudio() {
			// The sound is skipped when no SoundManager instance exists, but the animation and the
			// particles still play.
			if(wellevio.sound.SoundManager.Instance != null) {
				wellevio.sound.SoundManager.Instance.PlaySound(_howlAudioClip, wellevio.sound.SoundManager.SoundType.SFX, 0.7f, 0f, 0f, false, false);
			}
		}
		
		private void PlayDelayedParticles(){
			_breath.Play();
		}
		
	}
}
