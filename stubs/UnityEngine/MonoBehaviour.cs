// Stand-in for UnityEngine's MonoBehaviour (the engine is not here).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by the Engine.
		internal bool awoken;
		internal bool live;      // OnEnable called and not yet OnDisable
		internal bool started;
		internal bool deferred;  // created inside a loading scope, woken when it ends

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Coroutines.Start(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Coroutines.Start(this, methodName, value, true);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Invokes.Add(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Invokes.Cancel(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
