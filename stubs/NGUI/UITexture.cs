// Stand-in for NGUI 2.x's UITexture (plug-in not shipped): a widget showing UIWidget.mainTexture.
public class UITexture : UIWidget
{
}
