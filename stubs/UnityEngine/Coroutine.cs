// Stand-in for UnityEngine's Coroutine, and the engine's coroutine scheduler (the engine is not
// here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs MonoBehaviour coroutines on the engine's frame loop. Start steps the routine at once to
	/// its first yield, SetWait records what the yielded value asks for, and Resume, called from
	/// each phase of a frame, steps every waiting coroutine whose condition holds in that phase.
	/// The shared tick counter stops a coroutine from resuming in the same phase it yielded in, and
	/// a coroutine whose object is destroyed or inactive is dropped. A coroutine that finishes
	/// resumes the coroutines waiting on it right away. Stop and StopAll only mark coroutines done,
	/// and the next Resume removes them.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;

		// What it waits for.
		internal Coroutines.Wait wait;
		internal double until;
		internal object waitFor;
		internal long waitTick;
		internal int lastFrame;

		internal Coroutine()
		{
		}
	}

	internal static class Coroutines
	{
		internal enum Phase { Fixed, Update, EndOfFrame }
		internal enum Wait { NextFrame, Seconds, Until, EndOfFrame, FixedUpdate }

		static readonly List<Coroutine> running = new List<Coroutine>();
		// Counts resume phases, so that a coroutine never resumes in the phase it yielded in.
		static long tick;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			GameObject go = owner.gameObject;
			if (owner.destroyed || go == null || !go.inScene || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			running.Add(co);
			Advance(co);
			return co;
		}

		// StartCoroutine(string[, value]): a method returning IEnumerator, public or private.
		internal static Coroutine Start(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo[] methods = Messages.Find(owner.GetType(), methodName);
			MethodInfo method = null;
			foreach (MethodInfo m in methods)
			{
				int count = m.GetParameters().Length;
				if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && (count == 1) == hasValue)
					method = m;
			}
			// As the engine, a method that takes another number of parameters is not called.
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = null;
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 1)
			{
				object arg = value;
				if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
					arg = Convert.ChangeType(arg, ps[0].ParameterType);
				else if (arg == null && ps[0].ParameterType.IsValueType)
					arg = Activator.CreateInstance(ps[0].ParameterType);
				args = new object[] { arg };
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)method.Invoke(owner, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			return Start(owner, routine, methodName);
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				co.lastFrame = Time.frameCount;
				bool more;
				try
				{
					more = co.routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (co.done)
					return;
				if (!more)
				{
					Complete(co);
					return;
				}
				if (SetWait(co, co.routine.Current))
					return;
			}
		}

		// False when there is nothing to wait for (a nested coroutine that already finished).
		static bool SetWait(Coroutine co, object value)
		{
			co.waitTick = tick;
			co.waitFor = null;
			co.wait = Wait.NextFrame;
			if (value == null)
				return true;
			WaitForSeconds seconds = value as WaitForSeconds;
			if (seconds != null)
			{
				co.wait = Wait.Seconds;
				co.until = Time.timeD + seconds.seconds;
				return true;
			}
			if (value is WaitForEndOfFrame)
			{
				co.wait = Wait.EndOfFrame;
				return true;
			}
			if (value is WaitForFixedUpdate)
			{
				co.wait = Wait.FixedUpdate;
				return true;
			}
			IEnumerator nested = value as IEnumerator;
			if (nested != null)
				value = Start(co.owner, nested, null);
			Coroutine other = value as Coroutine;
			if (other != null)
			{
				if (other.done)
					return false;
				co.wait = Wait.Until;
				co.waitFor = other;
				return true;
			}
			if (value is WWW || value is YieldInstruction)
			{
				co.wait = Wait.Until;
				co.waitFor = value;
			}
			return true;
		}

		static bool Waiting(object waitFor)
		{
			Coroutine co = waitFor as Coroutine;
			if (co != null)
				return !co.done;
			WWW www = waitFor as WWW;
			if (www != null)
				return !www.isDone;
			YieldInstruction instruction = waitFor as YieldInstruction;
			return instruction != null && instruction.keepWaiting;
		}

		// A coroutine that ran to its end lets the coroutines waiting on it go on at once.
		static void Complete(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine parent in running.ToArray())
			{
				if (!parent.done && parent.wait == Wait.Until && parent.waitFor == (object)co && Alive(parent))
					Advance(parent);
			}
		}

		static bool Alive(Coroutine co)
		{
			GameObject go = co.owner.gameObject;
			return !co.owner.destroyed && go != null && !go.destroyed && go.activeInHierarchy;
		}

		internal static void Resume(Phase phase)
		{
			tick++;
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || co.waitTick >= tick)
					continue;
				if (!Alive(co))
				{
					co.done = true;
					continue;
				}
				bool ready;
				bool nextFrame = co.lastFrame < Time.frameCount;
				switch (co.wait)
				{
				case Wait.Seconds:
					ready = phase == Phase.Update && nextFrame && Time.timeD >= co.until - 1e-6;
					break;
				case Wait.Until:
					ready = phase == Phase.Update && nextFrame && !Waiting(co.waitFor);
					break;
				case Wait.EndOfFrame:
					ready = phase == Phase.EndOfFrame;
					break;
				case Wait.FixedUpdate:
					ready = phase == Phase.Fixed;
					break;
				default:
					ready = phase == Phase.Update && nextFrame;
					break;
				}
				if (ready)
					Advance(co);
			}
			running.RemoveAll(c => c.done);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in running)
			{
				if ((object)co.owner == owner && co.methodName == methodName)
					co.done = true;
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in running)
			{
				if ((object)co.owner == owner)
					co.done = true;
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine co in running)
				co.done = true;
			running.Clear();
			tick = 0;
		}
	}
}
