/*
 * Sets the attached AudioSource's volume to a local ratio times the audio manager's master volume,
 * and sets its pitch to the time scale once at start.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
[AddComponentMenu("Component/Audio/Compliant Audio Source")]
public class CompliantAudioSource : MonoBehaviour
{
	public enum SoundType
	{
		sfx,
		music
	}
	public SoundType soundtype;
	
    private float previousSelfVolumeRatio;
	private float _selfVolumeRatio = 1;

	public float selfVolumeRatio
	{
		get
		{
			return _selfVolumeRatio;
		}
		set
		{
			_selfVolumeRatio = value;
		}
	}
	
	void Start()
	{
		// With no audio manager the volume keeps its Inspector value, although the pitch is still
		// set.
		if (AudioManager.Instance)
		{
			audio.volume = selfVolumeRatio * AudioManager.Instance.masterSoundVolume;
		}
		audio.pitch = Time.timeScale;
	}
	
	void Update ()
	{
		// Volume is recomputed only on frames where the ratio differs from the value stored last
		// time.
		if (previousSelfVolumeRatio == selfVolumeRatio)
		{
			return;
		}
		previousSelfVolumeRatio = Mathf.Clamp01(selfVolumeRatio);
		
		if (AudioManager.Instance)
		{
			audio.volume = selfVolumeRatio * AudioManager.Instance.masterSoundVolume;
		}
	}
}
