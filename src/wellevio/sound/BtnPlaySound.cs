/*
 * Plays sound effects through the SoundManager on hover and click. The rollover clip plays only
 * when the pointer enters, and only if this component and any UIButton on the object are enabled.
 * The click clip plays without that check.
 */
using UnityEngine;

namespace wellevio.sound
{
	public class BtnPlaySound : MonoBehaviour
	{
		[Range(0f, 1f)]
		public float volume = 1.0f;
		
		[Range(0f, 2f)]
		public float pitch = 1.0f;
		
		public AudioClip rolloverAudioClip;
		
		public AudioClip clickAudioClip;
		
		bool mIsOver = false;

		bool canPlay
		{
			get
			{
				if (!enabled) return false;
				UIButton btn = GetComponent<UIButton>();
				return (btn == null || btn.isEnabled);
			}
		}

	
		void OnHover (bool isOver)
		{
			if (rolloverAudioClip != null)
			{
				// Repeated hover messages with the same state are ignored.
				if (mIsOver == isOver) return;
				mIsOver = isOver;
				if (canPlay && isOver)
				{
					SoundManager.Instance.PlaySound(rolloverAudioClip, SoundManager.SoundType.SFX, volume);
				}
			}
		}
	
		void OnClick ()
		{
			if(clickAudioClip != null)
			{
				SoundManager.Instance.PlaySound(clickAudioClip, SoundManager.SoundType.SFX, volume);
			}
		}
	}		
}
