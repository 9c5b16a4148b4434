using UnityEngine;

/// <summary>
/// Tiled Sliced Sprite.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Always reports Tiled, whatever type the inherited sliced sprite would report.
	/// </summary>
	public override UISprite.Type type { get { return Type.Tiled; } }
}
