/*
 * Destroys the tagged cutscene manager on click, skipping its end notifications.
 */
using UnityEngine;

public class DestroyCutsceneManager : MonoBehaviour
{
	GameObject _cutsceneManager;
	void OnClick(){
		_cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager");
		if(_cutsceneManager != null){
			Destroy(_cutsceneManager);
		}
	}
	
}
