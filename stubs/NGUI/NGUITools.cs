// Stand-in for NGUI's NGUITools (outside code that can't be had): the helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Switches the object on or off; its children go with it (they are active in the hierarchy only
	/// while it is), each keeping its own state.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>
	/// Raises the depth of the object's panels above every other panel.
	/// </summary>
	public static void BringForward(GameObject go)
	{
		UIPanel[] mine = go.GetComponentsInChildren<UIPanel>(true);
		if (mine.Length == 0) return;

		int lowest = int.MaxValue;
		foreach (UIPanel p in mine) lowest = Mathf.Min(lowest, p.depth);

		int highest = int.MinValue;
		foreach (Object o in Object.FindObjectsOfType(typeof(UIPanel)))
		{
			UIPanel p = (UIPanel)o;
			if (System.Array.IndexOf(mine, p) < 0) highest = Mathf.Max(highest, p.depth);
		}

		if (highest == int.MinValue || lowest > highest) return;
		int shift = highest - lowest + 1;
		foreach (UIPanel p in mine) p.depth += shift;
	}
}
