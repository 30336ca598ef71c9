// Stand-in for NGUI's UIPopupList (outside code that can't be had): a list of items with a chosen value; a click picks the next.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The list whose onChange is running.
	/// </summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;

	/// <summary>
	/// Setting a different value runs onChange, with current set to this list.
	/// </summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}

	/// <summary>
	/// A click picks the next item, as choosing it from the opened list would.
	/// </summary>
	void OnClick()
	{
		if (items.Count > 0) value = items[(items.IndexOf(mSelectedItem) + 1) % items.Count];
	}
}
