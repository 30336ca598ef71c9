// Stand-in for NGUI's UIPanel (outside code that can't be had): a panel's alpha is its own.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth = 0;

	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
