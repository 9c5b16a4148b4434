// Stand-in for FingerGestures' PinchGesture (two fingers moving apart or together; sent as OnPinch).
public class PinchGesture : ContinuousGesture
{
	/// <summary>Change of the gap between the two fingers since the previous OnPinch, in pixels (positive = apart).</summary>
	public float Delta;
	/// <summary>Current gap between the two fingers, in pixels.</summary>
	public float Gap;
}
