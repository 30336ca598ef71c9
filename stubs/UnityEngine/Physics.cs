// Stand-in for UnityEngine's Physics, LayerMask, RaycastHit, Collision and PhysicMaterial (the engine is not here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Colliders are axis-aligned boxes (their bounds). Each fixed step moves the rigidbodies by
	// their velocity and sends the trigger and collision messages for boxes that start or stop
	// overlapping.
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		const int AllLayers = ~0;

		// Not read by the scripts; the fixed step pulls bodies with it.
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// A body is lifted onto a solid box whose top is at most this far above its bottom (floors
		// and low steps hold the runner up; nothing else pushes back).
		const float stepHeight = 0.5f;

		static readonly bool[,] ignoredLayers = new bool[32, 32];

		// The pairs of colliders touching after the last step, and whether each is a trigger pair.
		static Dictionary<ColliderPair, bool> contacts = new Dictionary<ColliderPair, bool>();

		static Physics()
		{
			Engine.FixedStepHooks.Add(Step);
			Engine.ResetHooks.Add(Reset);
			Reset();
		}

		// The project's collision matrix: the flashlight runs through the obstacles (layer 31).
		static void Reset()
		{
			System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			IgnoreLayerCollision(LayerMask.NameToLayer("Flashlight"), 31);
			contacts = new Dictionary<ColliderPair, bool>();
		}

		// Touching the class runs the static constructor, which registers the step.
		internal static void EnsureRegistered()
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// The nearest box in front of the origin; a box the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask))
					continue;
				float distance;
				if (!RayBox(origin, dir, c.bounds, out distance) || distance <= 0f || distance > maxDistance)
					continue;
				if (found && distance >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit(c, origin + dir * distance, distance);
			}
			return found;
		}

		// Every box the moving sphere touches (the box grown by the radius); boxes it starts in
		// are returned at distance 0.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask))
					continue;
				Bounds b = c.bounds;
				if (b.SqrDistance(origin) <= radius * radius)
				{
					hits.Add(new RaycastHit(c, origin, 0f));
					continue;
				}
				if (dir == Vector3.zero)
					continue;
				Bounds grown = b;
				grown.Expand(radius * 2f);
				float distance;
				if (!RayBox(origin, dir, grown, out distance) || distance > maxDistance)
					continue;
				Vector3 centre = origin + dir * distance;
				hits.Add(new RaycastHit(c, b.ClosestPoint(centre), distance));
			}
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		// Slab test giving where the ray enters the box and the face it enters through.
		static bool RayBox(Vector3 origin, Vector3 dir, Bounds box, out float distance)
		{
			Vector3 lo = box.min;
			Vector3 hi = box.max;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(dir[i]) < 1E-08f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i];
				float t2 = (hi[i] - origin[i]) / dir[i];
				if (t1 > t2)
				{
					float t = t1; t1 = t2; t2 = t;
				}
				if (t1 > tMin)
					tMin = t1;
				if (t2 < tMax)
					tMax = t2;
			}
			if (tMax < 0f || tMin > tMax || float.IsNegativeInfinity(tMin))
				return false;
			distance = tMin;
			return true;
		}

		// Enabled colliders on active objects.
		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (IsLive(c))
					list.Add(c);
			}
			return list;
		}

		static bool IsLive(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		static bool Collides(Collider a, Collider b)
		{
			return !ignoredLayers[a.gameObject.layer, b.gameObject.layer];
		}

		// Boxes that touch count as overlapping, so a body resting on a floor stays in contact.
		static bool Overlap(Bounds a, Bounds b)
		{
			const float e = 1E-04f;
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x + e && amax.x >= bmin.x - e
				&& amin.y <= bmax.y + e && amax.y >= bmin.y - e
				&& amin.z <= bmax.z + e && amax.z >= bmin.z - e;
		}

		// A live collider with its rigidbody (if any) and, once the bodies have moved, its box.
		class Shape
		{
			public Collider collider;
			public Rigidbody body;
			public Bounds bounds;
		}

		// One fixed step: move the bodies, then send the messages for the contacts that began or
		// ended. A contact whose collider went away (disabled, inactive, destroyed or its layers
		// now ignored) ends without a message.
		static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Shape> shapes = new List<Shape>();
			foreach (Collider c in LiveColliders())
				shapes.Add(new Shape { collider = c, body = c.attachedRigidbody, bounds = c.bounds });
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				Move(body, dt, shapes);
			foreach (Shape shape in shapes)
			{
				if (shape.body != null)
					shape.bounds = shape.collider.bounds;
			}

			Dictionary<ColliderPair, bool> now = new Dictionary<ColliderPair, bool>();
			foreach (Shape a in shapes)
			{
				if (a.body == null)
					continue;
				foreach (Shape b in shapes)
				{
					if (a == b || b.body == a.body)
						continue;
					ColliderPair pair = new ColliderPair(a.collider, b.collider);
					if (now.ContainsKey(pair))
						continue;
					if (!Collides(a.collider, b.collider) || !Overlap(a.bounds, b.bounds))
						continue;
					now[pair] = a.collider.isTrigger || b.collider.isTrigger;
				}
			}

			Dictionary<ColliderPair, bool> before = contacts;
			contacts = now;
			foreach (KeyValuePair<ColliderPair, bool> entry in now)
			{
				if (!before.ContainsKey(entry.Key))
					Send(entry.Key, entry.Value, true);
			}
			foreach (KeyValuePair<ColliderPair, bool> entry in before)
			{
				if (now.ContainsKey(entry.Key))
					continue;
				ColliderPair pair = entry.Key;
				if (IsLive(pair.a) && IsLive(pair.b) && Collides(pair.a, pair.b))
					Send(pair, entry.Value, false);
			}
		}

		static void Move(Rigidbody body, float dt, List<Shape> shapes)
		{
			if (body.isKinematic || body.sleeping)
				return;
			Vector3 v = body.velocity;
			if (body.useGravity)
				v += gravity * dt;
			if (v == Vector3.zero)
				return;
			List<Collider> own = new List<Collider>();
			float oldBottom = float.PositiveInfinity;
			foreach (Shape shape in shapes)
			{
				if (shape.body == body && !shape.collider.isTrigger)
				{
					own.Add(shape.collider);
					oldBottom = Mathf.Min(oldBottom, shape.collider.bounds.min.y);
				}
			}
			Transform t = body.transform;
			t.position = t.position + v * dt;

			// Rest on the highest solid box the body now sinks into from above or by a low step.
			if (body.useGravity && v.y <= 0f && own.Count > 0)
			{
				float lift = 0f;
				foreach (Collider mine in own)
				{
					Bounds bm = mine.bounds;
					foreach (Shape other in shapes)
					{
						if (other.collider.isTrigger || other.body == body || !Collides(mine, other.collider))
							continue;
						// Boxes without a body keep the one gathered at the start of the step.
						Bounds bo = other.body == null ? other.bounds : other.collider.bounds;
						if (!Overlap(bm, bo))
							continue;
						float top = bo.max.y;
						if (oldBottom >= top - 1E-03f || top - bm.min.y <= stepHeight)
							lift = Mathf.Max(lift, top - bm.min.y);
					}
				}
				if (lift > 0f)
				{
					t.position = t.position + new Vector3(0f, lift, 0f);
					v.y = 0f;
				}
			}
			body.velocity = v;
		}

		static void Send(ColliderPair pair, bool trigger, bool enter)
		{
			if (trigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				SendTo(pair.a, message, pair.b);
				SendTo(pair.b, message, pair.a);
			}
			else
			{
				string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
				SendTo(pair.a, message, new Collision(pair.b));
				SendTo(pair.b, message, new Collision(pair.a));
			}
		}

		// To the collider's object and, when it is a child of a rigidbody, to the rigidbody's too.
		static void SendTo(Collider self, string message, object argument)
		{
			if (self == null)
				return;
			GameObject go = self.gameObject;
			go.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != go)
				body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}

		struct ColliderPair : System.IEquatable<ColliderPair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public ColliderPair(Collider a, Collider b)
			{
				// Ordered so that (a, b) and (b, a) are the same pair.
				if (System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) > System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b))
				{
					this.a = b;
					this.b = a;
				}
				else
				{
					this.a = a;
					this.b = b;
				}
			}

			public bool Equals(ColliderPair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override bool Equals(object obj)
			{
				return obj is ColliderPair && Equals((ColliderPair)obj);
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}
	}

	public struct LayerMask
	{
		// The built-in layers and the project's own that the code names. Floor is 28, where
		// GenerateTrack puts the track collider; 29 to 31 are taken (ProjectorShadow's Collidables,
		// Wolf, Obstacles), so Flashlight's number, 27, is this stand-in's choice.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Floor", 28 }, { "Flashlight", 27 },
		};

		// An unknown name gives -1.
		public static int NameToLayer(string layerName)
		{
			int layer;
			if (layerName != null && layers.TryGetValue(layerName, out layer))
				return layer;
			return -1;
		}
	}

	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Distance = distance;
		}

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
	}

	// What a collision message receives: the other collider and its object.
	public class Collision
	{
		readonly Collider m_Collider;

		internal Collision(Collider other)
		{
			m_Collider = other;
		}

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
	}

	// Only held by colliders; nothing reads it.
	public class PhysicMaterial : Object
	{
	}
}
