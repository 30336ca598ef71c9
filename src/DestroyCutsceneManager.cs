using UnityEngine;

public class DestroyCutsceneManager : MonoBehaviour
{
	GameObject _cutsceneManager;
	/// <summary>
	/// Lowercase onClick, so only code that calls this name reaches it.
	/// </summary>
	void onClick(){
		_cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager");
		if(_cutsceneManager != null){
			Destroy(_cutsceneManager);
		}
	}
	
}
