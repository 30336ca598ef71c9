/*
 * Turns touch input into swipe events each frame. A Began touch records its start position by
 * finger id. On Ended, the movement along each axis is tested against a minimum distance in
 * CalculateSwipeValue, filtered by guestureType, and the result is stored per touch slot through
 * UpdateSuccessArr. Every frame with touches raises GuestureDirectionEvent (Press if no swipe was
 * found). On a frame where a touch ends, GuestureSuccessEvent fires when the count of successful
 * slots equals requiredFingerCount. A frame with no touches clears the success flags.
 */
using UnityEngine;

namespace wellevio.utils {
	public class GestureDetector : MonoBehaviour 
	{
		public delegate void GuestureSuccessDelegate();
		public delegate void GuestureDirectionDelegate(GuestureDirectionType direction);
		
		public enum GuestureType  { Horizontal, Vertical, Both, LeftOnly, RightOnly, UpOnly, DownOnly }
		public enum GuestureDirectionType  { Left, Right, Up, Down, Press }
		
		/// <summary>
		/// Sets the size of _successArr in Start and on every reset, and it is also the exact
		/// success count required.
		/// </summary>
		public int requiredFingerCount = 1; 
		public int requiredFingerCountIOS = 1;
		public int requiredFingerCountANDROID = 1;
		/// <summary>
		/// Measured in the same pixel units as Touch.position.
		/// </summary>
		public int minSwipeDistanceHorizontal = 100; 
		public int minSwipeDistanceVertical = 100; 
		public GuestureType guestureType;
		
		/// <summary>
		/// When false, Update returns immediately, so start positions of touches that begin while
		/// disabled are never recorded.
		/// </summary>
		public bool isEnabled = true;
		
		
		public event GuestureSuccessDelegate GuestureSuccessEvent;
		public event GuestureDirectionDelegate GuestureDirectionEvent;
		
		private Vector2[] _startPositionArr;
		private bool[] _successArr;


		// Use this for initialization
		void Start() 
		{
			// Start positions are indexed by the touch's finger id, so ids up to 19 are tracked.
			_startPositionArr = new Vector2[20];
			_successArr = new bool[requiredFingerCount];
		}
		
		// Update is called once per frame
		void Update() 
		{
			if (!isEnabled) return;
			
			int validGuestures = 0;
			int numTouches = Input.touchCount;
			
			if (numTouches > 0) 
			{
				GuestureDirectionType direction = GuestureDirectionType.Press;
				
				for (int id = 0; id < Input.touches.Length; id++)
				{
					
					Touch currentTouch = Input.touches[id];
					// Read before the switch, so for an Ended touch this holds the position saved
					// when that finger began.
					Vector2 startingPos = _startPositionArr[currentTouch.fingerId];
					
					switch (currentTouch.phase)
					{
						case TouchPhase.Began:
						{
							_startPositionArr[currentTouch.fingerId] = currentTouch.position; 
							break;
						}
						
						case TouchPhase.Ended:
						{
							validGuestures++;
							
							// Each distance uses only one axis. For example, a move from (100,300)
							// to (260,320) is 160 horizontally and 20 vertically.
							float swipeDistVertical = (new Vector3(0, currentTouch.position.y, 0) - new Vector3(0, startingPos.y, 0)).magnitude;
							float swipeDistHorizontal = (new Vector3(currentTouch.position.x, 0, 0) - new Vector3(startingPos.x, 0, 0)).magnitude;
							float swipeValue = 0;
							
							switch (guestureType)
							{
								// The horizontal test runs first, then the vertical test, which
								// overwrites direction. A diagonal that passes both tests reports
								// Up or Down, and a vertical miss does not clear a horizontal
								// success.
								case GuestureType.Both:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Horizontal, currentTouch, startingPos, swipeDistHorizontal) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Right;
										UpdateSuccessArr(id, true);
									}
										
									else if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Left;
										UpdateSuccessArr(id, true);
									}
										
									else UpdateSuccessArr(id, false);
									
									
									swipeValue = CalculateSwipeValue(GuestureType.Vertical, currentTouch, startingPos, swipeDistVertical) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Up;
										UpdateSuccessArr(id, true);
									}
									else if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Down;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
								case GuestureType.Horizontal:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Horizontal, currentTouch, startingPos, swipeDistHorizontal) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Right;
										UpdateSuccessArr(id, true);
									}
									else if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Left;
										UpdateSuccessArr(id, true);
									}
									else UpdateSuccessArr(id, false);
									break;
								}	
								// The one-direction modes leave the slot's flag unchanged on a
								// miss, unlike Horizontal.
								case GuestureType.LeftOnly:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Horizontal, currentTouch, startingPos, swipeDistHorizontal) ;
									if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Left;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
								case GuestureType.RightOnly:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Horizontal, currentTouch, startingPos, swipeDistHorizontal) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Right;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
								case GuestureType.Vertical:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Vertical, currentTouch, startingPos, swipeDistVertical) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Up;
										UpdateSuccessArr(id, true);
									}
									else if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Down;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
								case GuestureType.UpOnly:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Vertical, currentTouch, startingPos, swipeDistVertical) ;
									if (swipeValue > 0) 
									{
										direction = GuestureDirectionType.Up;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
								case GuestureType.DownOnly:
								{
									swipeValue = CalculateSwipeValue(GuestureType.Vertical, currentTouch, startingPos, swipeDistVertical) ;
									if (swipeValue < 0) 
									{
										direction = GuestureDirectionType.Down;
										UpdateSuccessArr(id, true);
									}
									break;
								}	
							}
							
							
							break;
						}
					}
				}
				
				// direction is shared by all touches this frame, so the last touch that produced a
				// swipe decides it.
				if (GuestureDirectionEvent != null) GuestureDirectionEvent(direction);
				
				if (validGuestures > 0) 
				{
					//Check success array to see if required number of fingers are used
					int trueCount = 0;
					// Flags persist across frames until all touches lift. With requiredFingerCount
					// 2, two fingers that end on different frames can still both count.
					foreach (bool val in _successArr) {if (val) trueCount++;}
					if (trueCount == requiredFingerCount && GuestureSuccessEvent != null) GuestureSuccessEvent();
				}
			}
			else
			{	
				//reset arrays each frame button is released
				_successArr = new bool[requiredFingerCount];
			}
		}
		
		/// <summary>
		/// id is the touch's index in Input.touches, not its finger id. Indexes past
		/// requiredFingerCount are ignored.
		/// </summary>
		private void UpdateSuccessArr(int id, bool isSuccess)
		{
			if (id < _successArr.Length) _successArr[id] = isSuccess;
		}
		
		/// <summary>
		/// Returns +1 or -1 for the direction of movement once the distance reaches the axis
		/// threshold, and otherwise 0. For example, with a minimum of 100 and a start x of 100,
		/// ending at x 40 moves 60 and gives 0, while ending at x 250 moves 150 and gives +1
		/// (Right).
		/// </summary>
		private float CalculateSwipeValue(GuestureType direction, Touch touch, Vector2 startingPos, float swipeDist)
		{
			float result = 0f;
			
			switch (direction)
			{
				case GuestureType.Horizontal:
					if (swipeDist >= minSwipeDistanceHorizontal) 
					{
						result = Mathf.Sign(touch.position.x - startingPos.x);
					}
				break;
				
				case GuestureType.Vertical:
					if (swipeDist >= minSwipeDistanceVertical) 
					{
						result = Mathf.Sign(touch.position.y - startingPos.y);
					}
				break;
			}
			
			return result;
		}
	}
}
