// Stand-in for NGUI's UIWidget (outside code that can't be had): a coloured element; its alpha is its colour's alpha.
using UnityEngine;

public class UIWidget : UIRect
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}
