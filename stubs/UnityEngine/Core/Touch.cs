// Stand-in for UnityEngine's Touch and TouchPhase (engine not rebuilt): one finger on the screen, as the host sets it.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		int finger;
		Vector2 pos;
		TouchPhase touchPhase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			finger = fingerId;
			pos = position;
			touchPhase = phase;
			deltaPosition = Vector2.zero;
		}

		public int fingerId
		{
			get { return finger; }
		}

		public Vector2 position
		{
			get { return pos; }
		}

		public TouchPhase phase
		{
			get { return touchPhase; }
		}

		public Vector2 deltaPosition { get; set; }
	}
}
