// Stand-in for Unity's renderers, materials and shaders (engine not rebuilt): they keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Transform m_LightProbeAnchor;
		[System.NonSerialized] private Material m_Instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Transform lightProbeAnchor { get { return m_LightProbeAnchor; } set { m_LightProbeAnchor = value; } }
		// Drawn by no camera, so it counts as visible whenever it would be drawn.
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

		// This renderer's own material, a blank one made on first use.
		public Material material
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new Material(Shader.Find("Diffuse"));
					m_Instance.name = "Default (Instance)";
				}
				return m_Instance;
			}
			set { m_Instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		private Shader m_Shader;
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : "Material";
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

		// A property counts as present once it has been set (the host may preset them).
		public bool HasProperty(string propertyName)
		{
			return floats.ContainsKey(propertyName) || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float v;
			return floats.TryGetValue(propertyName, out v) ? v : 0f;
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		static readonly HashSet<string> keywords = new HashSet<string>();
		static int s_GlobalMaximumLOD = int.MaxValue;
		private int m_RenderQueue = 2000;

		// The shader of that name, made on first request.
		public static Shader Find(string name)
		{
			Shader s;
			if (!byName.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				byName[name] = s;
			}
			return s;
		}

		public static void EnableKeyword(string keyword)
		{
			keywords.Add(keyword);
		}

		public static void DisableKeyword(string keyword)
		{
			keywords.Remove(keyword);
		}

		public static bool IsKeywordEnabled(string keyword)
		{
			return keywords.Contains(keyword);
		}

		internal static void ResetGlobals()
		{
			keywords.Clear();
			s_GlobalMaximumLOD = int.MaxValue;
		}

		public static int globalMaximumLOD { get { return s_GlobalMaximumLOD; } set { s_GlobalMaximumLOD = value; } }

		// 2000 (geometry) unless the host sets another, e.g. 3000 for a transparent shader.
		public int renderQueue { get { return m_RenderQueue; } set { m_RenderQueue = value; } }
	}
}
