// Stand-in for NGUI's EventDelegate (outside code that can't be had): a callback, or a method named on a script.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument for a named method; made for each of its parameters, holding the parameter's
	/// default until a value is set.
	/// </summary>
	public class Parameter
	{
		public object value;
	}

	Callback mCallback;
	MonoBehaviour mTarget;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		if (target == null || string.IsNullOrEmpty(methodName)) return;

		foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (method.Name != methodName) continue;
			mMethod = method;
			break;
		}
		if (mMethod == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
			return;
		}

		ParameterInfo[] infos = mMethod.GetParameters();
		mParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; ++i)
		{
			Parameter p = new Parameter();
			if (infos[i].HasDefaultValue) p.value = infos[i].DefaultValue;
			else if (infos[i].ParameterType.IsValueType) p.value = Activator.CreateInstance(infos[i].ParameterType);
			mParameters[i] = p;
		}
	}

	public Parameter[] parameters { get { return mParameters; } }

	/// <summary>
	/// Runs the callback or the named method; false when there is nothing left to call (a destroyed
	/// target).
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
			if (!ReferenceEquals(owner, null) && owner == null) return false;
			mCallback();
			return true;
		}
		if (mMethod == null || mTarget == null) return false;

		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; ++i) args[i] = mParameters[i].value;
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	bool Matches(EventDelegate other)
	{
		if (other == null) return false;
		if (mCallback != null || other.mCallback != null) return mCallback == other.mCallback;
		return mTarget == other.mTarget && mMethod == other.mMethod;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A copy, so a callback may add to or remove from the list.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		Add(list, new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			if (ev.Matches(list[i])) return;
		}
		list.Add(ev);
	}
}
