// Stand-in for Unity's Camera (engine not rebuilt): a pinhole model from its transform, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		static Camera s_Current;

		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private float m_NearClip = 0.3f;
		[SerializeField] private float m_FarClip = 1000f;
		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private float m_Depth;
		[SerializeField] private int m_CullingMask = -1;
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[System.NonSerialized] private float m_Aspect = -1f;

		public Camera()
		{
			all.Add(this);
		}

		// The first enabled camera on an active scene object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c == null);
				foreach (Camera c in all)
				{
					if (c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && !Engine.IsAsset(c) && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public static void SetupCurrent(Camera cur)
		{
			s_Current = cur;
		}

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClip; } set { m_NearClip = value; } }
		public float farClipPlane { get { return m_FarClip; } set { m_FarClip = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		// Normalized viewport rectangle on the screen.
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

		// Width / height of the pixel rectangle unless set.
		public float aspect
		{
			get
			{
				Rect p = pixelRect;
				return m_Aspect > 0f ? m_Aspect : p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_Aspect = value; }
		}

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				float x0 = Clamp01(m_Rect.x), y0 = Clamp01(m_Rect.y);
				float x1 = Clamp01(m_Rect.x + m_Rect.width), y1 = Clamp01(m_Rect.y + m_Rect.height);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
		}

		static float Clamp01(float v)
		{
			return v < 0f ? 0f : v > 1f ? 1f : v;
		}

		// Copies the settings, the transform's position and rotation, and the layer of other.
		public void CopyFrom(Camera other)
		{
			if (other == null)
			{
				return;
			}
			m_FieldOfView = other.m_FieldOfView;
			m_NearClip = other.m_NearClip;
			m_FarClip = other.m_FarClip;
			m_Orthographic = other.m_Orthographic;
			m_OrthographicSize = other.m_OrthographicSize;
			m_Depth = other.m_Depth;
			m_CullingMask = other.m_CullingMask;
			m_Rect = other.m_Rect;
			m_Aspect = other.m_Aspect;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		// Renders nothing; reports success.
		public bool RenderToCubemap(Cubemap cubemap)
		{
			return cubemap != null;
		}

		float TanHalfFov()
		{
			return (float)System.Math.Tan(m_FieldOfView * 0.5 * System.Math.PI / 180.0);
		}

		// Screen x, y in pixels (origin bottom left), z = distance in front of the camera along its forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Shape.InvRot(transform.rotation, position - transform.position);
			float hy = m_Orthographic ? m_OrthographicSize : l.z * TanHalfFov();
			float hx = hy * aspect;
			float vx = hx != 0f ? l.x / hx * 0.5f + 0.5f : 0.5f;
			float vy = hy != 0f ? l.y / hy * 0.5f + 0.5f : 0.5f;
			Rect p = pixelRect;
			return new Vector3(p.x + vx * p.width, p.y + vy * p.height, l.z);
		}

		// The world point at screen x, y (pixels) and z units in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			float vx = p.width > 0f ? (position.x - p.x) / p.width : 0.5f;
			float vy = p.height > 0f ? (position.y - p.y) / p.height : 0.5f;
			float hy = m_Orthographic ? m_OrthographicSize : position.z * TanHalfFov();
			float hx = hy * aspect;
			Vector3 l = new Vector3((vx * 2f - 1f) * hx, (vy * 2f - 1f) * hy, position.z);
			return transform.position + Shape.Rot(transform.rotation, l);
		}

		// From the near plane through the screen point (along the forward axis when orthographic).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClip));
			Vector3 dir = m_Orthographic ? Shape.Rot(transform.rotation, Vector3.forward) : (origin - transform.position).normalized;
			return new Ray(origin, dir);
		}
	}
}
