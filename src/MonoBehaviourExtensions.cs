/*
 * Schedules an action on a MonoBehaviour's coroutines: once after a delay, once next frame, or
 * every frame for a span of time. Each public method starts its routine only when the host
 * GameObject is itself active; otherwise it logs a warning and the action never runs.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensions
{
	public static void DoAfterSeconds(this MonoBehaviour monoBehaviour, float seconds, System.Action action,
	                                  bool ignoreTimeScale = false)
	{
		if (monoBehaviour.gameObject.activeSelf)
		{
			monoBehaviour.StartCoroutine(DoAfterSecondsRoutine(seconds, action, ignoreTimeScale));
		}
		else
		{
			Debug.LogWarning("Coroutine not started because base object is inactive");
		}
	}

	private static IEnumerator DoAfterSecondsRoutine(float seconds, System.Action action, bool ignoreTimeScale)
	{
		if (ignoreTimeScale)
		{
			float realTime = Time.realtimeSinceStartup;
			float t = 0;

			// With ignoreTimeScale, elapsed time is summed from real-time gaps between frames, so
			// a timeScale of zero does not stall it; this first yield keeps the action out of the
			// calling frame.
			yield return null;

			while (t < seconds)
			{
				t += Time.realtimeSinceStartup - realTime;
				realTime = Time.realtimeSinceStartup;
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(seconds);
		}

		action();
	}

	public static void DoNextFrame(this MonoBehaviour monoBehaviour, System.Action action)
	{
		if (monoBehaviour.gameObject.activeSelf)
		{
			monoBehaviour.StartCoroutine(DoNextFrameRoutine(action));
		}
		else
		{
			Debug.LogWarning("Coroutine not started because base object is inactive");
		}
	}

	private static IEnumerator DoNextFrameRoutine(System.Action action)
	{
		yield return null;
		action();
	}

	public static void RepeatForSeconds(this MonoBehaviour monoBehaviour, float seconds, System.Action action,
	                                    bool ignoreTimeScale = false)
	{
		if (monoBehaviour.gameObject.activeSelf)
		{
			monoBehaviour.StartCoroutine(RepeatForSecondsRoutine(seconds, action, ignoreTimeScale));
		}
		else
		{
			Debug.LogWarning("Coroutine not started because base object is inactive");
		}
	}

	private static IEnumerator RepeatForSecondsRoutine(float seconds, System.Action action, bool ignoreTimeScale)
	{
		float realTime = Time.realtimeSinceStartup;
		float t = 0;

		yield return null;

		// Time is added before each call, so with seconds 0.5 and 0.25 s frames the action runs at
		// t 0.25 and 0.5, then the check fails; with seconds 0 it never runs.
		while (t < seconds)
		{
			if (ignoreTimeScale)
			{
				t += Time.realtimeSinceStartup - realTime;
				realTime = Time.realtimeSinceStartup;
			}
			else
			{
				t += Time.deltaTime;
			}

			action();

			yield return null;
		}
	}
}
