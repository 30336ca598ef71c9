/*
 * Finds the cutscene's Next and Skip buttons so other scripts can fetch them through GetButton,
 * and hides layers 20 and 21 from perspective cameras. On each enable it sets every AudioSource's
 * volume to 0 or 1, depending on the sound manager's mute state.
 */
using UnityEngine;

public class CutsceneGUI : MonoBehaviour
{
	GameObject _nextButton;
	GameObject _skipButton;
	public enum ButtonType{
		NextButton,
		SkipButton
	};
	
	// Use this for initialization
	void Start ()
	{
		
		_nextButton = transform.FindChild("NextButton").gameObject;
		_skipButton = transform.FindChild("SkipButton").gameObject;
		Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
		foreach(Camera c in cameras){
			if(c.gameObject.name.IndexOf("PerspectiveCamera") >-1){
				// 3<<20 sets bits 20 and 21, so both layers are cleared for every camera whose
				// name contains PerspectiveCamera.
				c.cullingMask &= ~(3<<20);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnEnable(){
		CheckForMute();	
	}
	
	

	public GameObject GetButton(ButtonType buttonType)
	{
		switch(buttonType)
		{
		case ButtonType.NextButton:
			return _nextButton;
		case ButtonType.SkipButton:
			return _skipButton;
		// Values outside the two enum members yield null.
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Unmuting forces every source to volume 1, replacing any ratio-based volume set earlier;
	/// sources created after this enable are not touched.
	/// </summary>
	void CheckForMute(){
		if(wellevio.sound.SoundManager.Instance.IsMute){
			AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach(AudioSource ad in audioSources){
				ad.volume = 0;
			}
		}else{
			AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			foreach(AudioSource ad in audioSources){
				ad.volume = 1;
			}
		}
		
		
		
	}
}
