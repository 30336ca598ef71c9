using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UpdateDistance : MonoBehaviour {

	public float updateInterval = 0.5f;
	
	UILabel label;
	
	float timeleft; // Left time for current interval
	
	void Start()
	{
		label = this.GetComponent<UILabel>();
		timeleft = updateInterval;  
	}
	
	void Update() {
		// The countdown doesn't start until the game manager exists.
		if (GameManagerEndless.Instance == null) return;
		
		timeleft -= Time.deltaTime;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
		    // display two fractional digits (f2 format)
		    string format = System.String.Format("Meters {0:F2}", GameManagerEndless.Instance.distanceTravelled);
		    label.text = format;
			// Resets to the full interval, discarding the overshoot.
			timeleft = updateInterval;
		}
	}
}
