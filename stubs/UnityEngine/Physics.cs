// Stand-in for the engine's physics: axis-aligned boxes, plain gravity, resting, trigger/collision enter and raycasts.
// Not the engine's physics; only as much as lets the scripts run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public Vector3 center => (min + max) / 2;
		/// <summary>eps &gt; 0 counts touching boxes, eps &lt; 0 asks for that much overlap.</summary>
		public bool Intersects(Bounds o, float eps, float epsY) =>
			min.x <= o.max.x + eps && max.x >= o.min.x - eps && min.y <= o.max.y + epsY && max.y >= o.min.y - epsY && min.z <= o.max.z + eps && max.z >= o.min.z - eps;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb) return rb; } return null; }
		}
		internal virtual Vector3 HalfExtents => Vector3.one * 0.5f;
		public virtual Bounds bounds
		{
			get
			{
				var h = HalfExtents;
				var b = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
				for (int i = 0; i < 8; i++)
				{
					var p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
					b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
				}
				return b;
			}
		}
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 HalfExtents => size * 0.5f;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var r = Vector3.one * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				var c = transform.TransformPoint(center);
				return new Bounds { min = c - r, max = c + r };
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
		Vector3 force;
		public void AddForce(Vector3 f) => force = force + f;
		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
		internal void Integrate(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			velocity = velocity + force / mass * dt + (useGravity ? Physics.gravity * dt : Vector3.zero);
			force = Vector3.zero;
			transform.position = transform.position + velocity * dt;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

		internal static void Clear() { triggerPairs.Clear(); contactPairs.Clear(); }

		static Collider[] Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToArray();

		internal static void Step(float dt)
		{
			var bodies = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).Where(r => !r.destroyed).ToArray();
			foreach (var rb in bodies) rb.Integrate(dt);
			var all = Colliders();
			var owner = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var box = all.ToDictionary(c => c, c => c.bounds);
			foreach (var rb in bodies.Where(r => !r.isKinematic && !r.destroyed))
				foreach (var own in all.Where(c => !c.isTrigger && ReferenceEquals(owner[c], rb)))
					foreach (var other in all.Where(c => !c.isTrigger && !ReferenceEquals(owner[c], rb)))
					{
						Bounds a = own.bounds, b = box[other];
						// A body is only lifted onto what it overlaps from above, and sideways or
						// downward overlaps are left as they are, where the engine's physics would
						// push the bodies apart in any direction.
						if (!a.Intersects(b, -0.01f, 0) || a.center.y < b.max.y - 0.15f) continue;
						var p = rb.transform.position;
						rb.transform.position = new Vector3(p.x, p.y + b.max.y - a.min.y, p.z);
						if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
					}
			foreach (var c in all) if (owner[c] != null) box[c] = c.bounds;
			var seen = new HashSet<(Collider, Collider)>();
			foreach (var a in all.Where(c => owner[c] != null).ToArray())
				foreach (var b in all)
				{
					if (ReferenceEquals(a, b) || ReferenceEquals(owner[a], owner[b])) continue;
					var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					if (!seen.Add(key)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					var set = trigger ? triggerPairs : contactPairs;
					float eps = trigger ? -0.001f : 0.001f;
					if (!a.Live || !b.Live || !box[a].Intersects(box[b], eps, eps)) { set.Remove(key); continue; }
					if (!set.Add(key)) continue;
					if (trigger)
					{
						// Only Enter messages are sent: a pair that stops overlapping is dropped
						// silently, with none of the engine's Stay or Exit messages.
						Messages.SendToObject(a.gameObject, "OnTriggerEnter", b);
						if (b.Live) Messages.SendToObject(b.gameObject, "OnTriggerEnter", a);
					}
					else
					{
						Messages.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b });
						if (b.Live) Messages.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a });
					}
				}
			triggerPairs.RemoveWhere(k => !seen.Contains(k));
			contactPairs.RemoveWhere(k => !seen.Contains(k));
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(new Ray(origin, direction), out hit, Mathf.Infinity);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			// tmin starts at 0, so a ray that starts inside a box hits it at distance 0, unlike
			// the engine, whose raycasts miss colliders that hold the ray's origin.
			float best = maxDistance;
			foreach (var c in Colliders())
			{
				var b = c.bounds;
				float tmin = 0, tmax = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (miss || tmin > best) continue;
				best = tmin;
				hit = new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin) };
			}
			return hit.collider != null;
		}
	}
}
