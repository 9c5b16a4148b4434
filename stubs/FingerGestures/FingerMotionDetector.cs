// Stand-in for FingerGestures' FingerMotionDetector (sends OnFingerMove(FingerMotionEvent): Started, Updated, then Ended when the finger stops or lifts).
using UnityEngine;

public class FingerMotionDetector : FingerEventDetector
{
	private readonly bool[] moving = new bool[FingerGestures.MaxFingers];
	private readonly float[] startTimes = new float[FingerGestures.MaxFingers];

	/// <summary>
	/// In this stub only motion is reported; FingerGestures' detector also sends OnFingerStationary
	/// while a finger stays still.
	/// </summary>
	protected override void ProcessFinger(FingerGestures.Finger finger)
	{
		int i = finger.Index;
		if (finger.IsMoving)
		{
			if (!moving[i])
			{
				moving[i] = true;
				startTimes[i] = Time.time;
				Raise(finger, FingerMotionPhase.Started);
			}
			else
				Raise(finger, FingerMotionPhase.Updated);
		}
		else if (moving[i])
		{
			moving[i] = false;
			Raise(finger, FingerMotionPhase.Ended);
		}
	}

	private void Raise(FingerGestures.Finger finger, FingerMotionPhase phase)
	{
		Send("OnFingerMove", new FingerMotionEvent { Finger = finger, Position = finger.Position, Phase = phase, ElapsedTime = Time.time - startTimes[finger.Index] });
	}

	private void OnDisable()
	{
		for (int i = 0; i < moving.Length; i++)
			moving[i] = false;
	}
}
