using UnityEngine;
using System.Collections;
using static SwipeGestures;
using wellevio;
using wellevio.sound;

public class ShadowrunnerAudio : MonoBehaviour {
	
	public AudioClipLibrary failEndlessVOs;																	//these are managed by the Unity Inspector..
	public AudioClipLibrary gestures;															//...to configure the default sound clips 
	public AudioClipLibrary wolfaudio;																	//here. Audio clips can be added in the
	public AudioClipLibrary wolfstepsaudio;																//'AudioClipLibrary' that this script uses..
	public AudioClipLibrary wolfdeadaudio;																//...and they will be automatically Loaded..
	public AudioClipLibrary wolfstartaudio;																//...when required.
	public AudioClipLibrary impactSounds;															// control them here.
	public AudioClipLibrary tracktypes;		
    public AudioClipLibrary musicEndless;
    public AudioClipLibrary musicEndlessEndSting;
    public AudioClipLibrary startStoryVOs;
    public AudioClipLibrary musicStory;
    public AudioClipLibrary ambience;
    public AudioClipLibrary storm;
    public AudioClipLibrary tutorialVOs_m;
    public AudioClipLibrary tutorialVOs_d;
    public AudioClipLibrary smashableSFX;
    public AudioClipLibrary successVO;
	
	
	//actions called from other scripts
	public System.Action playFailVO;                 // to invoke Actions defined here use
												//   audiomanager.playCollectionSound
	public System.Action <int> playTutorialVO;
	public System.Action playPB;
	public System.Action playStorm;
	public System.Action playImpactSound;
    public System.Action playStartSound;
	public System.Action playDeadSound;												//so invoking 'playDeadSound' from
	public System.Action playCollectionSound;											// the state machine, will trigger
	public System.Action playEndlessEndSting;											// 'playDeadSound' in this script to play
	public System.Action playCollectionSoundx2;											// death sound.
	public System.Action <float> playWolfStepSound;
	public System.Action playWolfStepSoundOff;
	public System.Action <Gesture> playGestureSound;
	public System.Action <Gesture> playWolfSound;
	public System.Action <string> playPickUpSound;
	public System.Action <string> playSmashSound;		
	public System.Action loseLife;		
    public System.Action playSuccessVO;						
	
	private CompliantAudioSource[] audiosourceCollection;
	
	private int endlessMusicPlaying;
	
	private float steptime;
	

