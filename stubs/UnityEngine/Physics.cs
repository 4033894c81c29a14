// Stand-in for Unity's physics (PhysX), kept plain: every collider is an axis-aligned box in world space; rigid
// bodies fall, slide and stop on solid colliders; triggers and collisions are found from overlaps each step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public partial struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		/// <summary>
		/// Uses strict comparisons, so boxes that only touch at a face do not intersect in this
		/// stub; Unity's Bounds.Intersects uses inclusive ones and counts touching boxes.
		/// </summary>
		public bool Intersects(Bounds o) { return Overlap(o, 0f); }
		internal bool Overlap(Bounds o, float margin)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x < d.x + margin && c.x < b.x + margin && a.y < d.y + margin && c.y < b.y + margin && a.z < d.z + margin && c.z < b.z + margin;
		}
	}

	public partial class Collider : Component
	{
		bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		internal virtual Vector3 localCenter { get { return Vector3.zero; } }
		/// <summary>
		/// This default unit box also stands for a MeshCollider, which here ignores its mesh; in
		/// Unity a MeshCollider takes its shape from its mesh.
		/// </summary>
		internal virtual Vector3 halfSize { get { return Vector3.one * 0.5f; } }
		/// <summary>The world box: the local box turned and scaled with the transform, then bounded on the axes.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 h = Vector3.Scale(halfSize, t.lossyScale);
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
				Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds { center = t.TransformPoint(localCenter), extents = e };
			}
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.asset; } }
	}
	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 halfSize { get { return size * 0.5f; } }
	}
	public partial class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 localCenter { get { return center; } }
		/// <summary>
		/// The sphere is treated as a cube of side 2 × radius, scaled separately on each axis;
		/// Unity keeps it round and scales the radius by the largest lossyScale axis.
		/// </summary>
		internal override Vector3 halfSize { get { return Vector3.one * radius; } }
	}
	public partial class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 halfSize { get { return new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius); } }
	}
	public partial class MeshCollider : Collider { }

	public partial class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		/// <summary>
		/// slopeLimit, stepOffset and skinWidth are only stored: Move ignores them, whereas Unity's
		/// controller uses them to climb slopes and steps and to keep a contact gap.
		/// </summary>
		public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f, skinWidth = 0.08f;
		[NonSerialized] CollisionFlags flags;
		[NonSerialized] Vector3 m_Velocity;
		internal override Vector3 localCenter { get { return center; } }
		internal override Vector3 halfSize { get { return new Vector3(radius, Mathf.Max(radius, height * 0.5f), radius); } }
		public bool isGrounded { get { return (flags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return flags; } }
		public Vector3 velocity { get { return m_Velocity; } }
		/// <summary>The capsule stays upright whatever the transform's rotation, so its box does not turn.</summary>
		public override Bounds bounds { get { return new Bounds { center = transform.TransformPoint(center), extents = Vector3.Scale(halfSize, transform.lossyScale) }; } }

		/// <summary>Moves by motion, axis by axis, stopping at solid colliders; triggers are passed through.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			flags = Physics.Slide(transform, new Collider[] { this }, motion, out Vector3 _);
			float dt = Time.deltaTime;
			m_Velocity = dt > 0 ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}
		/// <summary>
		/// The y of speed is kept here; Unity's SimpleMove ignores velocity along the y axis.
		/// </summary>
		public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return isGrounded; }
	}

	public sealed partial class Rigidbody : Component
	{
		/// <summary>
		/// angularVelocity, angularDrag and freezeRotation are stored but never applied: bodies in
		/// this stub never turn, whereas Unity rotates them.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, detectCollisions = true, freezeRotation;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Moves the transform at once; Unity applies MovePosition during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		/// <summary>
		/// Empty, as bodies here never sleep; Unity puts the body to rest until it is woken.
		/// </summary>
		public void Sleep() { }
		public void WakeUp() { }
		internal Collider[] Colliders() { return GetComponentsInChildren<Collider>().Where(c => c.attachedRigidbody == this).ToArray(); }
	}

	public partial struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}
	public partial class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}
	public partial struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}
	public partial struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public partial class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool queriesHitTriggers = true;
		static readonly HashSet<int> ignored = new HashSet<int>();
		static HashSet<(Collider, Collider)> lastTriggers = new HashSet<(Collider, Collider)>(), lastCollisions = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Collider, Collider), Vector3> normals = new Dictionary<(Collider, Collider), Vector3>();

		internal static void Reset() { NewScene(); ignored.Clear(); }
		internal static void NewScene() { lastTriggers.Clear(); lastCollisions.Clear(); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int key = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2)); }

		static List<Collider> Live() { return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live).ToList(); }
		static bool Solid(Collider c) { Rigidbody r = c.attachedRigidbody; return !c.isTrigger && (r == null || r.detectCollisions); }

		/// <summary>Moves a body's transform by motion one axis at a time; a solid collider in the way stops it
		/// at its face. Returns which sides were hit and, per side, the normal of the last face touched.</summary>
		internal static CollisionFlags Slide(Transform body, Collider[] own, Vector3 motion, out Vector3 stopped)
		{
			var flags = CollisionFlags.None;
			stopped = Vector3.zero;
			List<Collider> others = Live().Where(c => Solid(c) && !own.Contains(c) && !own.Any(o => GetIgnoreLayerCollision(o.gameObject.layer, c.gameObject.layer))).ToList();
			Collider[] mine = own.Where(c => !c.isTrigger && c.Live).ToArray();
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float d = motion[axis];
				if (d == 0) continue;
				Vector3 step = Vector3.zero; step[axis] = d;
				body.position += step;
				float push = 0;
				foreach (Collider m in mine)
				{
					Bounds b = m.bounds;
					foreach (Collider o in others)
					{
						Bounds ob = o.bounds;
						if (!b.Overlap(ob, -1e-4f)) continue;
						float p = d > 0 ? ob.min[axis] - b.max[axis] : ob.max[axis] - b.min[axis];
						if (Mathf.Abs(p) > Mathf.Abs(d) + 1e-3f) continue; // it was already inside: let it out
						if (d > 0 ? p < push : p > push) push = p;
					}
				}
				if (push != 0)
				{
					Vector3 back = Vector3.zero; back[axis] = push;
					body.position += back;
					stopped[axis] = d;
					flags |= axis == 1 ? (d < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
				}
			}
			return flags;
		}

		/// <summary>One physics step: bodies move, then trigger and collision messages are sent.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
			{
				if (rb.isKinematic || rb.destroyed) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.drag > 0) rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				Vector3 v = rb.velocity;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((rb.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				// Blocked motion just stops on that axis, with no bounce, friction or push on the
				// other body, unlike Unity's PhysX.
				Slide(rb.transform, rb.Colliders(), v * dt, out Vector3 stopped);
				for (int i = 0; i < 3; i++) if (stopped[i] != 0) v[i] = 0;
				rb.velocity = v;
			}
			Contacts();
		}

		static void Contacts()
		{
			List<Collider> all = Live();
			var triggers = new HashSet<(Collider, Collider)>();
			var collisions = new HashSet<(Collider, Collider)>();
			normals.Clear();
			var boxes = all.ToDictionary(c => c, c => c.bounds);
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
					bool moving = ra != null || rb != null || a is CharacterController || b is CharacterController;
					if (!moving) continue;
					if (a.isTrigger || b.isTrigger)
					{
						if (boxes[a].Overlap(boxes[b], 0f)) triggers.Add((a, b));
					}
					else if (((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) && boxes[a].Overlap(boxes[b], 0.02f))
					{
						collisions.Add((a, b));
						normals[(a, b)] = Normal(boxes[a], boxes[b]);
					}
				}
			foreach (var p in triggers) TriggerPair(p, lastTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in lastTriggers.Where(p => !triggers.Contains(p)).ToList()) TriggerPair(p, "OnTriggerExit");
			foreach (var p in collisions) CollisionPair(p, lastCollisions.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter");
			foreach (var p in lastCollisions.Where(p => !collisions.Contains(p)).ToList()) CollisionPair(p, "OnCollisionExit");
			lastTriggers = triggers;
			lastCollisions = collisions;
		}

		/// <summary>The normal pointing from b toward a, on the axis where they overlap least.</summary>
		static Vector3 Normal(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, o = (a.extents + b.extents) - new Vector3(Mathf.Abs(d.x), Mathf.Abs(d.y), Mathf.Abs(d.z));
			int axis = o.x < o.y ? (o.x < o.z ? 0 : 2) : (o.y < o.z ? 1 : 2);
			Vector3 n = Vector3.zero; n[axis] = d[axis] >= 0 ? 1 : -1;
			return n;
		}

		static void TriggerPair((Collider a, Collider b) p, string message)
		{
			Deliver(p.a, message, p.b);
			Deliver(p.b, message, p.a);
		}
		static void CollisionPair((Collider a, Collider b) p, string message)
		{
			normals.TryGetValue(p, out Vector3 n);
			Deliver(p.a, message, Hit(p.b, p.a, n));
			Deliver(p.b, message, Hit(p.a, p.b, -n));
		}
		static Collision Hit(Collider other, Collider self, Vector3 normal)
		{
			Rigidbody r1 = self.attachedRigidbody, r2 = other.attachedRigidbody;
			Vector3 v = (r1 != null ? r1.velocity : Vector3.zero) - (r2 != null ? r2.velocity : Vector3.zero);
			Vector3 point = self.destroyed ? Vector3.zero : self.bounds.center - Vector3.Scale(normal, self.bounds.extents);
			return new Collision { collider = other, relativeVelocity = v, contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = self, otherCollider = other } } };
		}
		/// <summary>Sends a physics message to the collider's object and, if different, to its rigid body's object.</summary>
		static void Deliver(Collider c, string message, object arg)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			Engine.SendPhysics(c.gameObject, message, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject && !r.destroyed) Engine.SendPhysics(r.gameObject, message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(origin, direction, out RaycastHit _, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, out RaycastHit _, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
		/// <summary>The nearest collider on the ray (triggers too, as queryTriggerInteraction or else queriesHitTriggers
		/// says), skipping layers out of the mask and colliders that hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			bool hitTriggers = queryTriggerInteraction == QueryTriggerInteraction.UseGlobal ? queriesHitTriggers : queryTriggerInteraction == QueryTriggerInteraction.Collide;
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Live())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !hitTriggers)) continue;
				// The ray is tested only against the world axis-aligned box, so turned boxes and
				// round shapes are hit at their bounding box; Unity tests the collider's true
				// shape.
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0, tmax = best;
				int axisHit = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-8f) { if (origin[i] < b.min[i] || origin[i] > b.max[i]) miss = true; continue; }
					float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axisHit = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) miss = true;
				}
				if (miss || axisHit < 0 || tmin > best) continue;
				best = tmin;
				found = true;
				Vector3 n = Vector3.zero; n[axisHit] = dir[axisHit] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { point = origin + dir * tmin, normal = n, distance = tmin, collider = c };
			}
			return found;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			// Returns at most the nearest hit; Unity's RaycastAll returns every collider along the
			// ray.
			if (Raycast(origin, direction, out RaycastHit h, maxDistance)) hits.Add(h);
			return hits.ToArray();
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			// Tests the colliders' boxes against a cube around the sphere and always includes
			// triggers; Unity tests the true sphere and follows queriesHitTriggers.
			var probe = new Bounds(position, Vector3.one * radius * 2);
			return Live().Where(c => c.bounds.Overlap(probe, 0)).ToArray();
		}
	}
}
