// Stand-in for FingerGestures' TwistGesture (two fingers turning about each other; sent as OnTwist).
public class TwistGesture : ContinuousGesture
{
	/// <summary>Turn since the previous OnTwist, in degrees (positive = counter-clockwise on screen, y up).</summary>
	public float DeltaRotation;
	/// <summary>Turn since the twist started, in degrees.</summary>
	public float TotalRotation;
}
