// Stand-in for FingerGestures' PinchRecognizer (two fingers' gap changing: OnPinch(PinchGesture) with Delta in pixels).
using UnityEngine;

public class PinchRecognizer : TwoFingerRecognizer
{
	/// <summary>Pixels the gap must change before the pinch starts.</summary>
	public float MinDistance = 5f;

	protected override float StartThreshold { get { return MinDistance; } }

	protected override float Measure(Vector2 a, Vector2 b)
	{
		return Vector2.Distance(a, b);
	}

	protected override float Difference(float from, float to)
	{
		return to - from;
	}

	protected override void Raise(GestureRecognitionState state, Vector2 startPosition, Vector2 position, float delta, float total, float value)
	{
		Send("OnPinch", new PinchGesture { State = state, StartPosition = startPosition, Position = position, Delta = delta, Gap = value });
	}
}
