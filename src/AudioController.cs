/*
 * Plays sound effects from an indexed clip array through one AudioSource object that this
 * component creates on wake. Playback is skipped when the sound manager is missing or muted.
 */
using UnityEngine;
using System.Collections.Generic;// add this to use 'list'class 

public class AudioController : MonoBehaviour {
    private GameObject newAudiosource;																	// create a newAudiosource
    public AudioClip[] audioClips;																		// an array "audioClips" that can be used to store audio clips

    void Awake() {
        newAudiosource = new GameObject("SpeechAudioSource");
        newAudiosource.AddComponent<AudioSource>(); }
	

    public void PlaySoundByID(int id) {
        if (wellevio.sound.SoundManager.Instance == null || wellevio.sound.SoundManager.Instance.IsMute == true) { return; }
        Debug.Log("Playing sound?!");
        // Ids at or past the array end, and slots left empty in the Inspector, are logged and
        // ignored; for example, id 3 with three clips fails.
        if (id >= audioClips.Length || audioClips[id] == null) {
            Debug.LogError("There was an error with playing the audioclip of id : " + id + ".");
            return;
        }

        // Each call reuses the one created source, moving it to this object's position and
        // swapping in the new clip before playing.
        AudioClip clip = audioClips[id];
        newAudiosource.audio.clip = clip;
        newAudiosource.transform.position = this.transform.position;
        newAudiosource.audio.Play();
    }


}
