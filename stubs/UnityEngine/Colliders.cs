// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider and MeshCollider (the engine is not here).
namespace UnityEngine
{
	// A collider is the world axis-aligned box around its shape.
	public class Collider : Component
	{
		bool m_Enabled = true;

		public Collider()
		{
			Physics.EnsureRegistered();
		}

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				Transform t = transform;
				while (t != null)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
					t = t.parent;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Bounds local;
				if (!LocalBox(out local))
					return new Bounds(transform.position, Vector3.zero);
				return WorldBox(transform, local);
			}
		}

		// The shape's box in the object's own space; false when there is none.
		internal virtual bool LocalBox(out Bounds local)
		{
			local = new Bounds();
			return false;
		}

		// The world box around the eight corners of a local box.
		internal static Bounds WorldBox(Transform t, Bounds local)
		{
			Vector3 min = local.min;
			Vector3 max = local.max;
			Bounds world = new Bounds(t.TransformPoint(min), Vector3.zero);
			// Unrotated all the way up: two opposite corners give the box.
			Transform up = t;
			while (up != null && up.localRotation == Quaternion.identity)
				up = up.parent;
			if (up == null)
			{
				world.Encapsulate(t.TransformPoint(max));
				return world;
			}
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
				world.Encapsulate(t.TransformPoint(corner));
			}
			return world;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool LocalBox(out Bounds local)
		{
			local = new Bounds(center, size);
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override bool LocalBox(out Bounds local)
		{
			local = new Bounds(center, Vector3.one * (radius * 2f));
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool smoothSphereCollisions { get; set; }

		internal override bool LocalBox(out Bounds local)
		{
			if (sharedMesh == null)
			{
				local = new Bounds();
				return false;
			}
			local = sharedMesh.bounds;
			return true;
		}
	}
}
