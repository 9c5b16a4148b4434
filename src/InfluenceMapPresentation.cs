/*
 * Draws a normalized influence map as a small on-screen GUITexture with one pixel per board tile.
 * The GUITexture, its size and its screen placement are set up on the first setMap call.
 */
using UnityEngine;

public class InfluenceMapPresentation : MonoBehaviour 
{
	private GUITexture _guiTexture;
	private Texture2D _texture;
	private ushort width;
	private ushort height;
	
	public void setMap(float[,] _normalizedMap)
	{
		if(_guiTexture == null)
		{
			initialize();
		}
		
		// A new texture is made on each call, and the map must be at least width by height.
		_texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		Color col;
		float val;
		for(int i = 0; i < width; i++)
		{
			for(int j = 0; j < height; j++)
			{
				col = Color.grey;
				val = _normalizedMap[i, j];
				// Positive values blend from grey toward blue and negative ones toward red, while
				// 0 stays grey. For example, 0.5 gives (0.25, 0.25, 0.75).
				if(val > 0)
				{
					col = new Color( Mathf.Lerp(0.5f, 0f, val), Mathf.Lerp(0.5f, 0.0f, val), Mathf.Lerp(0.5f, 1.0f, val), 1.0f);
				}else if(val < 0)
				{
					val = -val;
					col = new Color( Mathf.Lerp(0.5f, 1.0f, val), Mathf.Lerp(0.5f, 0.0f, val), Mathf.Lerp(0.5f, 0.0f, val), 1.0f);
				}
				_texture.SetPixel(i, j, col);
			}
		}
		_texture.Apply();
		
		_guiTexture.texture = _texture;
	}
	
	public void destroy()
	{
		Destroy (this.gameObject);
	}
	
	private void initialize()
	{
		width = (ushort)BattleSettings.Instance.size.x;
		height = (ushort)BattleSettings.Instance.size.y;
		
		_guiTexture = this.gameObject.AddComponent<GUITexture>();
		transform.position = new Vector3(0.83f, 0.67f, 0f);
		transform.localScale = new Vector3(0.3f, 0.3f, 1);
	}
}
