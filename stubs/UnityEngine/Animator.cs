// Stand-in for UnityEngine's Animator and AnimatorStateInfo (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Has no state machine: the current state is the last one played or triggered.
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		int m_State;
		float m_Speed = 1f;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		void Enter(int stateNameHash)
		{
			m_State = stateNameHash;
		}

		/// <summary>
		/// Ignores layer and normalizedTime, which Unity uses.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Enter(StringToHash(stateName));
		}

		/// <summary>
		/// Makes the id the current state, unlike Unity, where a trigger only sets a parameter.
		/// </summary>
		public void SetTrigger(int id)
		{
			Enter(id);
		}

		public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

		public float GetFloat(int id)
		{
			float value;
			return m_Floats.TryGetValue(id, out value) ? value : 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State);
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

		internal AnimatorStateInfo(int nameHash)
		{
			m_Name = nameHash;
		}

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == m_Name;
		}
	}
}
