// Stand-in for UnityEngine's Rigidbody (the engine is not here).
namespace UnityEngine
{
	// Moved by Physics each fixed step: by its velocity, pulled down when useGravity is on, not at
	// all when kinematic or asleep.
	public class Rigidbody : Component
	{
		Vector3 m_Velocity;

		public Rigidbody()
		{
			Physics.EnsureRegistered();
		}

		internal bool sleeping;

		// Setting a velocity wakes the body.
		public Vector3 velocity
		{
			get { return m_Velocity; }
			set
			{
				m_Velocity = value;
				sleeping = false;
			}
		}

		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		// Stops the body until a velocity is set again.
		public void Sleep()
		{
			m_Velocity = Vector3.zero;
			sleeping = true;
		}
	}
}
