// Stand-in for the two-finger part of FingerGestures' pinch and twist recognizers (tracks a measure of the first two fingers down).
using System.Collections.Generic;
using UnityEngine;

public abstract class TwoFingerRecognizer : GestureRecognizer
{
	private int fingerA = -1, fingerB = -1;
	private bool active;
	private float startValue, lastValue;
	private Vector2 startPosition;

	/// <summary>The measure of the two positions (gap, angle...).</summary>
	protected abstract float Measure(Vector2 a, Vector2 b);
	/// <summary>Signed change of the measure from one value to another.</summary>
	protected abstract float Difference(float from, float to);
	/// <summary>Change needed before the gesture starts.</summary>
	protected abstract float StartThreshold { get; }
	protected abstract void Raise(GestureRecognitionState state, Vector2 startPosition, Vector2 position, float delta, float total, float value);

	protected override void ProcessFrame(List<FingerGestures.Finger> down)
	{
		bool samePair = down.Count == 2 && down[0].Index == fingerA && down[1].Index == fingerB;
		if (active)
		{
			FingerGestures.Finger a = FingerGestures.GetFinger(fingerA), b = FingerGestures.GetFinger(fingerB);
			Vector2 centre = (a.Position + b.Position) * 0.5f;
			if (!samePair)
			{
				active = false;
				fingerA = fingerB = -1;
				Raise(GestureRecognitionState.Ended, startPosition, centre, 0f, Difference(startValue, lastValue), lastValue);
				GestureFinished();
				return;
			}
			float value = Measure(a.Position, b.Position);
			float delta = Difference(lastValue, value);
			if (delta != 0f)
			{
				lastValue = value;
				Raise(GestureRecognitionState.InProgress, startPosition, centre, delta, Difference(startValue, value), value);
			}
			return;
		}
		if (down.Count != 2)
		{
			fingerA = fingerB = -1;
			return;
		}
		float now = Measure(down[0].Position, down[1].Position);
		if (!samePair)
		{
			fingerA = down[0].Index;
			fingerB = down[1].Index;
			startValue = now;
			return;
		}
		float total = Difference(startValue, now);
		if (Mathf.Abs(total) >= StartThreshold)
		{
			active = true;
			lastValue = now;
			startPosition = (down[0].Position + down[1].Position) * 0.5f;
			Raise(GestureRecognitionState.Started, startPosition, startPosition, total, total, now);
		}
	}

	protected override void ClearGesture()
	{
		active = false;
		fingerA = fingerB = -1;
	}
}
