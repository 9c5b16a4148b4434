// Stand-in for FingerGestures' FingerDownEvent (sent as OnFingerDown).
public class FingerDownEvent : FingerEvent
{
}
