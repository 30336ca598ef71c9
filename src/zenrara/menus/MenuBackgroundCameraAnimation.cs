/*
 * Slides a menu background camera along the x axis in response to ZenraRaManager camera events.
 * Each move shifts a running target by a fixed distance, either tweened or instant. A reset tweens
 * back to the x read in Awake and ignores further moves until that tween ends. The event
 * subscriptions last from Awake until OnDestroy.
 */
using UnityEngine;
using wellevio;
using Holoville.HOTween;

namespace zenrara.menus
{
	public class MenuBackgroundCameraAnimation : MonoBehaviour
	{
		[SerializeField]
		private Camera _camera;
		[SerializeField]
		private float _duration = 1.0f;
		[SerializeField]
		private float _distance = 5.0f;

		
		private ZenraRaManager _wolfManager;
		private float _startingPosX;
		private float _destinationX;
		/// <summary>
		/// This is true from the start of a reset until its tween completes; moves that arrive in
		/// that time are dropped.
		/// </summary>
		private bool _isReseting;
		
		void Awake () 
		{
			_wolfManager = ZenraRaManager.Instance;
			_wolfManager.CameraMoveEvent += OnCameraMove;
			_wolfManager.CameraResetEvent += OnCameraReset;

			_startingPosX = _camera.transform.position.x;			
			_destinationX = _startingPosX;
		}
		
		// Use this for initialization
		void Start () 
		{
			
		}
		
		void OnDestroy ()
		{
			if (_wolfManager != null)
			{
				_wolfManager.CameraMoveEvent -= OnCameraMove;
				_wolfManager.CameraResetEvent -= OnCameraReset;
				_wolfManager = null;
			}
		}
		
		void OnCameraMove (ZenraRaManager.CameraMoveDirectionType direction, bool isInstant)
		{
			if (!_isReseting)
			{
				// Moves build on the target rather than the camera's current position. For
				// example, with a start of 0 and a distance of 5, Left then Left aims for 10, and
				// a Right after that aims for 5, even if earlier tweens are still running.
				float destination = 0.0f;
				switch (direction) {
					case ZenraRaManager.CameraMoveDirectionType.Left: 
						// Left moves the camera toward positive x and Right toward negative, from
						// where the last move ends; y and z are forced to 0.
						destination = _destinationX += _distance;
						if (!isInstant) 
						{
							HOTween.To(_camera.transform, _duration, new TweenParms()
							           .Prop("position", new Vector3(destination,0,0))
							           .Ease(EaseType.EaseInOutCubic)
							           );
						}else{
							_camera.transform.position = new Vector3(destination, 0, 0);
						}
						break;
					case ZenraRaManager.CameraMoveDirectionType.Right:
						destination = _destinationX -= _distance;
						if (!isInstant) 
						{
							HOTween.To(_camera.transform, _duration, new TweenParms()
							           .Prop("position", new Vector3(destination,0,0))
							           .Ease(EaseType.EaseInOutCubic)
							           );
						}else{
							_camera.transform.position = new Vector3(destination, 0, 0);
						}
						break;
				}					
			}
		}

		void OnCameraReset ()
		{
			_isReseting = true;
			// The running target is reset too, so the next move starts from the original position.
			_destinationX = _startingPosX;

			HOTween.To(_camera.transform, _duration, new TweenParms()
			           .Prop("position", new Vector3(_startingPosX,0,0))
			           .Ease(EaseType.EaseInOutCubic)
			           .OnComplete(this.ResetComplete)
			           );
		}

		void ResetComplete ()
		{
			_isReseting = false;
		}
	}
}
