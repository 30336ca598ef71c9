// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip, AnimationEvent, AnimationCurve, Keyframe and WrapMode (the engine is not here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	// Animates nothing; keeps which states play and how far they are. A playing clip's events are
	// sent to the object (SendMessage) once per frame as its time passes them.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		static readonly List<Animation> s_WithEvents = new List<Animation>();

		static Animation()
		{
			Engine.UpdateHooks.Add(Tick);
			Engine.ResetHooks.Add(s_WithEvents.Clear);
		}

		static void Tick()
		{
			foreach (Animation anim in s_WithEvents.ToArray())
			{
				if (anim == null || anim.gameObject == null)
				{
					s_WithEvents.Remove(anim);
					continue;
				}
				if (!anim.enabled || !anim.gameObject.activeInHierarchy)
					continue;
				foreach (AnimationState state in anim.m_States.ToArray())
				{
					bool advance = state.playing;
					foreach (AnimationEvent e in state.TakeDue())
						anim.gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			State(newName).clip = clip;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
						return state;
				}
				return null;
			}
		}

		AnimationState State(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				state = new AnimationState(name, wrapMode);
				m_States.Add(state);
			}
			return state;
		}

		// The default clip's state.
		public bool Play()
		{
			if (clip == null)
				return false;
			if (this[clip.name] == null)
				AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the others and starts this one from the beginning; a name not added yet gets a
		// state of its own.
		public bool Play(string animation)
		{
			AnimationState target = State(animation);
			foreach (AnimationState state in m_States)
			{
				if (state != target)
					state.Stop();
			}
			target.Start();
			if (target.clip != null && target.clip.events.Length > 0 && !s_WithEvents.Contains(this))
				s_WithEvents.Add(this);
			return true;
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.playing;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_States).GetEnumerator();
		}
	}

	// Its time runs on with game time times its speed while it plays; a state that does not loop
	// stops at its length.
	public class AnimationState
	{
		bool m_Playing;
		float m_Time;
		float m_Speed = 1f;
		float m_Since;
		readonly List<AnimationEvent> m_Due = new List<AnimationEvent>();

		internal AnimationState(string name, WrapMode wrapMode)
		{
			this.name = name;
			this.wrapMode = wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode { get; set; }

		public float length { get { return clip != null ? clip.length : 1f; } }

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		internal bool playing
		{
			get
			{
				Advance();
				return m_Playing;
			}
		}

		void Advance()
		{
			float now = Time.time;
			if (m_Playing)
			{
				float before = m_Time;
				m_Time += (now - m_Since) * m_Speed;
				if (clip != null)
				{
					foreach (AnimationEvent e in clip.events)
					{
						if (e.time > before && e.time <= m_Time)
							m_Due.Add(e);
					}
				}
				bool loops = wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever;
				if (!loops && m_Time >= length)
				{
					m_Time = 0f;
					m_Playing = false;
				}
			}
			m_Since = now;
		}

		// The events passed since the last call.
		internal AnimationEvent[] TakeDue()
		{
			AnimationEvent[] due = m_Due.ToArray();
			m_Due.Clear();
			return due;
		}

		internal void Start()
		{
			Advance();
			m_Time = 0f;
			m_Playing = true;
		}

		internal void Stop()
		{
			Advance();
			m_Time = 0f;
			m_Playing = false;
		}
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		// A blank clip, one second long or as long as its last event.
		public AnimationClip()
		{
		}

		public float length
		{
			get
			{
				float last = 1f;
				foreach (AnimationEvent e in m_Events)
					last = Mathf.Max(last, e.time);
				return last;
			}
		}

		public AnimationEvent[] events { get { return m_Events.ToArray(); } }

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}

		public float time { get; set; }
		public float value { get; set; }
	}

	// Evaluates by straight lines between its keys, holding the first and last values beyond them.
	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe a = m_Keys[i - 1];
				Keyframe b = m_Keys[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					return span > 0f ? Mathf.Lerp(a.value, b.value, (time - a.time) / span) : b.value;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
