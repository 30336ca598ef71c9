// Stand-in for NGUI's UIScrollView (outside code that can't be had): a panel that is scrolled by moving it.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	/// <summary>
	/// Back to the start: stops any spring and puts the view where it was when it woke.
	/// </summary>
	public void ResetPosition()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		transform.localPosition = mStartPosition;
	}

	/// <summary>
	/// Would fit the scroll bars to the content's bounds; there are no bounds here.
	/// </summary>
	public void UpdatePosition()
	{
	}
}
