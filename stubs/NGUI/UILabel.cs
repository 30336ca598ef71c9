// Stand-in for NGUI's UILabel (outside code that can't be had): keeps its text, draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
