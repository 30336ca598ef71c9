// Stand-in for NGUI's UI2DSprite (outside code that can't be had): keeps its fill, draws nothing.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
