/*
 * Requests _audioClip as music each time this object is enabled, fading in over _fadeIn seconds.
 * SoundManager ignores the request while that clip already sits on a music channel.
 */
using UnityEngine;

namespace wellevio.sound
{
	public class PlayMusic : MonoBehaviour 
	{
		[SerializeField]
		private AudioClip _audioClip;
	
		[SerializeField]
		private bool _loop = true;
	
		[Range(0f, 1f)]
		[SerializeField]
		private float _volume = 1f;
		
		[SerializeField]
		private float _fadeIn = 1f;
		#region Unity Methods
		// Use this for initialization
		void Awake()
		{
	
		}
		
		// Use this for initialization
		void Start () 
		{
		
		}
		
		private void OnEnable()
		{	
			SoundManager.Instance.PlaySound(_audioClip, SoundManager.SoundType.Music, _volume, _fadeIn, 0, _loop);
		}
		#endregion
	}
}
