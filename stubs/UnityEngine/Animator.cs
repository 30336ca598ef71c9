// Stand-in for UnityEngine's Animator and AnimatorStateInfo (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Has no state machine: the current state is the last one played or triggered, and its
	// normalized time runs on with game time times the speed.
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_Integers = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		int m_State;
		float m_StateTime;
		float m_Since;
		float m_Speed = 1f;

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Advance();
				m_Speed = value;
			}
		}

		void Advance()
		{
			float now = Time.time;
			m_StateTime += (now - m_Since) * m_Speed;
			m_Since = now;
		}

		void Enter(int stateNameHash)
		{
			Advance();
			m_State = stateNameHash;
			m_StateTime = 0f;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Enter(StringToHash(stateName));
		}

		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			Enter(id);
		}

		public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			float value;
			return m_Floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetInteger(string name, int value) { m_Integers[StringToHash(name)] = value; }
		public int GetInteger(string name)
		{
			int value;
			return m_Integers.TryGetValue(StringToHash(name), out value) ? value : 0;
		}

		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public bool GetBool(string name)
		{
			bool value;
			return m_Bools.TryGetValue(StringToHash(name), out value) && value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return new AnimatorStateInfo(m_State, m_StateTime);
		}

		// CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in name)
			{
				crc ^= (byte)ch;
				for (int i = 0; i < 8; i++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public struct AnimatorStateInfo
	{
		int m_Name;
		float m_Time;

		internal AnimatorStateInfo(int nameHash, float time)
		{
			m_Name = nameHash;
			m_Time = time;
		}

		public int nameHash { get { return m_Name; } }

		// States have no clips here: each is one second long.
		public float length { get { return 1f; } }
		public float normalizedTime { get { return m_Time / length; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_Name;
		}
	}
}
