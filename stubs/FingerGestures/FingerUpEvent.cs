// Stand-in for FingerGestures' FingerUpEvent (sent as OnFingerUp).
public class FingerUpEvent : FingerEvent
{
	/// <summary>Seconds the finger stayed down.</summary>
	public float TimeHeldDown { get; internal set; }
}
