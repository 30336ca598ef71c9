using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIFPSLabel : MonoBehaviour {

	/// <summary>
	/// Seconds between label refreshes.
	/// </summary>
	public float updateInterval = 0.5f;
	
	UILabel label;
	
	float accum = 0f; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval
	
	void Start()
	{
		label = this.GetComponent<UILabel>();
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Averages per-frame rates instead of dividing frames by time. For example, frames of 0.02
		// s at timeScale 1 each add 50, which averages to 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
		    // display two fractional digits (f2 format)
		    float fps = accum/frames;
		    string format = System.String.Format("{0:F2} FPS",fps);
		    label.text = format;
			
			// Below 10 is red, 10 up to 30 is yellow, and 30 or more is green.
			if (fps < 10) 
		       label.color = Color.red;
	    	else 
			{
				if (fps < 30)
		       		label.color = Color.yellow;
		        else
		       		label.color = Color.green;
			}
			
			// The overshoot is dropped, so refreshes land slightly later than the interval.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