	public void Loading () {
		
		// Mute handlers walk this array, so only sources that exist when Loading runs follow mute
		// changes; sources created later keep their own mute state.
		audiosourceCollection = (CompliantAudioSource[]) FindObjectsOfType(typeof(CompliantAudioSource));
		
		//state machine requests a Collection Sound triggers collectscent
		playCollectionSound = (() => {
			wolfaudio.PlayOneShot("collectscent");																
		});

        playCollectionSoundx2 = (() =>
        {
            wolfaudio.PlayOneShot("collectscentx2");
        });
	
		playWolfSound = ((Gesture gesture) => {
			switch(gesture)
			{
			case(Gesture.SwipeUp):
				wolfaudio.PlayOneShot("wolfjump");				//state machine calls for a gesture sound to match a Gesture...
				break;												//Gestures are listed in SwipeManager.cs
			case(Gesture.SwipeDown):								//GENERATE SOUNDS by cascading through each one until a case matches..
				wolfaudio.PlayOneShot("wolfduck");				//different sound is assigned for each case
				break;
			case(Gesture.SwipeLeft):
				wolfaudio.PlayOneShot("changelaneleft");
				break;
			case(Gesture.SwipeRight):
				wolfaudio.PlayOneShot("changelaneright");
				break;
			}
		});
		
		// Each call starts another step loop, and StopCoroutine by name stops them all at once.
		// Calling this twice without playWolfStepSoundOff in between plays steps twice as often.
		playWolfStepSound = ((float time) => {
			steptime = time;
			StartCoroutine("RunStepSounds");
		});


        loseLife = (() =>
        {
            wolfaudio.PlayOneShot("lostlife");
        });

		playWolfStepSoundOff = (() => {
			
			StopCoroutine("RunStepSounds");
		});
		
		playImpactSound = (() => {
			// Random.Range with int bounds excludes the upper bound, so the index is always valid
			// for a non-empty library. An empty library gives index 0 and the array access throws.
			int randomSound = Random.Range(0,impactSounds.audioclips.Length);											//Access 'audio.clips' of each AudioClipLibrary..
			wolfaudio.PlayOneShot(impactSounds.audioclips[randomSound].audioclip);										//...according to the 'audio.name' of
		});																								//...the audio clip required by surrounding code.

		playStorm = (() => {
			int randomSound = Random.Range(0,storm.audioclips.Length);											
			storm.PlayOneShot(storm.audioclips[randomSound].audioclip);										
		});
		
		playTutorialVO = ((int id) => {															//called from GameManager's StartWithAppearTutorial
			// Only the _d library length is checked, so the _m library must hold at least as many
			// clips or the mobile branch can index past its end.
			if(id >= tutorialVOs_d.audioclips.Length) return;
			
			if(P3Globals.isWeb) {
				tutorialVOs_d.Stop();
				tutorialVOs_d.PlayOneShot(tutorialVOs_d.audioclips[id].audioclip);	
			}
			else {
				tutorialVOs_m.Stop();
				tutorialVOs_m.PlayOneShot(tutorialVOs_m.audioclips[id].audioclip);
			}
		});
		
		playPB = (() => {																//called from GameManager's StateMachine	
			wolfaudio.PlayOneShot("newPB");
		});
		
		playFailVO = (() => {																//called from GameManager's StateMachine	
			 int randomSound = Random.Range(0, failEndlessVOs.audioclips.Length);
            wolfaudio.PlayOneShot(failEndlessVOs.audioclips[randomSound].audioclip);
		});

        playSuccessVO = (() => {
            int randomSound = Random.Range(0, successVO.audioclips.Length);
            wolfaudio.PlayOneShot(successVO.audioclips[randomSound].audioclip);
        });
		
		playDeadSound = (() => {															//called from Dead state 
			int randomSound = Random.Range(0,wolfdeadaudio.audioclips.Length);
			wolfaudio.PlayOneShot(wolfdeadaudio.audioclips[randomSound].audioclip);
		});	
		
		playStartSound = (() => {															//called from GameManager.cs
			int randomSound = Random.Range(0,wolfstartaudio.audioclips.Length);
			wolfaudio.PlayOneShot(wolfstartaudio.audioclips[randomSound].audioclip);
		});

        playPickUpSound = ((string name) =>
        {													//called from collections.cs
            wolfaudio.PlayOneShot(name);
		});

		playSmashSound = ((string name) =>

		{				//called from obstacles.cs
			smashableSFX.PlayOneShot(name);
		});

		playGestureSound = ((Gesture gesture) => {													//called from GameLoop.cs with 'SendMessage()
			switch(gesture)																// whenever a new gesture is recognized
			{
			case(Gesture.SwipeUp):															//different sound is assigned for each gesture..
				gestures.PlayOneShot("up");					//...strings are accessed from audio.name of clips
				break;												//in the AudioClipLibrary
			case(Gesture.SwipeDown):								//GENERATE SOUNDS by cascading through each one until a case matches..
				gestures.PlayOneShot("down");			
				break;
			case(Gesture.SwipeLeft):
				gestures.PlayOneShot("left");
				break;
			case(Gesture.SwipeRight):
				gestures.PlayOneShot("right");
				break;
			case (Gesture.Tap):
				gestures.PlayOneShot("tap");
				break;
			}
		});
		
																						// set mute states before using in case we are returning from German Language
																						// therefore new objects are created for e.g. sound manager for remote control	
		if(SoundManager.Instance!=null) {
			SetMuteMusic(SoundManager.Instance.IsMuteMusic);														//set mute status from sound manager
			SetMuteSFX(SoundManager.Instance.IsMuteSFX);
			SoundManager.Instance.MuteMusicEvent+= SetMuteMusic;														//register for changes via remote control
			SoundManager.Instance.MuteAllEvent+= SetMuteAll;
			SoundManager.Instance.MuteSFXEvent+= SetMuteSFX;
		}
		
		if(GameManagerEndless.Instance!=null)																// if we are playing endless mode
			tracktypes.Play(true, LanesManagerEndless.loadedTrackType);											//play sounds for tracks
		else if(GameManagerStory.Instance!=null)															// if we are playing story mode
			tracktypes.Play(true, "TrackAmbience");
		
        // Slot 0 of the ambience library is overwritten each load. This needs one LoadAmbientSound
        // in the scene, or the cast result is null and the line throws.
        ambience.audioclips[0].audioclip = ((LoadAmbientSound)FindObjectOfType(typeof(LoadAmbientSound))).ambientSoundAudioclip;
        ambience.Play(true, string.Empty);
		if(GameManagerEndless.Instance!=null) {																// if we are playing endless mode
            // The chosen index is kept so that the end sting at the same index matches this track.
            // musicEndlessEndSting must have at least as many clips as musicEndless.
            endlessMusicPlaying = UnityEngine.Random.Range(0, musicEndless.audioclips.Length);
            musicEndless.Play(true, musicEndless.audioclips[endlessMusicPlaying].name);
		}																				//pick a track for every playthrough
		else if(zenrara.Globals.levelID > 0 && zenrara.Globals.levelID <= musicStory.audioclips.Length) {
            musicStory.Play(true, musicStory.audioclips[zenrara.Globals.levelID - 1].name);
            startStoryVOs.PlayOneShot(startStoryVOs.audioclips[zenrara.Globals.levelID - 1].audioclip);
        }

        // This is assigned after the music is chosen, but it only reads endlessMusicPlaying when
        // it is invoked. In story mode the field stays 0.
        playEndlessEndSting = (() => {
            musicEndless.Stop();
            musicEndlessEndSting.Play(false, musicEndlessEndSting.audioclips[endlessMusicPlaying].name);
        });
		
	}
	
