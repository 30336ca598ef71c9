using UnityEngine;

/// <summary>
/// The on-screen debug log; here its messages go to the console.
/// </summary>
public static class DebugStreamer {
	public static void AddMessage (string message) {
		Debug.Log(message);
	}
}
