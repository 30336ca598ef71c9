/*
 * Coroutine bodies that run an action after a scaled-time delay or next frame; callers must pass
 * them to StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public static class UsefulRoutines
{
	public static IEnumerator DoAfterSeconds(float seconds, System.Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	public static IEnumerator DoNextFrame(System.Action action)
	{
		yield return null;
		action();
	}
}
