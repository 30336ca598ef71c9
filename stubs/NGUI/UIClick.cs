// Stand-in for the click that NGUI's UICamera delivers to the object under the pointer (outside code that can't be had).
using UnityEngine;

public static class UIClick
{
	/// <summary>
	/// Clicks go as NGUI would: nothing reaches an inactive object, one whose collider is off or a
	/// disabled UIButton; otherwise "OnClick" goes to every script on it (UIButton runs its onClick
	/// list, UIEventListener its onClick). False when the click did not reach the object.
	/// </summary>
	public static bool Send(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
