// Stand-in for UnityEngine's GameObject (the engine is not here).
// Partial, so that other stand-in files can add the Unity 4 shortcuts (audio, collider, ...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each object keeps its components in a list that starts with its own Transform, and registers
	/// itself with Engine when it is built; an object built while a prefab is loading stays outside
	/// the scene. Component, tag and name lookups run over that list and the transform tree and
	/// skip destroyed components. AddComponent first adds any required components, then lets Engine
	/// wake the new one.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		// False for prefab assets: they are outside the scene, never woken or updated.
		internal bool inScene;
		internal bool keepOnLoad;
		Transform transformValue;

		string tagValue = "Untagged";

		public string tag
		{
			get { return tagValue; }
			// Any string is accepted here, unlike Unity, which gives an error for a tag that is
			// not defined in the project's tag list.
			set { tagValue = value; }
		}

		/// <summary>
		/// Any value is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
		/// error otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transformValue = new Transform();
			transformValue.gameObject = this;
			components.Add(transformValue);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelfValue)
					return false;
				Transform parent = transformValue.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		// Unity 4's obsolete property.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfValue == value)
				return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}

		public bool CompareTag(string tag)
		{
			// This is a plain string comparison, so an undefined tag just gives false, unlike
			// Unity, which also reports an error for a tag that is not defined.
			return this.tag == tag;
		}

		// Components

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<Component> found = new List<Component>();
			CollectComponents(typeof(T), found);
			return Cast<T>(found);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in transformValue.children)
			{
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found);
			return Cast<T>(found);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		void CollectComponents(Type type, List<Component> found)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					found.Add(c);
			}
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			CollectComponents(type, found);
			foreach (Transform child in transformValue.children)
				child.gameObject.CollectInChildren(type, includeInactive, found);
		}

		static T[] Cast<T>(List<Component> found)
		{
			T[] array = new T[found.Count];
			for (int i = 0; i < found.Count; i++)
				array[i] = (T)(object)found[i];
			return array;
		}

		public Component AddComponent(Type componentType)
		{
			if (destroyed)
			{
				Debug.LogError("AddComponent on a destroyed GameObject");
				return null;
			}
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asked for a type that is not a component: " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
				return transformValue;
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
					AddComponent(require.m_Type0);
			}
			Component c = NewComponent(componentType);
			if (c == null)
				return null;
			Engine.ComponentAdded(c);
			return c;
		}

		// Creates and attaches a component without waking it (used here and when cloning).
		internal Component NewComponent(Type componentType)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.gameObject = this;
			components.Add(c);
			c.EngineAttached();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Resolves the type name over every loaded assembly (full name first, then short name).
		public Component AddComponent(string className)
		{
			Type type = Engine.FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent: no component type named '" + className + "'");
				return null;
			}
			return AddComponent(type);
		}

		// Messages

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finding

		// A name, or a path such as "a/b" (a leading '/' means from a root); active objects only.
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!fromRoot || t.parent == null))
					return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag simply finds nothing here, in this method and the next, unlike Unity,
		/// which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.tag == tag && go.activeInHierarchy)
					found.Add(go);
			}
			return found.ToArray();
		}
	}
}
