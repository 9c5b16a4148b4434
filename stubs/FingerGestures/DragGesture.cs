// Stand-in for FingerGestures' DragGesture (one finger moving; sent as OnDrag).
using UnityEngine;

public class DragGesture : ContinuousGesture
{
	/// <summary>Screen movement since the previous OnDrag, in pixels.</summary>
	public Vector2 DeltaMove;
	/// <summary>Screen movement since the drag started, in pixels.</summary>
	public Vector2 TotalMove;
}
