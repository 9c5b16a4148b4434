// Stand-in for FingerGestures' PointCloudGesture (a finished stroke matched against the templates; sent as OnCustomGesture).
public class PointCloudGesture : Gesture
{
	/// <summary>The best matching template (a ScriptableObject, so it has a name).</summary>
	public PointCloudGestureTemplate RecognizedTemplate;
	/// <summary>Point-cloud distance to that template (0 = same shape).</summary>
	public float MatchDistance;
	/// <summary>1 for a perfect match, 0 at the recognizer's MaxMatchDistance.</summary>
	public float MatchScore;
}
