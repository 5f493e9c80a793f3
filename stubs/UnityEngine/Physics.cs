// Stand-in for Unity's 3D physics (UnityEngine): Collider, BoxCollider, SphereCollider, Rigidbody, Physics, RaycastHit, Collision.
// Plain and axis-aligned in x and y (z is ignored for overlaps and for rays in the x-y plane, as in a 2D game): colliders are their bounding boxes;
// a box turned a quarter about z (90 or 270 degrees, to the nearest quarter) swaps its width and height.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool enabledFlag = true;
		public bool isTrigger;
		Bounds cachedBounds;
		int cachedStamp = -1;

		public Collider() { Physics.colliders.Add(this); }

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		// Worked out again when the collider's transform or its shape has changed.
		public Bounds bounds
		{
			get
			{
				int stamp = transform.WorldStamp();
				if (stamp != cachedStamp) { cachedBounds = WorldBounds(); cachedStamp = stamp; }
				return cachedBounds;
			}
		}
		internal void Reshaped() { cachedStamp = -1; }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal Vector3 WorldPoint(Vector3 local) { return transform.position + transform.rotation * Vector3.Scale(local, transform.lossyScale); }
		internal bool QuarterTurned() { Vector3 r = transform.rotation * Vector3.right; return Math.Abs(r.y) > Math.Abs(r.x); }
		internal Vector3 AbsScale() { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		internal bool Live() { return !destroyed && enabledFlag && gameObject != null && gameObject.activeInHierarchy; }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 centerValue = Vector3.zero, sizeValue = Vector3.one;

		public Vector3 center { get { return centerValue; } set { centerValue = value; Reshaped(); } }
		public Vector3 size { get { return sizeValue; } set { sizeValue = value; Reshaped(); } }
		public Vector3 extents { get { return sizeValue * 0.5f; } set { sizeValue = value * 2f; Reshaped(); } }

		internal override Bounds WorldBounds()
		{
			Vector3 s = Vector3.Scale(sizeValue, AbsScale());
			return new Bounds(WorldPoint(centerValue), QuarterTurned() ? new Vector3(s.y, s.x, s.z) : s);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 centerValue = Vector3.zero;
		[SerializeField] float radiusValue = 0.5f;

		public Vector3 center { get { return centerValue; } set { centerValue = value; Reshaped(); } }
		public float radius { get { return radiusValue; } set { radiusValue = value; Reshaped(); } }

		internal override Bounds WorldBounds()
		{
			Vector3 s = AbsScale();
			float d = 2f * radiusValue * Math.Max(s.x, Math.Max(s.y, s.z));
			return new Bounds(WorldPoint(centerValue), new Vector3(d, d, d));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1f;

		public Rigidbody() { Physics.rigidbodies.Add(this); }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.deltaTime / m);
				case ForceMode.Acceleration: return v * Time.deltaTime;
				case ForceMode.Impulse: return v / m;
				default: return v;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		const float MaxAngularVelocity = 7f, Touch = 0.01f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<long> ignored = new HashSet<long>();
		// Every collider and rigidbody made, so that a ray or a frame looks through these rather than every object.
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();

		// The ones in the scene (not in a prefab), active and not destroyed, as FindObjectsOfType finds them.
		static List<T> InScene<T>(List<T> made) where T : Component
		{
			made.RemoveAll(c => c.destroyed);
			List<T> found = new List<T>();
			foreach (T c in made)
				if (c.gameObject != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) found.Add(c);
			return found;
		}
		static Dictionary<long, Collider[]> overlaps = new Dictionary<long, Collider[]>();

		static long Key(Collider a, Collider b)
		{
			int i = a.GetInstanceID(), j = b.GetInstanceID();
			return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
		}
		internal static bool IsIgnored(Collider a, Collider b) { return a != null && b != null && ignored.Contains(Key(a, b)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Nearest first: the boxes the ray enters (not one it starts inside), its length measured along the whole ray.
		// A ray in the x-y plane ignores z; a ray with a z part (a look into the screen) also goes through the boxes' depth.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 n = direction.normalized;
			if (n == Vector3.zero) return hits.ToArray();
			int axes = Math.Abs(n.z) < 1e-6f ? 2 : 3;
			// what a ray of finite length can reach: boxes beside it are passed over at once
			Vector3 end = origin + n * (float.IsInfinity(distance) ? 0f : distance);
			Vector3 reachLo = Vector3.Min(origin, end), reachHi = Vector3.Max(origin, end);
			foreach (Collider c in InScene(colliders))
			{
				if (!c.enabled || c.gameObject.layer == 2) continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				if (!float.IsInfinity(distance) && !Overlap(lo, hi, reachLo, reachHi, 1f)) continue;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				Vector3 normal = Vector3.zero;
				bool missed = false;
				for (int axis = 0; axis < axes && !missed; axis++)
				{
					float o = origin[axis], d = n[axis];
					if (Math.Abs(d) < 1e-6f) { missed = o < lo[axis] || o > hi[axis]; continue; }
					float t1 = (lo[axis] - o) / d, t2 = (hi[axis] - o) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > enter) { enter = t1; normal = Vector3.zero; normal[axis] = d > 0 ? -1f : 1f; }
					exit = Math.Min(exit, t2);
				}
				if (missed || enter < 0f || enter > exit || enter > distance) continue;
				hits.Add(new RaycastHit { collider = c, point = origin + n * enter, normal = normal, distance = enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static bool Overlap(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi, float margin)
		{
			return alo.x < bhi.x + margin && ahi.x > blo.x - margin && alo.y < bhi.y + margin && ahi.y > blo.y - margin;
		}

		// Once a frame: moves the rigidbodies, keeps solid bodies out of solid static colliders, then sends the messages
		// of the pairs that began or stopped overlapping: trigger messages when one of them is a trigger, else collision
		// messages (touching counts) when one of them has a rigidbody that is not kinematic.
		internal static void Simulate()
		{
			float dt = Time.deltaTime;
			if (dt <= 0f) return;
			Collider[] all = InScene(colliders).Where(c => c.enabled).ToArray();
			List<Rigidbody> bodies = InScene(rigidbodies);
			Dictionary<GameObject, Rigidbody> bodyOf = new Dictionary<GameObject, Rigidbody>();
			foreach (Rigidbody rb in bodies) if (!bodyOf.ContainsKey(rb.gameObject)) bodyOf[rb.gameObject] = rb;
			Rigidbody[] owner = new Rigidbody[all.Length];
			for (int i = 0; i < all.Length; i++)
				for (Transform t = all[i].transform; t != null && owner[i] == null; t = t.parent) bodyOf.TryGetValue(t.gameObject, out owner[i]);
			Vector3[] lo = new Vector3[all.Length], hi = new Vector3[all.Length];
			for (int i = 0; i < all.Length; i++) { Bounds b = all[i].bounds; lo[i] = b.min; hi[i] = b.max; }

			foreach (Rigidbody rb in bodies)
			{
				// as in Unity, an object's scripts have started before its first physics step
				if (rb.isKinematic || rb.GetComponents<MonoBehaviour>().Any(mb => mb.enabled && !mb.started)) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
				if (rb.angularVelocity.magnitude > MaxAngularVelocity) rb.angularVelocity = rb.angularVelocity.normalized * MaxAngularVelocity;
				if (rb.angularVelocity != Vector3.zero) rb.transform.Rotate(rb.angularVelocity * (Mathf.Rad2Deg * dt), Space.World);
				for (int i = 0; i < all.Length; i++)
					if (owner[i] == rb && !all[i].isTrigger) PushOut(rb, all[i], all, owner, lo, hi);
			}

			for (int i = 0; i < all.Length; i++)
				if (owner[i] != null) { Bounds b = all[i].bounds; lo[i] = b.min; hi[i] = b.max; }
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Length; i++)
			{
				if (owner[i] == null) continue;
				for (int j = 0; j < all.Length; j++)
				{
					if (!Overlap(lo[i], hi[i], lo[j], hi[j], Touch) || j == i || owner[j] != null && j < i || owner[j] == owner[i]) continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!trigger && owner[i].isKinematic && (owner[j] == null || owner[j].isKinematic)) continue;
					if (!Overlap(lo[i], hi[i], lo[j], hi[j], trigger ? 0f : Touch) || IsIgnored(all[i], all[j])) continue;
					now[Key(all[i], all[j])] = new[] { all[i], all[j] };
				}
			}
			Dictionary<long, Collider[]> before = overlaps;
			overlaps = now;
			foreach (KeyValuePair<long, Collider[]> p in now)
				if (!before.ContainsKey(p.Key)) Notify(p.Value[0], p.Value[1], true);
			foreach (KeyValuePair<long, Collider[]> p in before)
				if (!now.ContainsKey(p.Key) && p.Value[0].Live() && p.Value[1].Live()) Notify(p.Value[0], p.Value[1], false);
		}

		// A solid body of a moving rigidbody is put back out of each solid static collider it went into, along the shorter way,
		// the deepest first: a body sunk into a row of tiles is lifted by the tiles under it before the edge of the next
		// one, just entered sideways, could push it back.
		static void PushOut(Rigidbody rb, Collider body, Collider[] all, Rigidbody[] owner, Vector3[] lo, Vector3[] hi)
		{
			Bounds a = body.bounds;
			List<int> into = new List<int>();
			for (int j = 0; j < all.Length; j++)
				if (owner[j] == null && !all[j].isTrigger && Overlap(a.min, a.max, lo[j], hi[j], -Touch) && !IsIgnored(body, all[j])) into.Add(j);
			foreach (int j in into.OrderByDescending(k => (Math.Min(a.max.x, hi[k].x) - Math.Max(a.min.x, lo[k].x)) * (Math.Min(a.max.y, hi[k].y) - Math.Max(a.min.y, lo[k].y))).ToArray())
			{
				Vector3 alo = a.min, ahi = a.max, blo = lo[j], bhi = hi[j];
				if (!Overlap(alo, ahi, blo, bhi, -Touch)) continue;
				float ox = Math.Min(ahi.x - blo.x, bhi.x - alo.x), oy = Math.Min(ahi.y - blo.y, bhi.y - alo.y);
				Vector3 v = rb.velocity;
				if (ox < oy)
				{
					float s = alo.x + ahi.x < blo.x + bhi.x ? -1f : 1f;
					rb.transform.position += new Vector3(s * ox, 0f, 0f);
					if (v.x * s < 0f) v.x = 0f;
				}
				else
				{
					float s = alo.y + ahi.y < blo.y + bhi.y ? -1f : 1f;
					rb.transform.position += new Vector3(0f, s * oy, 0f);
					if (v.y * s < 0f) v.y = 0f;
				}
				rb.velocity = v;
				a = body.bounds;
			}
		}

		static void Notify(Collider a, Collider b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Send(a, message, b);
				Send(b, message, a);
				return;
			}
			string name = enter ? "OnCollisionEnter" : "OnCollisionExit";
			Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
			Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
			Send(a, name, new Collision { collider = b, relativeVelocity = va - vb });
			Send(b, name, new Collision { collider = a, relativeVelocity = vb - va });
		}

		static void Send(Collider to, string message, object arg)
		{
			if (!to.Live()) return;
			to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = to.attachedRigidbody;
			if (rb != null && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			ignored.Clear();
			colliders.RemoveAll(c => !c.gameObject || !c.gameObject.isAsset);
			rigidbodies.RemoveAll(r => !r.gameObject || !r.gameObject.isAsset);
			overlaps = new Dictionary<long, Collider[]>();
		}
	}
}
