// Stand-in for Unity's textures (engine not rebuilt): sizes and settings kept, and a real pixel buffer for Texture2D.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public class Texture : Object
	{
		[SerializeField] protected int m_Width;
		[SerializeField] protected int m_Height;
		[SerializeField] private TextureWrapMode m_WrapMode;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	public class Texture2D : Texture
	{
		[SerializeField] private Color[] m_Pixels;
		[SerializeField] private TextureFormat m_Format;

		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		// Pixels start transparent black.
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = System.Math.Max(1, width);
			m_Height = System.Math.Max(1, height);
			m_Format = format;
			m_Pixels = new Color[m_Width * m_Height];
		}

		// Row by row from the bottom left, as Unity; a copy.
		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_Pixels.Length)
			{
				Debug.LogError("Texture2D.SetPixels: array size does not match the texture");
				return;
			}
			System.Array.Copy(colors, m_Pixels, m_Pixels.Length);
		}

		// Coordinates outside the texture repeat, as the default wrap mode.
		public Color GetPixel(int x, int y)
		{
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
			{
				m_Pixels[y * m_Width + x] = color;
			}
		}

		static int Wrap(int v, int n)
		{
			return ((v % n) + n) % n;
		}

		// Copies the screen region there: nothing is drawn, so it reads opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		public void Apply()
		{
		}
	}

	public class Cubemap : Texture
	{
		public Cubemap() : this(64, TextureFormat.RGBA32, false)
		{
		}

		public Cubemap(int size, TextureFormat format, bool mipmap)
		{
			m_Width = m_Height = size;
		}

		public void SmoothEdges(int smoothRegionWidthInPixels)
		{
		}
	}
}
