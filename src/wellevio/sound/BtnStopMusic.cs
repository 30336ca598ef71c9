/*
 * On click, fades the manager's music channel to silence over _fadeOut seconds, then stops it.
 */
using UnityEngine;

namespace wellevio.sound
{
	public class BtnStopMusic : MonoBehaviour
	{
		[SerializeField]
		private float _fadeOut = 1f;
		
		#region Unity Methods
		// Use this for initialization
		void Awake()
		{
	
		}
		
		#endregion
		#region Button methods
		private void OnClick()
		{
			SoundManager.Instance.StopMusic(_fadeOut);
		}
		#endregion
	}
}
