// Stand-in for the engine's Invoke timers (scaled time; they fire after
// Update, whether or not the behaviour is enabled, until it is destroyed).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string methodName;
			public double due;
			public bool cancelled;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string methodName, float time)
		{
			Entry e = new Entry();
			e.owner = owner;
			e.methodName = methodName;
			e.due = Time.timeD + time;
			entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour owner, string methodName)
		{
			foreach (Entry e in entries)
			{
				if ((object)e.owner == owner && (methodName == null || e.methodName == methodName))
					e.cancelled = true;
			}
		}

		internal static void Run()
		{
			foreach (Entry e in entries.ToArray())
			{
				if (e.cancelled || e.owner.destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (e.due > Time.timeD + 1e-6)
					continue;
				e.cancelled = true;
				MethodInfo method = Messages.FindPlain(e.owner.GetType(), e.methodName);
				if (method == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
					e.cancelled = true;
					continue;
				}
				Messages.Call(e.owner, method, null);
			}
			entries.RemoveAll(x => x.cancelled);
		}

		internal static void Clear()
		{
			entries.Clear();
		}
	}
}
