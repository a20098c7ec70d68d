// Stand-in for Unity's physics (the engine is not on this machine), kept plain: colliders are boxes,
// spheres and upright capsules (CharacterController) in world space from their transforms; Raycast and
// OverlapSphere test them; a Rigidbody falls under gravity by its velocity and stops on the first solid
// collider below; CharacterController.Move moves and lands the same way. The per-frame part (bodies,
// triggers) runs in StandIn.Simulation.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
		/// <summary>The point of the shape nearest p (p itself when inside).</summary>
		internal virtual Vector3 ClosestPoint(Vector3 p) { return transform.position; }
		/// <summary>Entry distance along a unit direction; none when the origin is inside, as in Unity.</summary>
		internal virtual bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal) { t = 0; normal = Vector3.zero; return false; }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal Rigidbody Body { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

		internal override Bounds WorldBounds()
		{
			Quaternion r = transform.rotation;
			Vector3 h = Half, ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			var e = new Vector3(
				Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
				Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
				Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
			return new Bounds(transform.TransformPoint(center), e * 2f);
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Quaternion r = transform.rotation;
			Vector3 c = transform.TransformPoint(center), h = Half, l = Quaternion.Inverse(r) * (p - c);
			return c + r * new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
		}

		internal override bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Quaternion r = transform.rotation, inv = Quaternion.Inverse(r);
			Vector3 h = Half, lo = inv * (o - transform.TransformPoint(center)), ld = inv * d;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			int axis = 0;
			t = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ld[i]) < 1e-8f) { if (Math.Abs(lo[i]) > h[i]) return false; continue; }
				float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			if (tMin < 0) return false;
			Vector3 n = Vector3.zero;
			n[axis] = ld[axis] > 0 ? -1 : 1;
			t = tMin; normal = r * n;
			return true;
		}
	}

	/// <summary>Spheres and capsules: a segment a–b swept by a radius.</summary>
	public abstract class RoundCollider : Collider
	{
		internal abstract void Segment(out Vector3 a, out Vector3 b, out float r);

		static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		internal override Bounds WorldBounds()
		{
			Segment(out Vector3 a, out Vector3 b, out float r);
			Vector3 min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r;
			return new Bounds((min + max) * 0.5f, max - min);
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Segment(out Vector3 a, out Vector3 b, out float r);
			Vector3 c = OnSegment(p, a, b), v = p - c;
			return v.magnitude <= r ? p : c + v.normalized * r;
		}

		internal override bool Raycast(Vector3 o, Vector3 d, out float t, out Vector3 normal)
		{
			Segment(out Vector3 a, out Vector3 b, out float r);
			t = float.PositiveInfinity; normal = Vector3.zero;
			if ((o - OnSegment(o, a, b)).magnitude <= r) return false;
			Sphere(o, d, a, r, ref t);
			Sphere(o, d, b, r, ref t);
			Vector3 ab = b - a;
			float len = ab.magnitude;
			if (len > 1e-6f)
			{
				Vector3 axis = ab / len, oa = o - a;
				Vector3 dp = d - axis * Vector3.Dot(d, axis), op = oa - axis * Vector3.Dot(oa, axis);
				float A = Vector3.Dot(dp, dp), B = Vector3.Dot(dp, op), C = Vector3.Dot(op, op) - r * r, h = B * B - A * C;
				if (A > 1e-12f && h >= 0)
				{
					float tc = (-B - (float)Math.Sqrt(h)) / A, s = Vector3.Dot(oa + d * tc, axis);
					if (tc >= 0 && s >= 0 && s <= len && tc < t) t = tc;
				}
			}
			if (float.IsPositiveInfinity(t)) return false;
			Vector3 p = o + d * t;
			normal = (p - OnSegment(p, a, b)).normalized;
			return true;
		}

		static void Sphere(Vector3 o, Vector3 d, Vector3 c, float r, ref float t)
		{
			Vector3 oc = o - c;
			float B = Vector3.Dot(oc, d), h = B * B - (oc.sqrMagnitude - r * r);
			if (h < 0) return;
			float ts = -B - (float)Math.Sqrt(h);
			if (ts >= 0 && ts < t) t = ts;
		}
	}

	public class SphereCollider : RoundCollider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			a = b = transform.TransformPoint(center);
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	/// <summary>An upright capsule that Move carries; a downward move stops on the first solid collider below, and only then is it grounded.</summary>
	public class CharacterController : RoundCollider
	{
		public Vector3 center;
		public float height = 2f, radius = 0.5f;
		public bool isGrounded { get; private set; }

		internal override void Segment(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale, c = transform.TransformPoint(center);
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float half = Math.Max(height * Math.Abs(s.y) * 0.5f - r, 0f);
			a = c - Vector3.up * half; b = c + Vector3.up * half;
		}

		/// <summary>
		/// Only the vertical part of the motion meets colliders: a downward move stops on the first
		/// solid collider below and reports Below, while sideways and upward motion pass through
		/// any collider and never report Sides or Above, unlike Unity's CharacterController, which
		/// stops and slides against colliders in every direction.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			float drop = 0;
			isGrounded = motion.y < 0 && Physics.Land(this, -motion.y, out drop);
			if (isGrounded) motion.y = -drop;
			transform.position += motion;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	/// <summary>Moves by its velocity each frame (StandIn.Simulation), falling under gravity; stops on the first solid collider below.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		/// <summary>
		/// Nothing in this stub reads freezeRotation or collisionDetectionMode, and the body never
		/// turns, whereas Unity's Rigidbody rotates from collisions unless freezeRotation is set.
		/// </summary>
		public bool freezeRotation;
		public CollisionDetectionMode collisionDetectionMode;

		/// <summary>
		/// Colliders are checked only for downward motion, and landing zeroes the whole velocity,
		/// sideways part included; sideways and upward motion pass through any collider, unlike
		/// Unity's Rigidbody, which collides in every direction.
		/// </summary>
		internal void Step(float dt)
		{
			if (useGravity) velocity += Physics.gravity * dt;
			Vector3 motion = velocity * dt;
			if (motion.y < 0)
				foreach (Collider c in GetComponents<Collider>())
					if (c.Live && !c.isTrigger && Physics.Land(c, -motion.y, out float drop)) { motion.y = -drop; velocity = Vector3.zero; break; }
			transform.position += motion;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The enabled colliders of active scene objects, in scene order.</summary>
		internal static List<Collider> All()
		{
			var l = new List<Collider>();
			foreach (GameObject go in Driver.ActiveSceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider col && col.Live) l.Add(col);
			return l;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, null);
		}

		static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Predicate<Collider> skip)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || skip != null && skip(c)) continue;
				if (!c.Raycast(origin, d, out float t, out Vector3 n) || t > maxDistance || found && t >= hitInfo.distance) continue;
				hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
				found = true;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var l = new List<Collider>();
			foreach (Collider c in All()) if ((c.ClosestPoint(position) - position).magnitude <= radius) l.Add(c);
			return l.ToArray();
		}

		/// <summary>
		/// Whether a collider falling by fall lands on a solid collider below it (not its own object's);
		/// drop is how far it may fall before it rests on top.
		/// </summary>
		internal static bool Land(Collider self, float fall, out float drop)
		{
			Bounds b = self.bounds;
			Vector3 from = b.center;
			float lift = b.extents.y;
			drop = fall;
			GameObject own = self.gameObject;
			if (!Raycast(from, Vector3.down, out RaycastHit hit, lift + fall, ~0, c => c.isTrigger || c.gameObject == own)) return false;
			drop = hit.distance - lift;
			return true;
		}

		/// <summary>Whether two colliders' shapes share a point: alternating nearest points of two convex shapes meet when they overlap.</summary>
		internal static bool Overlap(Collider a, Vector3 insideA, Collider b)
		{
			Vector3 p = insideA, q = b.ClosestPoint(p);
			for (int i = 0; i < 32; i++)
			{
				p = a.ClosestPoint(q);
				if ((p - q).sqrMagnitude < 1e-8f) return true;
				Vector3 next = b.ClosestPoint(p);
				if ((next - q).sqrMagnitude < 1e-12f) return false;
				q = next;
			}
			return false;
		}
	}
}
