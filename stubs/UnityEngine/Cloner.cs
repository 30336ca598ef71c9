// Stand-in for the engine's Instantiate: a deep copy of a GameObject hierarchy and of its
// components' fields by reflection. References to objects inside the copied hierarchy point to
// the copies; references outside are kept. The clones are woken once fully copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 8;

		static readonly Assembly engineAssembly = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
				source = sourceComponent.gameObject;
			if (source == null)
				return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			Engine.BeginLoading();
			try
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				Transform t = clone.transform;
				t.localScale = source.transform.localScale;
				t.position = placed ? position : source.transform.position;
				t.rotation = placed ? rotation : source.transform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component from = pair.Key as Component;
					if (from != null && !(from is Transform))
						CopyFields(from, (Component)pair.Value, map);
				}
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					Component to = pair.Value as Component;
					if (to != null && !(to is Transform))
						Engine.ComponentAdded(to);
				}
			}
			finally
			{
				Engine.EndLoading();
			}
			return sourceComponent != null ? map[sourceComponent] : clone;
		}

		// The objects and components, in the same order, without waking anything.
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.isStatic = source.isStatic;
			copy.activeSelfValue = source.activeSelfValue;
			Transform from = source.transform;
			Transform to = copy.transform;
			map[from] = to;
			to.SetParentRaw(parent);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = copy.NewComponent(c.GetType());
				if (cc == null)
					continue;
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)cc).enabledValue = b.enabledValue;
				map[c] = cc;
			}
			foreach (Transform child in from.children)
				CloneTree(child.gameObject, to, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				bool copied;
				object value = CopyValue(f.GetValue(from), f.FieldType, Unity(f), map, 0, out copied);
				if (copied)
					f.SetValue(to, value);
			}
		}

		// Fields to copy: for game scripts those Unity would serialize (public or
		// [SerializeField], not [NonSerialized], not static or readonly); for the stand-ins in this
		// assembly every instance field but delegates.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!IsEngine(t))
					{
						if (NonSerialized(f) || f.IsInitOnly)
							continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
							continue;
						if (!Serializable(f.FieldType))
							continue;
					}
					list.Add(f);
				}
			}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		static bool IsEngine(Type t)
		{
			return t.Assembly == engineAssembly;
		}

		static bool NonSerialized(FieldInfo f)
		{
			return f.IsDefined(typeof(NonSerializedAttribute), false);
		}

		static bool MarkedSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool Unity(FieldInfo f)
		{
			return !IsEngine(f.DeclaringType);
		}

		// The types Unity serializes: primitives, strings, enums, engine objects, structs, classes
		// marked [Serializable] or of the engine (AnimationCurve...), and arrays or List<> of those.
		static bool Serializable(Type t)
		{
			// Any struct passes here, though Unity serializes a custom struct only when it is
			// marked [Serializable], so an unmarked struct field of a game script is copied to the
			// clone here but left at its default by Unity.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			// Only jagged and multi-dimensional arrays are refused; a list of lists or arrays, or
			// an array of lists, passes here, while Unity serializes no nested container.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && (MarkedSerializable(t) || IsEngine(t))
				&& !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Type declared, bool unityRules, Dictionary<Object, Object> map, int depth, out bool copied)
		{
			copied = true;
			if (value == null)
			{
				// Unity never leaves a serialized string, array or list null.
				if (unityRules && declared == typeof(string))
					return string.Empty;
				if (unityRules && declared.IsArray)
					return Array.CreateInstance(declared.GetElementType(), 0);
				if (unityRules && declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
					return Activator.CreateInstance(declared);
				// A null field of a [Serializable] class type stays null in the copy, whereas
				// Unity's serializer, which has no null for such classes, gives the clone a new
				// instance.
				return null;
			}
			Object unityObject = value as Object;
			if ((object)unityObject != null)
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string)
				return value;
			if (depth >= MaxDepth)
			{
				copied = false;
				return null;
			}
			Array array = value as Array;
			if (array != null)
			{
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					bool ok;
					object item = CopyValue(array.GetValue(i), element, unityRules, map, depth + 1, out ok);
					copy.SetValue(ok ? item : array.GetValue(i), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					bool ok;
					object itemCopy = CopyValue(item, element, unityRules, map, depth + 1, out ok);
					list.Add(ok ? itemCopy : item);
				}
				return list;
			}
			if (!unityRules && value is IDictionary && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					bool ok;
					object v = CopyValue(entry.Value, typeof(object), false, map, depth + 1, out ok);
					dictionary[entry.Key] = ok ? v : entry.Value;
				}
				return dictionary;
			}
			if (type.IsValueType)
			{
				if (type.IsPrimitive || IsEngine(type) || !HasReferences(type))
					return value;
				return CopyObject(value, type, map, depth);
			}
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				copied = !unityRules;
				return unityRules ? null : value;
			}
			if (MarkedSerializable(type) || IsEngine(type))
			{
				if (typeof(IEnumerable).IsAssignableFrom(type))
					return value;
				object copy;
				try
				{
					copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
						? Activator.CreateInstance(type, true)
						: RuntimeHelpers.GetUninitializedObject(type);
				}
				catch (Exception)
				{
					return value;
				}
				return CopyObject(value, copy, map, depth);
			}
			// Anything else is shared as it is (stand-ins) or not copied (game scripts).
			copied = !unityRules;
			return value;
		}

		static bool HasReferences(Type type)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
					return true;
			}
			return false;
		}

		static object CopyObject(object from, Type boxedType, Dictionary<Object, Object> map, int depth)
		{
			object copy = RuntimeHelpers.GetUninitializedObject(boxedType);
			return CopyObject(from, copy, map, depth);
		}

		static object CopyObject(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool unity = !IsEngine(t);
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsLiteral)
						continue;
					bool include = unity
						? !NonSerialized(f) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)
						: !typeof(Delegate).IsAssignableFrom(f.FieldType);
					if (!include)
						continue;
					object value = f.GetValue(from);
					bool ok;
					object copied = CopyValue(value, f.FieldType, unity, map, depth + 1, out ok);
					f.SetValue(to, ok ? copied : value);
				}
			}
			return to;
		}
	}
}
