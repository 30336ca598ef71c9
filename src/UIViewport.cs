using UnityEngine;

/// <summary>
/// This script, attached to a camera, allows you to modify an existing camera
/// to make it draw into a specific area of the screen, leaving the rest blank.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right point gives the rect's bottom edge and
			// the top-left point its top edge. The rect is normalised to 0..1 by screen size.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			// Scales the orthographic size with the rect's height, so content keeps its on-screen
			// size when the area shrinks.
			float ortho = fullSize * rect.height;

			// Assigns only when the value changed, so an equal value is not written again every
			// frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != ortho) mCam.orthographicSize = ortho;
		}
	}
}
