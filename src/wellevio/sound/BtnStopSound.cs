/*
 * On click, stops every manager channel holding _audioClip, fading first when _fadeOut is above
 * zero.
 */
using UnityEngine;

namespace wellevio.sound
{
	public class BtnStopSound : MonoBehaviour
	{
		[SerializeField]
		private AudioClip _audioClip;
		
		[SerializeField]
		private float _fadeOut = 1f;
		
		#region Unity Methods
		private void Awake()
		{
		}
		
		#endregion
		#region Button methods
		private void OnClick()
		{
			SoundManager.Instance.StopSound(_audioClip, _fadeOut);
		}
		#endregion
	}
}
