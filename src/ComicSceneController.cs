using SimpleJSON;
using UnityEngine;


[ExecuteInEditMode]
public class ComicSceneController : MonoBehaviour {
	JSONNode _copy;
	
	public string levelName;//public just for prototyping
	
	
	GameObject _cutsceneGUI;
	GameObject _cutsceneManager;
	// Use this for initialization
	void Start ()
	{
		// When no CutsceneManager exists, the inspector value of levelName is used instead.
		_cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager");
		if(_cutsceneManager != null){
			levelName = _cutsceneManager.GetComponent<CutsceneManager>().currentSceneName;
		}
		
		// Runs before the skip button lookup, so bubble text is set even if that lookup fails.
		populateSpeechBubbles();
		
		_cutsceneGUI = GameObject.FindGameObjectWithTag("CutsceneGUI");
		GameObject skipButton = _cutsceneGUI.transform.GetComponent<CutsceneGUI>().GetButton(CutsceneGUI.ButtonType.SkipButton);
			
		UIEventListener.Get(skipButton).onClick += SkipCutscene;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnDestroy()
	{
		// The skip button outlives this subscene, so its listener goes with it.
		if(_cutsceneGUI != null)
			UIEventListener.Get(_cutsceneGUI.GetComponent<CutsceneGUI>().GetButton(CutsceneGUI.ButtonType.SkipButton)).onClick -= SkipCutscene;
	}
	
	
	/// <summary>
	/// Fills every SpeechBubble-tagged object with the entry at its bubbleID under this level's
	/// "copy" node in the cutscene data.
	/// </summary>
	void populateSpeechBubbles()
	{
		TextAsset jsonFile = Resources.Load("Cutscene/cutscene_data") as TextAsset;
		
		_copy = JSON.Parse(jsonFile.text)[levelName]["copy"];
		
		GameObject[] bubbles = GameObject.FindGameObjectsWithTag("SpeechBubble");
		foreach(GameObject bubble in bubbles){
			SpeechBubble bubbleSettings = bubble.GetComponent<SpeechBubble>();
			bubbleSettings.text = _copy[bubbleSettings.bubbleID];
		}
		
	}
	
	void SkipCutscene(GameObject buttonObject)
	{
		Debug.Log("Skip Scene");
		// Restores normal time in case a camera pause set it to 0, and lets no later pause of this
		// subscene stop it again while the game scene loads.
		Time.timeScale = 1;
		foreach (SpeechBubbleTimingController timing in FindObjectsOfType<SpeechBubbleTimingController>())
			timing.ignorePauses = true;
		if(_cutsceneManager != null){
			_cutsceneManager.GetComponent<CutsceneManager>().EndCutscene(true);
		}
		
	}
}
