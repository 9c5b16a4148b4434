// Stand-in for NGUI 2.x's UISlicedSprite (plug-in not shipped): a sprite of the Sliced type.
public class UISlicedSprite : UISprite
{
	public override Type type
	{
		get { return Type.Sliced; }
	}
}
