// Stand-in for Unity's GUIText, GUITexture and TextMesh (engine not rebuilt): they keep their state and draw nothing.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		[SerializeField] private string m_Text = "";

		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class GUITexture : Behaviour
	{
		[SerializeField] private Rect m_PixelInset;
		[SerializeField] private Texture m_Texture;

		public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class TextMesh : Component
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
}
