using UnityEngine;

/// <summary>
/// The full-screen widget ScreenFadeController colours while fading.
/// </summary>
public class ScreeFadePannel : MonoBehaviour
{
	[SerializeField]
	private UISprite sprite;

	public void setColor(Color _color)
	{
		sprite.color = _color;
	}
}
