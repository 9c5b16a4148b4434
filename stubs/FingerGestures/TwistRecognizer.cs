// Stand-in for FingerGestures' TwistRecognizer (two fingers turning: OnTwist(TwistGesture) with DeltaRotation in degrees).
using UnityEngine;

public class TwistRecognizer : TwoFingerRecognizer
{
	/// <summary>Degrees the fingers must turn before the twist starts.</summary>
	public float MinRotation = 2f;

	protected override float StartThreshold { get { return MinRotation; } }

	protected override float Measure(Vector2 a, Vector2 b)
	{
		return (float)(System.Math.Atan2(b.y - a.y, b.x - a.x) * 180.0 / System.Math.PI);
	}

	protected override float Difference(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f)
			d -= 360f;
		else if (d <= -180f)
			d += 360f;
		return d;
	}

	protected override void Raise(GestureRecognitionState state, Vector2 startPosition, Vector2 position, float delta, float total, float value)
	{
		Send("OnTwist", new TwistGesture { State = state, StartPosition = startPosition, Position = position, DeltaRotation = delta, TotalRotation = total });
	}
}
