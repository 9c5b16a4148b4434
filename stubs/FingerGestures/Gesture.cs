// Stand-in for FingerGestures' Gesture (base of what a recognizer sends with its message).
using UnityEngine;

public class Gesture
{
	public GestureRecognizer Recognizer { get; internal set; }
	public GestureRecognitionState State { get; internal set; }
	public Vector2 StartPosition { get; internal set; }
	public Vector2 Position { get; internal set; }
}
