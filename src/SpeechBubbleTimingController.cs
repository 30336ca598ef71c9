/*
 * Paces a cutscene subscene. It hides all tagged speech bubbles, shows one by id on request, and
 * pauses by zeroing the camera animation, character animations and Time.timeScale until the GUI's
 * Next button resumes them. EndScene asks the cutscene manager for the next subscene, and the
 * camera rects are letterboxed to 16:9 at start.
 */
using UnityEngine;


public class SpeechBubbleTimingController : MonoBehaviour {
	
	//set of speechbubbles
	GameObject[] _bubbles;
	
	Animation _anim;//camera animator
	
	//characters
	GameObject[] _characters;
	Animation[] _animations;
	
	GameObject _cutsceneGUI;
	
	/// <summary>
	/// Set by the skip handler so that neither pausing nor resuming changes time while the next
	/// level loads.
	/// </summary>
	public bool ignorePauses;
	
	// Use this for initialization
	void Start () 
	{
		_bubbles = GameObject.FindGameObjectsWithTag("SpeechBubble");
		DeavtivateAllBubbles();
		_anim = this.GetComponent<Animation>();
		
		_characters = GameObject.FindGameObjectsWithTag("AnimatedObject");
		_animations = new Animation[_characters.Length];
		
		for(int i = 0; i < _characters.Length; i++)
		{
			_animations[i] = _characters[i].transform.GetComponent<Animation>();	
		}
		
		_cutsceneGUI = GameObject.FindGameObjectWithTag("CutsceneGUI");
		GameObject nextButton = _cutsceneGUI.transform.GetComponent<CutsceneGUI>().GetButton(CutsceneGUI.ButtonType.NextButton);
		UIEventListener.Get(nextButton).onClick += ResumeCameraPan;
		
		SetFixedRatio();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDestroy()
	{
		// The next button outlives this subscene, so its listener goes with it.
		if(_cutsceneGUI != null)
			UIEventListener.Get(_cutsceneGUI.GetComponent<CutsceneGUI>().GetButton(CutsceneGUI.ButtonType.NextButton)).onClick -= ResumeCameraPan;
	}
	
	//3D Cutscenes are kept at a fixed 16:9 ratio, letterboxed on narrower screens.
	void SetFixedRatio(){
		float targetRatio = 1.77777777777778f;
		float currentRatio = (float)Screen.width/(float)Screen.height;
		float cameraXRatio = currentRatio/targetRatio;
		
		Camera[] cameras = GetComponentsInChildren<Camera>();
		
		// Only screens narrower than 16:9 get bands; for 4:3, 1.333/1.778 = 0.75, so each camera's
		// rect is 75% high and starts at y 0.125.
		if(cameraXRatio < 1.0f){ //so long as we don't have more than the desired ratio
			foreach(Camera cam in cameras){
				Rect rect = cam.rect;
	 
				rect.width = 1;
				rect.height = cameraXRatio;
				rect.x = 0;
				rect.y = (1.0f - cameraXRatio) / 2;
				
				cam.rect = rect;
			}
		}
		
		
	}
	
	public void ActivateByID(int bubbleID)
	{
	
		// Every bubble whose id matches is shown and all others are hidden, so duplicate ids all
		// appear together.
		foreach(GameObject bubble in _bubbles)
		{
			if(bubble.GetComponent<SpeechBubble>().bubbleID == bubbleID)
			{
				bubble.SetActive(true);	
			}
			else if(bubble.GetComponent<SpeechBubble>().bubbleID != bubbleID)
			{
				bubble.SetActive(false);
			}
		}
	}
	
	public void DeavtivateAllBubbles()
	{
		foreach(GameObject bubble in _bubbles)
		{
			bubble.SetActive(false);
		}
	}
	
	//pause camera, called from JSON
	public void PauseCameraPan()
	{
		Debug.Log("pausing camera");
		if(ignorePauses){
			return;
		}
		
		
		foreach (AnimationState ast in _anim) 
		{
    			ast.speed = 0;
		}
		StopAllAnimations();
		// Camera clip speeds, character clip speeds and timeScale are all set to 0 here and back
		// to exactly 1 on resume, so earlier speeds other than 1 are not restored.
		Time.timeScale = 0;
	}
	
	public void EndScene()
	{
		Debug.Log("End Scene");
		GameObject cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager");
		if(cutsceneManager != null){
			cutsceneManager.GetComponent<CutsceneManager>().LoadNextScene();
		}
	}
	
	//called from the next button
	private void ResumeCameraPan(GameObject buttonObject)
	{
		if(ignorePauses){
			return;
		}
		
		
		foreach (AnimationState ast in _anim) 
		{
    		ast.speed = 1;
		}
		ResumeAllAnimations();
		Time.timeScale = 1;
	}
	
	void StopAllAnimations(){
		foreach(GameObject o in _characters)
		{
			// The Animation component is fetched again here rather than taken from the array built
			// in Start.
			Animation ani = o.transform.GetComponent<Animation>();;
			foreach (AnimationState ast in ani) 
			{
    			ast.speed = 0;
			}
		}
		
	}
	
	void ResumeAllAnimations(){
		
		foreach(GameObject o in _characters)
		{
			Animation ani = o.transform.GetComponent<Animation>();
			foreach (AnimationState ast in ani) 
			{
    			ast.speed = 1;
			}
		}
		
	}
	
}
