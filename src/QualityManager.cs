/*
 * Logs the quality level at start; changeFramerate, after one second, sets vSync to every second
 * blank and a 30 fps target.
 */
using UnityEngine;
using System.Collections;

public class QualityManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Quality level: " + QualitySettings.GetQualityLevel ());
	}

	IEnumerator changeFramerate ()
	{
		yield return new WaitForSeconds (1);
		QualitySettings.vSyncCount = 2;
		Application.targetFrameRate = 30;
	}
}
