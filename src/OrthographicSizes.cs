/*
 * At start, gives the camera the size of the first state whose height equals the screen height
 * exactly; with no match nothing changes.
 */
using UnityEngine;

public class OrthographicSizes : MonoBehaviour {
		
	public State[] states;
	
	[System.Serializable]
	public class State
	{
		public int screenHeight;
		public int orthographicSize;
	}

	// Use this for initialization
	void Start () {
	
		foreach( State s in states )
		{
			if( s.screenHeight == Screen.height )
			{
				camera.orthographicSize = s.orthographicSize;
				break;
			}
		}
	}
}
