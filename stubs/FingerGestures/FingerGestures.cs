// Stand-in for the FingerGestures plug-in's finger tracker (fingers read from the engine's Input once a frame).
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
	public const int MaxFingers = 10;

	private static readonly Finger[] fingers = CreateFingers();
	private static int lastUpdateFrame = -1;
	private static bool mouseFinger;

	/// <summary>All finger slots, down or not; the index is the touch's fingerId (the mouse is finger 0).</summary>
	public static IList<Finger> Fingers { get { UpdateFingers(); return fingers; } }

	public static Finger GetFinger(int index)
	{
		UpdateFingers();
		return index >= 0 && index < MaxFingers ? fingers[index] : null;
	}

	/// <summary>The fingers currently down, by index.</summary>
	public static List<Finger> Touches
	{
		get
		{
			UpdateFingers();
			List<Finger> down = new List<Finger>();
			foreach (Finger f in fingers)
				if (f.IsDown)
					down.Add(f);
			return down;
		}
	}

	/// <summary>Reads Input once per frame: the touches if there are any, else mouse button 0 as finger 0.</summary>
	internal static void UpdateFingers()
	{
		if (lastUpdateFrame == Engine.FrameCount)
			return;
		if (Engine.FrameCount < lastUpdateFrame)
			ResetFingers();	// the engine was reset: forget the fingers of the previous run
		lastUpdateFrame = Engine.FrameCount;

		bool[] seen = new bool[MaxFingers];
		bool[] released = new bool[MaxFingers];
		Vector2[] positions = new Vector2[MaxFingers];
		for (int i = 0; i < MaxFingers; i++)
			positions[i] = fingers[i].Position;
		Touch[] touches = Input.touches;
		if (touches != null && touches.Length > 0)
		{
			foreach (Touch t in touches)
			{
				if (t.fingerId < 0 || t.fingerId >= MaxFingers)
					continue;
				seen[t.fingerId] = true;
				positions[t.fingerId] = t.position;
				released[t.fingerId] = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			}
			mouseFinger = false;
		}
		else
		{
			// No touch: mouse button 0 is finger 0; when it goes up the finger is lifted where the pointer is.
			seen[0] = Input.GetMouseButton(0);
			if (seen[0] || (fingers[0].IsDown && mouseFinger))
				positions[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			mouseFinger = seen[0];
		}

		float now = Time.time;
		for (int i = 0; i < MaxFingers; i++)
		{
			Finger f = fingers[i];
			bool down = seen[i] && !released[i];
			if (f.pendingUp)
			{
				down = false;
				f.pendingUp = false;
			}
			else if (seen[i] && released[i] && !f.IsDown)
			{
				// A touch that began and ended within one frame: down now, lifted next frame.
				down = true;
				f.pendingUp = true;
			}
			f.Advance(down, positions[i], now);
		}
	}

	/// <summary>Forgets every finger (for a host restart); the next frame reads Input afresh.</summary>
	public static void ResetFingers()
	{
		for (int i = 0; i < MaxFingers; i++)
			fingers[i] = new Finger(i);
		lastUpdateFrame = -1;
		mouseFinger = false;
	}

	private static Finger[] CreateFingers()
	{
		Finger[] result = new Finger[MaxFingers];
		for (int i = 0; i < MaxFingers; i++)
			result[i] = new Finger(i);
		return result;
	}

	public class Finger
	{
		internal bool pendingUp;

		public int Index { get; private set; }
		/// <summary>Down in this frame (a touch that ends this frame is no longer down).</summary>
		public bool IsDown { get; private set; }
		/// <summary>Down in the previous frame.</summary>
		public bool WasDown { get; private set; }
		public Vector2 Position { get; private set; }
		public Vector2 PreviousPosition { get; private set; }
		public Vector2 StartPosition { get; private set; }
		public float StarTime { get; private set; }
		public Vector2 DeltaPosition { get { return Position - PreviousPosition; } }
		public float DistanceFromStart { get { return (Position - StartPosition).magnitude; } }
		public bool IsMoving { get { return IsDown && WasDown && Position != PreviousPosition; } }
		/// <summary>Went down this frame.</summary>
		public bool JustDown { get { return IsDown && !WasDown; } }
		/// <summary>Was lifted this frame.</summary>
		public bool JustUp { get { return !IsDown && WasDown; } }

		internal Finger(int index)
		{
			Index = index;
		}

		internal void Advance(bool down, Vector2 position, float time)
		{
			WasDown = IsDown;
			PreviousPosition = WasDown ? Position : position;
			Position = position;
			IsDown = down;
			if (down && !WasDown)
			{
				StartPosition = position;
				StarTime = time;
			}
		}

		public override string ToString()
		{
			return "Finger" + Index;
		}
	}
}
