// Stand-in for Unity's physics queries and trigger messages (engine not rebuilt): casts and overlaps against the colliders' plain shapes.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		/// <summary>
		/// Unlike Unity's RaycastHit, this stub keeps the surface normal but has no public normal
		/// property to read it.
		/// </summary>
		internal Vector3 m_Normal;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
	}

	public static partial class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);
		private const int AllLayers = -1;

		// Unity 4 default (raycastsHitTriggers = true): casts and overlaps see trigger colliders too.
		internal static List<Collider> LiveColliders(int layerMask)
		{
			List<Collider> live = new List<Collider>();
			List<Collider> all = Collider.all;
			for (int i = all.Count - 1; i >= 0; i--)
			{
				if (all[i] == null)
				{
					all.RemoveAt(i);
				}
			}
			foreach (Collider c in all)
			{
				if (c.IsLive() && (layerMask & (1 << c.gameObject.layer)) != 0)
				{
					live.Add(c);
				}
			}
			return live;
		}

		static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float len = direction.magnitude;
			if (len < 1e-12f || maxDistance < 0f)
			{
				return hits;
			}
			Vector3 d = direction * (1f / len);
			foreach (Collider c in LiveColliders(layerMask))
			{
				float dist;
				Vector3 point, normal;
				if (c.GetShape().Sweep(origin, d, radius, maxDistance, out dist, out point, out normal))
				{
					RaycastHit h = new RaycastHit();
					h.m_Collider = c;
					h.m_Point = point;
					h.m_Normal = normal;
					h.m_Distance = dist;
					hits.Add(h);
				}
			}
			// Hits come out sorted nearest first, so RaycastAll and SphereCastAll give them in
			// that order; Unity guarantees no order for those two calls.
			hits.Sort((x, y) => x.m_Distance.CompareTo(y.m_Distance));
			return hits;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, distance, layerMask).Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, 0f, direction, distance, layerMask), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(ray.origin, 0f, ray.direction, distance, layerMask), out hitInfo);
		}

		// Every hit along the ray, nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, 0f, direction, distance, layerMask).ToArray();
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, radius, direction, distance, layerMask), out hitInfo);
		}

		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, distance, layerMask).ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders(layerMask))
			{
				if (c.GetShape().Distance(position) <= radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// Trigger pairs (trigger, mover) that overlapped at the last check.
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		// Once a frame: OnTriggerEnter/Exit when a CharacterController's or rigidbody's collider starts or stops
		// overlapping a trigger. As in Unity, a pair whose collider is disabled, deactivated or destroyed is dropped
		// without OnTriggerExit.
		static partial void UpdateTriggersImpl()
		{
			List<Collider> live = LiveColliders(AllLayers);
			List<Collider> movers = new List<Collider>();
			List<KeyValuePair<Collider, Shape>> triggers = new List<KeyValuePair<Collider, Shape>>();
			foreach (Collider c in live)
			{
				if (c is CharacterController || c.HasRigidbody())
				{
					movers.Add(c);
				}
				if (c.isTrigger)
				{
					triggers.Add(new KeyValuePair<Collider, Shape>(c, c.GetShape()));
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider m in movers)
			{
				Shape ms = m.GetShape();
				foreach (KeyValuePair<Collider, Shape> t in triggers)
				{
					if (t.Key.gameObject != m.gameObject && !now.Contains(new KeyValuePair<Collider, Collider>(m, t.Key)) && Shape.Overlap(t.Value, ms))
					{
						now.Add(new KeyValuePair<Collider, Collider>(t.Key, m));
					}
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> before = touching;
			touching = now;
			foreach (KeyValuePair<Collider, Collider> p in before)
			{
				if (!now.Contains(p) && p.Key.IsLive() && p.Value.IsLive() && p.Key.isTrigger)
				{
					SendTrigger("OnTriggerExit", p.Key, p.Value);
				}
			}
			// Only enter and exit are sent here; unlike Unity, which sends OnTriggerStay every
			// frame while a pair keeps overlapping, this stub never sends OnTriggerStay.
			foreach (KeyValuePair<Collider, Collider> p in now)
			{
				if (!before.Contains(p) && p.Key.IsLive() && p.Value.IsLive())
				{
					SendTrigger("OnTriggerEnter", p.Key, p.Value);
				}
			}
		}

		internal static void ResetTriggers()
		{
			touching.Clear();
		}

		static void SendTrigger(string message, Collider trigger, Collider other)
		{
			Deliver(trigger.gameObject, message, other);
			if (other != null && trigger != null)
			{
				Deliver(other.gameObject, message, trigger);
			}
		}

		// To every script of go, enabled or not (as Unity does for trigger messages): the (Collider) or () form.
		static void Deliver(GameObject go, string message, Collider arg)
		{
			if (go == null)
			{
				return;
			}
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = mb != null ? Messages.Find(mb.GetType(), message, arg) : null;
				if (m != null)
				{
					Messages.Invoke(mb, m, arg);
				}
			}
		}
	}
}
