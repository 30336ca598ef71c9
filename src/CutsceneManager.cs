/*
 * Steps through a cutscene's subscene level names, read from the JSON entry "scene" plus the
 * global level id, loading each one in turn. The object survives level loads so subscenes can call
 * it to advance or end. At the end it destroys itself and reports either completion or the index
 * of the skipped subscene.
 */
using SimpleJSON;
using UnityEngine;

public class CutsceneManager : MonoBehaviour
{
	[SerializeField]
	private TextAsset cutsceneJSON;
	JSONArray _cutsceneData;
	int _no_subscenes;
	int _currentSceneIndex;
	int _levelID;
	
	string _currentSceneName;
	public string currentSceneName{
		get{return _currentSceneName;}
	}
	
	// Use this for initialization	
	void Awake()
	{
		DontDestroyOnLoad (transform.gameObject);
	}
	
	void Start(){
		_levelID = zenrara.Globals.levelID;	
		
		//pull stuff in from the JSON
		_cutsceneData = JSON.Parse(cutsceneJSON.text)["scene"+_levelID].AsArray;//parse select a numbered object
		_no_subscenes = _cutsceneData.Count;
		_currentSceneIndex = 0;
		_currentSceneName = _cutsceneData[_currentSceneIndex];
		Application.LoadLevel(_currentSceneName);
		CullButtons();
		zenrara.ZenraRaManager.Instance.CutSceneStarted();
	}
	
	// Update is called once per frame
	void Update ()
	{
		CullButtons();
	}
	
	public void LoadNextScene()
	{
		// Reaching the last index (Count-1) ends the cutscene; with 3 subscenes, indices 0, 1 and
		// 2 load, and a call while at 2 ends it.
		if(_currentSceneIndex == _no_subscenes-1){			
			EndCutscene();
		}else{
			_currentSceneIndex++;
			_currentSceneName = _cutsceneData[_currentSceneIndex];
			Application.LoadLevel(_cutsceneData[_currentSceneIndex]);
			CullButtons();
		}
		
	}
	
	public void EndCutscene(bool skipped = false)
	{
		Debug.Log("All scenes done");
		
		// Destroy takes effect at the end of the frame, so the notification calls below still run.
		Destroy(transform.gameObject);
		if(skipped)
			zenrara.ZenraRaManager.Instance.CutSceneSkipped(_currentSceneIndex);
		else
			zenrara.ZenraRaManager.Instance.CutSceneComplete();
	}
	
	//hides the button layer from the cutscene cameras
	public void CullButtons(){
		GameObject orthoCamGO = GameObject.Find("OrthographicCamera");
		GameObject perspCamGO = GameObject.Find("PerspectiveCamera");
		if(orthoCamGO)
		{
			Camera cam = orthoCamGO.GetComponent<Camera>();
			// 1<<21 masks layer 21 only; Update repeats this each frame because the cameras are
			// looked up by name and change with each loaded subscene.
			int layerNumber = 1<<(21);
			cam.cullingMask &= ~layerNumber;
		}
		if(perspCamGO){
			Camera cam = perspCamGO.GetComponent<Camera>();
			int layerNumber = 1<<(21);
			cam.cullingMask &= ~layerNumber;
		}
	}
}
