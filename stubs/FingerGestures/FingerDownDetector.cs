// Stand-in for FingerGestures' FingerDownDetector (sends OnFingerDown(FingerDownEvent) when a finger touches).
public class FingerDownDetector : FingerEventDetector
{
	protected override void ProcessFinger(FingerGestures.Finger finger)
	{
		if (finger.JustDown)
			Send("OnFingerDown", new FingerDownEvent { Finger = finger, Position = finger.Position });
	}
}
