// Stand-in for FingerGestures' FingerMotionEvent (sent as OnFingerMove).
public class FingerMotionEvent : FingerEvent
{
	public FingerMotionPhase Phase { get; internal set; }
	/// <summary>Seconds since this motion started.</summary>
	public float ElapsedTime { get; internal set; }
}
