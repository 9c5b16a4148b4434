// Stand-in for FingerGestures' FingerEvent (base of the per-finger events sent by the detectors).
using UnityEngine;

public class FingerEvent
{
	public FingerGestures.Finger Finger { get; internal set; }
	/// <summary>The finger's position when the event was raised.</summary>
	public Vector2 Position { get; internal set; }
}
