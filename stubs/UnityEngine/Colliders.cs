// Stand-in for Unity's colliders, CharacterController and Rigidbody (engine not rebuilt): plain shapes that Physics queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private bool m_IsTrigger;

		public Collider()
		{
			all.Add(this);
		}

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The world-space shape; the default is a unit box.
		internal virtual Shape GetShape()
		{
			return Shape.Box(transform, Vector3.zero, Vector3.one);
		}

		// Enabled, on an active scene object, not destroyed.
		internal bool IsLive()
		{
			return this != null && m_Enabled && gameObject != null && gameObject.activeInHierarchy && !Engine.IsAsset(this);
		}

		internal bool HasRigidbody()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (t.gameObject.GetComponent<Rigidbody>() != null)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Shape GetShape()
		{
			return Shape.Box(transform, m_Center, m_Size);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Shape GetShape()
		{
			Vector3 s = Shape.LossyScale(transform);
			float k = System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
			Vector3 c = Shape.WorldPoint(transform, m_Center);
			return Shape.Capsule(c, c, m_Radius * k);
		}
	}

	public class CharacterController : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private float m_Radius = 0.5f;
		[SerializeField] private float m_Height = 2f;
		[System.NonSerialized] private Vector3 m_Velocity;
		[System.NonSerialized] private bool m_Grounded;
		[System.NonSerialized] private float m_FallSpeed;
		const float Skin = 0.01f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 velocity { get { return m_Velocity; } }
		// Whether the last move ended with the feet on a solid collider.
		public bool isGrounded { get { return m_Grounded; } }

		// Moves by motion; a downward part stops on the first solid collider below (no other collision
		// response). An inactive or disabled controller does not move.
		public void Move(Vector3 motion)
		{
			if (!IsLive())
			{
				return;
			}
			float fall = System.Math.Max(0f, -motion.y);
			transform.position = transform.position + new Vector3(motion.x, System.Math.Max(0f, motion.y), motion.z);
			float floor = FloorBelow(fall);
			m_Grounded = floor <= fall + Skin;
			transform.position = transform.position + Vector3.down * System.Math.Min(fall, floor);
			float dt = Time.deltaTime;
			m_Velocity = dt > 0f ? motion * (1f / dt) : Vector3.zero;
		}

		// Moves at speed (units per second) along the ground for this frame, falling by gravity while not grounded.
		public bool SimpleMove(Vector3 speed)
		{
			if (!IsLive())
			{
				return true;
			}
			m_FallSpeed = m_Grounded ? 0f : m_FallSpeed + 9.81f * Time.deltaTime;
			Vector3 flat = new Vector3(speed.x, 0f, speed.z);
			Move((flat + Vector3.down * m_FallSpeed) * Time.deltaTime);
			m_Velocity = flat;
			return m_Grounded;
		}

		// How far the feet are above the first solid collider below, looked for up to range (beyond it: more than range).
		float FloorBelow(float range)
		{
			Shape body = GetShape();
			Vector3 feet = body.a + Vector3.up * Skin;
			float nearest = float.PositiveInfinity;
			foreach (Collider c in Physics.LiveColliders(-1))
			{
				float dist;
				Vector3 point, normal;
				if (c != this && !c.isTrigger && c.GetShape().Sweep(feet, Vector3.down, body.r, range + 2f * Skin, out dist, out point, out normal))
				{
					nearest = System.Math.Min(nearest, dist - Skin);
				}
			}
			return System.Math.Max(0f, nearest);
		}

		internal override Shape GetShape()
		{
			return Shape.UprightOrAxisCapsule(transform, m_Center, m_Radius, m_Height, 1, true);
		}
	}

	// A rigidbody only marks its colliders (and its children's) as moving ones for trigger messages.
	public class Rigidbody : Component
	{
	}

	// A convex world-space shape: a capsule (segment a-b swept by radius r; a sphere when a == b) or an oriented box.
	internal struct Shape
	{
		public bool isBox;
		public Vector3 a, b;
		public float r;
		public Vector3 c, e;
		public Quaternion q;

		public static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			Shape s = new Shape();
			s.a = a;
			s.b = b;
			s.r = r;
			return s;
		}

		public static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 ls = LossyScale(t);
			Shape s = new Shape();
			s.isBox = true;
			s.c = WorldPoint(t, center);
			s.q = t.rotation;
			s.e = new Vector3(System.Math.Abs(size.x * ls.x), System.Math.Abs(size.y * ls.y), System.Math.Abs(size.z * ls.z)) * 0.5f;
			return s;
		}

		// A capsule along local axis dir (0 x, 1 y, 2 z); upright = along world up (a CharacterController).
		public static Shape UprightOrAxisCapsule(Transform t, Vector3 center, float radius, float height, int dir, bool upright)
		{
			Vector3 ls = LossyScale(t);
			float sx = System.Math.Abs(ls.x), sy = System.Math.Abs(ls.y), sz = System.Math.Abs(ls.z);
			float axisScale = dir == 0 ? sx : dir == 2 ? sz : sy;
			float sideScale = dir == 0 ? System.Math.Max(sy, sz) : dir == 2 ? System.Math.Max(sx, sy) : System.Math.Max(sx, sz);
			float r = radius * sideScale;
			float half = System.Math.Max(0f, height * axisScale * 0.5f - r);
			Vector3 axis = upright ? Vector3.up : Rot(t.rotation, dir == 0 ? Vector3.right : dir == 2 ? Vector3.forward : Vector3.up);
			Vector3 c = WorldPoint(t, center);
			return Capsule(c - axis * half, c + axis * half, r);
		}

		public static Vector3 LossyScale(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent)
			{
				Vector3 l = t.localScale;
				s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
			}
			return s;
		}

		public static Vector3 WorldPoint(Transform t, Vector3 local)
		{
			Vector3 ls = LossyScale(t);
			return t.position + Rot(t.rotation, new Vector3(local.x * ls.x, local.y * ls.y, local.z * ls.z));
		}

		public static float Dot(Vector3 u, Vector3 v)
		{
			return u.x * v.x + u.y * v.y + u.z * v.z;
		}

		public static Vector3 Cross(Vector3 u, Vector3 v)
		{
			return new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
		}

		// Rotates v by the unit quaternion q.
		public static Vector3 Rot(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		public static Vector3 InvRot(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(-q.x, -q.y, -q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		public Vector3 BoundCenter { get { return isBox ? c : (a + b) * 0.5f; } }
		public float BoundRadius { get { return isBox ? e.magnitude : (b - a).magnitude * 0.5f + r; } }

		// The point of the (solid) shape nearest to p; p itself when inside.
		public Vector3 ClosestPoint(Vector3 p)
		{
			if (isBox)
			{
				Vector3 l = InvRot(q, p - c);
				l = new Vector3(Clamp(l.x, e.x), Clamp(l.y, e.y), Clamp(l.z, e.z));
				return c + Rot(q, l);
			}
			Vector3 s = SegmentPoint(a, b, p);
			Vector3 v = p - s;
			float d = v.magnitude;
			return d <= r ? p : s + v * (r / d);
		}

		public float Distance(Vector3 p)
		{
			return (p - ClosestPoint(p)).magnitude;
		}

		static float Clamp(float v, float ext)
		{
			return v < -ext ? -ext : v > ext ? ext : v;
		}

		public static Vector3 SegmentPoint(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len2 = Dot(ab, ab);
			if (len2 <= 1e-12f)
			{
				return a;
			}
			float t = Dot(p - a, ab) / len2;
			t = t < 0f ? 0f : t > 1f ? 1f : t;
			return a + ab * t;
		}

		// Whether the two solid shapes touch.
		public static bool Overlap(Shape x, Shape y)
		{
			if ((x.BoundCenter - y.BoundCenter).magnitude > x.BoundRadius + y.BoundRadius)
			{
				return false;
			}
			if (x.isBox && y.isBox)
			{
				return BoxesOverlap(x, y);
			}
			if (x.isBox)
			{
				Shape t = x;
				x = y;
				y = t;
			}
			// x is a capsule: the distance from its segment to y is convex along the segment.
			Vector3 a = x.a, ab = x.b - x.a;
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (y.Distance(a + ab * m1) <= y.Distance(a + ab * m2))
				{
					hi = m2;
				}
				else
				{
					lo = m1;
				}
			}
			return y.Distance(a + ab * ((lo + hi) * 0.5f)) <= x.r + 1e-5f;
		}

		static bool BoxesOverlap(Shape x, Shape y)
		{
			Vector3[] ax = { Rot(x.q, Vector3.right), Rot(x.q, Vector3.up), Rot(x.q, Vector3.forward) };
			Vector3[] ay = { Rot(y.q, Vector3.right), Rot(y.q, Vector3.up), Rot(y.q, Vector3.forward) };
			List<Vector3> axes = new List<Vector3>(ax);
			axes.AddRange(ay);
			foreach (Vector3 u in ax)
			{
				foreach (Vector3 v in ay)
				{
					axes.Add(Cross(u, v));
				}
			}
			Vector3 d = y.c - x.c;
			foreach (Vector3 l in axes)
			{
				if (Dot(l, l) < 1e-10f)
				{
					continue;
				}
				float rx = x.e.x * System.Math.Abs(Dot(ax[0], l)) + x.e.y * System.Math.Abs(Dot(ax[1], l)) + x.e.z * System.Math.Abs(Dot(ax[2], l));
				float ry = y.e.x * System.Math.Abs(Dot(ay[0], l)) + y.e.y * System.Math.Abs(Dot(ay[1], l)) + y.e.z * System.Math.Abs(Dot(ay[2], l));
				if (System.Math.Abs(Dot(d, l)) > rx + ry)
				{
					return false;
				}
			}
			return true;
		}

		// Sweeps a sphere of radius (0 for a ray) from o along the unit direction d up to maxDist.
		// A shape the sphere already touches at o is not hit, as in Unity.
		public bool Sweep(Vector3 o, Vector3 d, float radius, float maxDist, out float dist, out Vector3 point, out Vector3 normal)
		{
			dist = 0f;
			point = normal = Vector3.zero;
			Vector3 bc = BoundCenter;
			float br = BoundRadius + radius;
			float along = Dot(bc - o, d);
			float tEnd = System.Math.Min(maxDist, along + br);
			if (tEnd < 0f)
			{
				return false;
			}
			float tc = along < 0f ? 0f : along > tEnd ? tEnd : along;
			if ((o + d * tc - bc).magnitude > br)
			{
				return false;
			}
			if (Distance(o) <= radius)
			{
				return false;
			}
			// The distance to a convex shape is convex along the ray: find its minimum, then the first touch.
			float lo = 0f, hi = tEnd;
			for (int i = 0; i < 60; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (Distance(o + d * m1) <= Distance(o + d * m2))
				{
					hi = m2;
				}
				else
				{
					lo = m1;
				}
			}
			float tMin = (lo + hi) * 0.5f;
			const float contact = 1e-4f;
			if (Distance(o + d * tMin) > radius + contact)
			{
				return false;
			}
			float outT = 0f, inT = tMin;
			for (int i = 0; i < 50; i++)
			{
				float m = (outT + inT) * 0.5f;
				if (Distance(o + d * m) > radius)
				{
					outT = m;
				}
				else
				{
					inT = m;
				}
			}
			Vector3 outside = o + d * outT;
			Vector3 near = ClosestPoint(outside);
			Vector3 n = outside - near;
			float nl = n.magnitude;
			normal = nl > 1e-9f ? n * (1f / nl) : d * -1f;
			dist = inT;
			point = radius > 0f ? ClosestPoint(o + d * inT) : o + d * inT;
			return true;
		}
	}
}
