// Stand-in for NGUI 2.x's UIFilledSprite (plug-in not shipped): a sprite of the Filled type (fillAmount is on UISprite).
public class UIFilledSprite : UISprite
{
	public override Type type
	{
		get { return Type.Filled; }
	}
}
