// Stand-in for NGUI's UIScrollBar (outside code that can't be had): a value from 0 to 1.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mValue = 0f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
