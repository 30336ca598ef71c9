// Stand-in for the engine's message calls (Awake, Update, SendMessage, ...): methods found by
// name through reflection, public or private, cached per type. Exceptions are printed, not thrown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> plainCache = new Dictionary<(Type, string), MethodInfo>();

		// Methods of that name with at most one parameter, from the most derived class up.
		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					if (!list.Exists(x => x.GetParameters().Length == m.GetParameters().Length
						&& (m.GetParameters().Length == 0 || x.GetParameters()[0].ParameterType == m.GetParameters()[0].ParameterType)))
						list.Add(m);
				}
			}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		// The one taking no parameter, or null.
		internal static MethodInfo FindPlain(Type type, string name)
		{
			MethodInfo found;
			if (plainCache.TryGetValue((type, name), out found))
				return found;
			foreach (MethodInfo m in Find(type, name))
			{
				if (m.GetParameters().Length == 0)
				{
					found = m;
					break;
				}
			}
			plainCache[(type, name)] = found;
			return found;
		}

		// Picks the overload for the value: one taking it, else one taking nothing.
		static MethodInfo Pick(MethodInfo[] methods, object value, out object[] args)
		{
			MethodInfo none = null;
			MethodInfo nullable = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					none = none ?? m;
					continue;
				}
				Type p = ps[0].ParameterType;
				if (value != null && p.IsInstanceOfType(value))
				{
					args = new object[] { value };
					return m;
				}
				if (value == null && nullable == null)
					nullable = m;
			}
			if (none != null)
			{
				args = null;
				return none;
			}
			if (nullable != null)
			{
				Type p = nullable.GetParameters()[0].ParameterType;
				args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				return nullable;
			}
			args = null;
			return null;
		}

		// Calls the method if the behaviour has it; returns whether it has. A method returning an
		// IEnumerator is started as a coroutine, as Unity does for Start and messages.
		internal static bool Invoke(MonoBehaviour target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			object[] args;
			MethodInfo m = Pick(methods, value, out args);
			if (m == null)
				return false;
			Call(target, m, args);
			return true;
		}

		// For the per-frame calls: only a method taking nothing.
		internal static void InvokeIfDefined(MonoBehaviour target, string name)
		{
			MethodInfo m = FindPlain(target.GetType(), name);
			if (m != null)
				Call(target, m, null);
		}

		internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && m.ReturnType != typeof(void))
				target.StartCoroutine(routine);
			return result;
		}

		// SendMessage: every MonoBehaviour of the object, enabled or not.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && Invoke(b, name, value))
					received = true;
			}
			return received;
		}
	}
}
