// Stand-in for the Unity engine: plain physics without a solver (Rigidbody, colliders as world-space
// axis-aligned boxes, collision and trigger messages, ray and sphere casts, layers).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		Vector3 pendingAcceleration, pendingVelocityChange, moveTarget;
		bool hasMoveTarget;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		/// <summary>Applied in the next physics step: Force and Impulse divide by mass; Force and Acceleration act over the step.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float m = Math.Max(mass, 1e-7f);
			switch (mode)
			{
				case ForceMode.Force: pendingAcceleration += force / m; break;
				case ForceMode.Acceleration: pendingAcceleration += force; break;
				case ForceMode.Impulse: pendingVelocityChange += force / m; break;
				default: pendingVelocityChange += force; break;
			}
		}

		/// <summary>Moves the body to position in the next physics step (kinematic or not).</summary>
		public void MovePosition(Vector3 target) { moveTarget = target; hasMoveTarget = true; }

		internal void Step(float dt)
		{
			if (hasMoveTarget) { transform.position = moveTarget; hasMoveTarget = false; }
			Vector3 a = pendingAcceleration, dv = pendingVelocityChange;
			pendingAcceleration = pendingVelocityChange = Vector3.zero;
			if (isKinematic) return;
			if (useGravity) a += Physics.gravity;
			Vector3 v = velocity + a * dt + dv;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			if (v != Vector3.zero) transform.position += v * dt;
		}
	}

	/// <summary>A collider is a world-space axis-aligned box: its local box scaled by lossyScale, moved to the
	/// transform's position; rotation is ignored.</summary>
	public class Collider : Component
	{
		bool isEnabled = true;
		public bool isTrigger;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Bounds bounds
		{
			get
			{
				LocalBox(out Vector3 center, out Vector3 size);
				Vector3 s = transform.lossyScale;
				Vector3 worldSize = Vector3.Scale(size, s);
				worldSize = new Vector3(Math.Abs(worldSize.x), Math.Abs(worldSize.y), Math.Abs(worldSize.z));
				return new Bounds(transform.position + Vector3.Scale(center, s), worldSize);
			}
		}
		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	/// <summary>Taken as a box radius*2 wide and height long along its direction (0 = X, 1 = Y, 2 = Z).</summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			float d = radius * 2f;
			s = new Vector3(d, d, d);
			s[Mathf.Clamp(direction, 0, 2)] = Math.Max(height, d);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		/// <summary>Points from the other collider towards this one.</summary>
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// <summary>What OnCollision* receives: the other side of the contact.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		/// <summary>The other collider's Rigidbody object if it has one, else the collider's object.</summary>
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own; other names get the next free number and keep it.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "player", 8 }, { "obstracles", 9 }, { "ghost", 10 },
		};
		static int nextFree = 11;

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			if (layers.TryGetValue(layerName, out int layer)) return layer;
			if (nextFree > 31) return -1;
			layers[layerName] = nextFree;
			return nextFree++;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		// Colliders within this gap still touch, so a body resting on the ground keeps one contact.
		const float ContactSkin = 0.01f;

		static readonly uint[] ignoredLayers = new uint[32];
		static List<Pair> touching = new List<Pair>();
		internal static void Reset() { touching.Clear(); }

		/// <summary>Layers whose colliders never touch (the project's layer collision matrix).</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers[layer1] |= 1u << layer2; ignoredLayers[layer2] |= 1u << layer1; }
			else { ignoredLayers[layer1] &= ~(1u << layer2); ignoredLayers[layer2] &= ~(1u << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignoredLayers[layer1] & (1u << layer2)) != 0; }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, maxDistance, layerMask);
		}
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, maxDistance, layerMask);
		}

		// Ray against each collider box (grown by radius for a sphere), triggers included.
		static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return hits.ToArray();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				b.Expand(radius * 2f);
				Vector3 lo = b.min, hi = b.max, n = -d;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = origin[i] < lo[i] || origin[i] > hi[i]; continue; }
					float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[i] = d[i] > 0f ? -1f : 1f; }
					tmax = Math.Min(tmax, t2);
					miss = tmin > tmax;
				}
				if (miss || tmax < 0f) continue;
				float dist = Math.Max(tmin, 0f);
				if (dist > maxDistance) continue;
				if (tmin < 0f) n = -d;
				hits.Add(new RaycastHit { collider = c, distance = dist, normal = n, point = origin + d * dist - n * radius });
			}
			return hits.ToArray();
		}

		struct Pair
		{
			public Collider a, b;
			public Rigidbody bodyA, bodyB;
			public bool trigger;
		}

		sealed class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return ReferenceEquals(p.a, q.a) && ReferenceEquals(p.b, q.b) || ReferenceEquals(p.a, q.b) && ReferenceEquals(p.b, q.a);
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
		}

		static bool IsAlive(Object o) { return o != null; }
		static bool Movable(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		/// <summary>One physics step: move the bodies, then find touching colliders and send Enter/Stay/Exit.</summary>
		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);

			List<Collider> colliders = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) colliders.Add(c);
			int count = colliders.Count;
			Rigidbody[] bodies = new Rigidbody[count];
			Bounds[] boxes = new Bounds[count];
			for (int i = 0; i < count; i++) { bodies[i] = colliders[i].attachedRigidbody; boxes[i] = colliders[i].bounds; }

			List<Pair> now = new List<Pair>();
			for (int i = 0; i < count; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < count; j++)
				{
					if (j == i || bodies[j] == bodies[i] || bodies[j] != null && j < i) continue;
					Collider a = colliders[i], b = colliders[j];
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Movable(bodies[i]) && !Movable(bodies[j])) continue;
					if (!Touch(boxes[i], boxes[j], trigger ? 0f : ContactSkin)) continue;
					if (!trigger)
					{
						if (Movable(bodies[i]) && !Movable(bodies[j])) { Land(bodies[i], a, b); boxes[i] = a.bounds; }
						else if (Movable(bodies[j]) && !Movable(bodies[i])) { Land(bodies[j], b, a); boxes[j] = b.bounds; }
					}
					now.Add(new Pair { a = a, b = b, bodyA = bodies[i], bodyB = bodies[j], trigger = trigger });
				}
			}

			PairComparer comparer = new PairComparer();
			HashSet<Pair> before = new HashSet<Pair>(touching, comparer), after = new HashSet<Pair>(now, comparer);
			List<Pair> previous = touching;
			touching = now;
			foreach (Pair p in now) Send(p, before.Contains(p) ? "Stay" : "Enter");
			// As in Unity, a pair whose collider was disabled, deactivated, destroyed or joined to the
			// other's body ends without Exit; Exit is sent only when the two came apart.
			HashSet<Collider> present = new HashSet<Collider>(colliders, ReferenceEqualityComparer.Instance);
			foreach (Pair p in previous)
				if (!after.Contains(p) && present.Contains(p.a) && present.Contains(p.b) && p.a.attachedRigidbody != p.b.attachedRigidbody)
					Send(p, "Exit");
		}

		static bool Touch(Bounds p, Bounds q, float skin)
		{
			Vector3 plo = p.min, phi = p.max, qlo = q.min, qhi = q.max;
			for (int i = 0; i < 3; i++) if (Math.Min(phi[i], qhi[i]) - Math.Max(plo[i], qlo[i]) < -skin) return false;
			return true;
		}

		// Axis of least overlap and the normal along it pointing from 'other' to 'self'.
		static Vector3 Normal(Bounds self, Bounds other, out int axis, out float overlap)
		{
			Vector3 lo = self.min, hi = self.max, olo = other.min, ohi = other.max;
			axis = 1; overlap = float.PositiveInfinity;
			foreach (int i in new[] { 1, 0, 2 })
			{
				float o = Math.Min(hi[i], ohi[i]) - Math.Max(lo[i], olo[i]);
				if (o < overlap) { overlap = o; axis = i; }
			}
			Vector3 n = Vector3.zero;
			n[axis] = self.center[axis] >= other.center[axis] ? 1f : -1f;
			return n;
		}

		// Keeps a falling body from sinking into an immovable collider under it: it is put on top and
		// its downward velocity dropped. Nothing else is pushed apart.
		static void Land(Rigidbody body, Collider mine, Collider other)
		{
			if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0 || body.velocity.y > 0f) return;
			Vector3 n = Normal(mine.bounds, other.bounds, out int axis, out float overlap);
			if (axis != 1 || n.y <= 0f || overlap <= 0f) return;
			Vector3 p = body.transform.position;
			p.y += overlap;
			body.transform.position = p;
			Vector3 v = body.velocity;
			v.y = 0f;
			body.velocity = v;
		}

		static void Send(Pair p, string phase)
		{
			if (p.trigger)
			{
				Deliver(p.a, p.bodyA, "OnTrigger" + phase, p.b);
				Deliver(p.b, p.bodyB, "OnTrigger" + phase, p.a);
			}
			else
			{
				Deliver(p.a, p.bodyA, "OnCollision" + phase, MakeCollision(p.a, p.b, p.bodyB));
				Deliver(p.b, p.bodyB, "OnCollision" + phase, MakeCollision(p.b, p.a, p.bodyA));
			}
		}

		static Collision MakeCollision(Collider self, Collider other, Rigidbody otherBody)
		{
			Bounds sb = self.bounds, ob = other.bounds;
			Vector3 n = Normal(sb, ob, out _, out _);
			Vector3 lo = Vector3.Max(sb.min, ob.min), hi = Vector3.Min(sb.max, ob.max);
			ContactPoint contact = new ContactPoint { point = (lo + hi) * 0.5f, normal = n, thisCollider = self, otherCollider = other };
			return new Collision
			{
				collider = other,
				rigidbody = otherBody,
				gameObject = IsAlive(otherBody) ? otherBody.gameObject : other.gameObject,
				contacts = new[] { contact },
			};
		}

		// To the collider's object and, if different, its Rigidbody's object, while they are alive and active.
		static void Deliver(Collider self, Rigidbody body, string message, object arg)
		{
			if (!IsAlive(self)) return;
			GameObject go = self.gameObject;
			if (IsAlive(go) && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (IsAlive(body) && body.gameObject != go && IsAlive(body.gameObject) && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
