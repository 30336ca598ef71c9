using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Finds every class marked [GAPITestSpec], creates it and runs its [GAPITest] methods in id order,
/// one at a time. A test reports once through TestComplete, often later from a server callback,
/// and only then does the next one start.
/// </summary>
public class GAPITestRunner : MonoBehaviour {

	private Queue<KeyValuePair<object, MethodInfo>> tests = new Queue<KeyValuePair<object, MethodInfo>>();
	private bool waiting;
	public int passed;
	public int failed;

	IEnumerator Start () {
		// EvreNex sets itself up in its own Start, so the tests begin a frame later.
		yield return null;
		var specs = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.Where(t => t.GetCustomAttribute<GAPITestSpecAttribute>() != null)
			.OrderBy(t => t.GetCustomAttribute<GAPITestSpecAttribute>().id, StringComparer.Ordinal);
		foreach (Type spec in specs) {
			object instance = Activator.CreateInstance(spec);
			var methods = spec.GetMethods().Where(m => m.GetCustomAttribute<GAPITestAttribute>() != null)
				.OrderBy(m => m.GetCustomAttribute<GAPITestAttribute>().id, StringComparer.Ordinal);
			foreach (MethodInfo method in methods) {
				tests.Enqueue(new KeyValuePair<object, MethodInfo>(instance, method));
			}
		}
		while (tests.Count > 0) {
			var test = tests.Dequeue();
			var spec = test.Key.GetType().GetCustomAttribute<GAPITestSpecAttribute>();
			var info = test.Value.GetCustomAttribute<GAPITestAttribute>();
			Debug.Log("GAPI test " + spec.id + " " + info.id + ": " + info.description);
			waiting = true;
			try {
				test.Value.Invoke(test.Key, new object[] { this });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				TestComplete(spec.id, info.id, GAPITestStatus.FAILED);
			}
			while (waiting) {
				yield return null;
			}
		}
		Debug.Log("GAPI tests done: " + passed + " passed, " + failed + " failed");
	}

	public void TestComplete (string specId, string testId, GAPITestStatus status) {
		if (!waiting) {
			return;
		}
		waiting = false;
		if (status == GAPITestStatus.PASSED) {
			passed++;
		} else {
			failed++;
		}
		Debug.Log("GAPI test " + specId + " " + testId + ": " + status);
	}
}
