// Stand-in for UnityEngine's Component and Behaviour (the engine is not here).
// Component is partial, so that other stand-in files can add the Unity 4 shortcuts (audio,
// collider, ...). Colliders, renderers and the like derive from Component or Behaviour directly.
using System;

namespace UnityEngine
{
	public partial class Component : Object
	{
		GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set
			{
				if (owner != null)
					owner.name = value;
				else
					base.name = value;
			}
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		// Unity 4's obsolete property.
		public bool active
		{
			get { return owner.active; }
			set { owner.active = value; }
		}

		// Called once the component is attached to its GameObject, before any Awake; and when it is
		// destroyed. For stand-ins (physics, rendering) that keep their own lists.
		internal virtual void EngineAttached()
		{
		}

		internal virtual void EngineDestroyed()
		{
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
