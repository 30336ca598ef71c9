/*
 * Holds an ambient AudioClip set in the Inspector, with no behavior.
 */
using UnityEngine;

public class LoadAmbientSound : MonoBehaviour
{
	public AudioClip ambientSoundAudioclip;
}
