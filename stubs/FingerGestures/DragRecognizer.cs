// Stand-in for FingerGestures' DragRecognizer (one finger moving: OnDrag(DragGesture) Started, Updated on each move, Ended on release).
using System.Collections.Generic;
using UnityEngine;

public class DragRecognizer : GestureRecognizer
{
	/// <summary>Pixels the finger must move from where it touched before the drag starts.</summary>
	public float MoveTolerance = 5f;

	private int finger = -1;
	private Vector2 startPosition;

	protected override void ProcessFrame(List<FingerGestures.Finger> down)
	{
		if (finger < 0)
		{
			if (down.Count == 1 && down[0].DistanceFromStart >= MoveTolerance)
			{
				FingerGestures.Finger f = down[0];
				finger = f.Index;
				startPosition = f.StartPosition;
				Raise(GestureRecognitionState.Started, f.Position, f.Position - f.StartPosition);
			}
			return;
		}
		FingerGestures.Finger current = FingerGestures.GetFinger(finger);
		if (down.Count != 1 || !current.IsDown)
		{
			finger = -1;
			Raise(GestureRecognitionState.Ended, current.Position, Vector2.zero);
			GestureFinished();
		}
		else if (current.Position != current.PreviousPosition)
			Raise(GestureRecognitionState.InProgress, current.Position, current.DeltaPosition);
	}

	protected override void ClearGesture()
	{
		finger = -1;
	}

	private void Raise(GestureRecognitionState state, Vector2 position, Vector2 delta)
	{
		Send("OnDrag", new DragGesture { State = state, StartPosition = startPosition, Position = position, DeltaMove = delta, TotalMove = position - startPosition });
	}
}
