using UnityEngine;

public class SwipeGestures : MonoBehaviour 
{
	#region Gestures
	public enum Gesture
	{
		None,
		SwipeLeft,
		SwipeRight,
		SwipeUp,
		SwipeDown,
		Tap
	}
	#endregion
		
	#region Events
	public delegate void OnGesture(Gesture gesture);
	/// <summary>
	/// Occurs every time a swipe has been made.
	/// Returns a Swipe.Gesture made.
	/// </summary>
	public OnGesture OnGestureCallback;
	#endregion
	
	#region Singleton
    /// <summary>
    /// Awake overwrites the instance, so the last component to wake wins.
    /// </summary>
    private static SwipeGestures instance;
    public static SwipeGestures Instance
    {
        get { return instance; }
    }
	#endregion
	#region MonoBehaviour Methods
	public void Awake()
    {
        instance = this;
    }
	
	public void OnDestroy()
	{
		instance = null;
	}
	
	public void OnApplicationQuit()
    {
        instance = null;
    }
	
	float minimumSwipeLength = 40f; // in screenpixels
	private void Start()
	{
		// Scales from a 960-pixel-wide reference, so 40 pixels at 960 becomes 80 pixels at 1920.
		minimumSwipeLength = minimumSwipeLength/960f*Screen.width;
	}

	private void Update () 
	{
		UpdateKeyboard();
		UpdateMouseSwipe ();
	}
	
	void UpdateKeyboard()
	{
		// The else-if chain reports at most one key per frame, in the order up, left, right, down,
		// space.
		if (Input.GetKeyDown(KeyCode.UpArrow))
		    CallGestureCallback(Gesture.SwipeUp);
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
			CallGestureCallback(Gesture.SwipeLeft);
		else if (Input.GetKeyDown(KeyCode.RightArrow))
			CallGestureCallback(Gesture.SwipeRight);
		else if (Input.GetKeyDown(KeyCode.DownArrow))
			CallGestureCallback(Gesture.SwipeDown);
		else if(Input.GetKeyDown(KeyCode.Space))
			CallGestureCallback (Gesture.Tap);
	}
	
	Vector2 swipeStart;
	Vector2 swipeEnd;
	/// <summary>
	/// Updates the mouse swipe.
	/// Gets mouse buton down on first frame, then mouse buttonup on second.
	/// Evaluates gesture by those two points.
	/// </summary>
	void UpdateMouseSwipe()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Only button 0 counts. A release with no recorded press uses the previous start
			// point.
			swipeStart = Input.mousePosition;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			swipeEnd = Input.mousePosition;
			EvaluateGesture ();
		}

	}
	
	/// <summary>
	/// Updates the finger swipe.
	/// </summary>
	void UpdateFingerSwipe()
	{
		if(Input.touchCount > 0)
		{
			if(Input.touches[0].phase == TouchPhase.Began)
			{
				swipeStart = Input.touches[0].position;
			}
			else if(Input.touches[0].phase == TouchPhase.Ended)
			{
				swipeEnd = Input.touches[0].position;
				EvaluateGesture ();
			}
		}
	}
	
	
	/// <summary>
	/// Evaluates last gesture. Called after mouseButtonUp or touch ended.
	/// Uses swipe end point - swipe start to calculate
	/// Angle value to Left/Right/Up/Down
	/// </summary>
	void EvaluateGesture()
	{
		Vector2 delta = swipeEnd - swipeStart;
		Gesture gest = Gesture.None;
		
		// A movement at or below the threshold, including none at all, counts as a tap.
		if(delta.magnitude <= minimumSwipeLength)
		{
			gest = Gesture.Tap;
		}
		else if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
		{
			// The horizontal branch needs a strictly larger |x|, so an exact diagonal counts as
			// vertical.
			if(delta.x > 0)
				gest = Gesture.SwipeRight;
			else
				gest = Gesture.SwipeLeft;
		}
		else
		{
			if(delta.y>0)
				gest = Gesture.SwipeUp;
			else
				gest = Gesture.SwipeDown;
		}
		CallGestureCallback(gest);
	}
	
	#endregion
	#region Private Methods
	/// <summary>
	/// Calls the gesture callback.
	/// Calls OnGesture delegate.
	/// </summary>
	/// <param name="gesture">Gesture.</param>
	void CallGestureCallback(Gesture gesture)
	{
		// The delegate is null until something subscribes.
		if (OnGestureCallback != null) 
		{
			OnGestureCallback(gesture);
		}
	}
	#endregion
}
