// Stand-in for Unity's renderers, materials and shaders (engine not rebuilt): they keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] private bool m_Enabled = true;
		[SerializeField] private Material m_SharedMaterial;
		[SerializeField] private Transform m_LightProbeAnchor;
		[System.NonSerialized] private Material m_Instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Transform lightProbeAnchor { get { return m_LightProbeAnchor; } set { m_LightProbeAnchor = value; } }
		// Drawn by no camera, so it counts as visible whenever it would be drawn.
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_Instance != null ? m_Instance : m_SharedMaterial; }
			set { m_SharedMaterial = value; m_Instance = null; }
		}

		// This renderer's own copy of the shared material, made on first use (a blank one when there is none).
		public Material material
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material(Shader.Find("Diffuse"));
					m_Instance.name = (m_SharedMaterial != null ? m_SharedMaterial.name : "Default") + " (Instance)";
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

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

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

		public Color GetColor(string propertyName)
		{
			Color v;
			return colors.TryGetValue(propertyName, out v) ? v : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture v;
			return textures.TryGetValue(propertyName, out v) ? v : null;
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
