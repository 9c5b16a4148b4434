// Stand-in for NGUI 2.x's UIWidget (plug-in not shipped): base of every widget, keeps colour, alpha and texture.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] Texture mMainTexture;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Texture mainTexture
	{
		get { return mMainTexture; }
		set { mMainTexture = value; }
	}
}
