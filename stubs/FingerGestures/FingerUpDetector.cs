// Stand-in for FingerGestures' FingerUpDetector (sends OnFingerUp(FingerUpEvent) when a finger is lifted).
using UnityEngine;

public class FingerUpDetector : FingerEventDetector
{
	protected override void ProcessFinger(FingerGestures.Finger finger)
	{
		if (finger.JustUp)
			Send("OnFingerUp", new FingerUpEvent { Finger = finger, Position = finger.Position, TimeHeldDown = Time.time - finger.StarTime });
	}
}