	//#### ACTIONS CALLED BY OWN AND OTHER SCRIPTS ####//

	private void SetMuteAll(bool val)
	{
		// The argument is ignored whenever a sound manager exists; its current flags decide. The
		// same holds in SetMuteSFX below.
		if(SoundManager.Instance!=null)
			val=SoundManager.Instance.IsMute;
		
		SetMuteMusic(val);
		SetMuteSFX(val);
	}

	public void SetMuteMusic(bool val) 
	{
		// A pause (val true) mutes on top of the sound manager's setting.
		if(SoundManager.Instance!=null)
			val=val || SoundManager.Instance.IsMuteMusic;

			
		foreach (CompliantAudioSource audiosource in audiosourceCollection)
		   	if (audiosource.soundtype==CompliantAudioSource.SoundType.music)
				audiosource.audio.mute=val;
	}
		
	
	private void SetMuteSFX(bool val)
	{
		if(SoundManager.Instance!=null)
			val=SoundManager.Instance.IsMuteSFX;
		
		foreach (CompliantAudioSource audiosource in audiosourceCollection)
		   	if (audiosource.soundtype==CompliantAudioSource.SoundType.sfx)
				audiosource.audio.mute=val;	
	}
	
	void OnDestroy()
	{
		if(SoundManager.Instance!=null)
		{
			SoundManager.Instance.MuteMusicEvent -= SetMuteMusic;
			SoundManager.Instance.MuteAllEvent -= SetMuteAll;
			SoundManager.Instance.MuteSFXEvent -= SetMuteSFX;
		}
	}


	/// <summary>
	/// The coroutine starts a new copy of itself instead of looping. Each copy ends after starting
	/// the next, so only one stays active. steptime is read fresh on each pass, so a new
	/// playWolfStepSound call changes the tempo.
	/// </summary>
	IEnumerator RunStepSounds()
	{
		int randomSound = Random.Range(0,wolfstepsaudio.audioclips.Length);
		wolfstepsaudio.PlayOneShot(wolfstepsaudio.audioclips[randomSound].audioclip);
		yield return new WaitForSeconds(steptime);
		StartCoroutine("RunStepSounds");
	}
	
}
