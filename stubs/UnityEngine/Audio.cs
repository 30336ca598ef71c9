// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener (the engine is not here).
namespace UnityEngine
{
	// Makes no sound; keeps what plays. A clip that does not loop stops playing once its length
	// has passed (in unscaled time, as sound is not slowed by Time.timeScale; faster or slower by
	// the pitch).
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Time;
		float m_Since;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }

		public bool isPlaying
		{
			get
			{
				Advance();
				return m_Playing;
			}
		}

		// Brings the play position up to now and stops a clip that ran out.
		void Advance()
		{
			float now = Time.realtimeSinceStartup;
			if (m_Playing)
			{
				m_Time += (now - m_Since) * pitch;
				if (clip == null)
					m_Playing = false;
				else if (m_Time >= clip.length)
				{
					if (loop && clip.length > 0f)
						m_Time %= clip.length;
					else
					{
						m_Time = 0f;
						m_Playing = false;
					}
				}
			}
			m_Since = now;
		}

		public void Play()
		{
			Advance();
			m_Time = 0f;
			m_Playing = clip != null;
		}

		// Starts after the delay in seconds, counting as playing from the call, as Unity's does.
		public void PlayDelayed(float delay)
		{
			Play();
			m_Time = -delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			Advance();
			m_Playing = false;
			m_Time = 0f;
		}
	}

	public class AudioClip : Object
	{
		// A blank clip, one second long; the host names it.
		public AudioClip()
		{
		}

		public float length { get { return 1f; } }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
