/*
 * Applies one ratio times the audio manager's master volume to every AudioSource on this object,
 * once on wake and again whenever the ratio changes.
 */
using UnityEngine;

[AddComponentMenu("Component/Audio/Compliant Multi Audio Sources")]
public class CompliantMultiAudioSources : MonoBehaviour
{
    private float previousSelfVolumeRatio;
	private AudioSource[] audioSources;
	
	public float selfVolumeRatio = 1;
	
	void Awake()
	{
		// Sources are collected once here, so AudioSources added to this object later are never
		// adjusted.
		audioSources = this.GetComponents<AudioSource>();
		UpdateVolume();
	}
	
	void Update ()
	{
		if (previousSelfVolumeRatio == selfVolumeRatio)
		{
			return;
		}
		
		previousSelfVolumeRatio = Mathf.Clamp01(selfVolumeRatio);
		UpdateVolume();
	}
	
	public void UpdateVolume()
	{
		if (AudioManager.Instance)
		{
			foreach(AudioSource source in audioSources)
			{
				source.volume = selfVolumeRatio * AudioManager.Instance.masterSoundVolume;
			}
		}
		else
		{
			Debug.LogWarning("CompliantAudioSource is present in the scene but there's no SoundManager to comply to");
		}
	}
}
