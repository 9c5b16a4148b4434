// Stand-in for UnityEngine's Input (engine not rebuilt): touches, mouse, keys and tilt, set by the host per frame; axes at rest.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Touch[] pendingTouches = new Touch[0];
		static Touch[] frameTouches = new Touch[0];
		static Vector3 mouse;
		static bool mouseHeld;
		static bool mouseWasHeld;
		static bool mouseDown;
		static bool mouseUp;
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		// A device held in the hand at rest: gravity along the screen (the tilt input's own rest
		// pose, y 0.65) and into it.
		static readonly Vector3 restAcceleration = new Vector3(0f, 0.65f, -0.76f);
		static Vector3 accel = restAcceleration;

		// --- host setters ---

		// These touches are seen during the next Step only.
		public static void SetTouches(params Touch[] touches)
		{
			pendingTouches = touches ?? new Touch[0];
		}

		public static void SetMouse(Vector3 position, bool button0)
		{
			mouse = position;
			mouseHeld = button0;
		}

		// GetKeyDown and GetKey are true for that key during the next Step.
		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		public static void SetAcceleration(Vector3 a)
		{
			accel = a;
		}

		internal static void BeginFrame()
		{
			frameTouches = pendingTouches;
			pendingTouches = new Touch[0];
			mouseDown = mouseHeld && !mouseWasHeld;
			mouseUp = !mouseHeld && mouseWasHeld;
			mouseWasHeld = mouseHeld;
			keysUp = new HashSet<KeyCode>(keysLastFrame);
			keysUp.ExceptWith(pendingKeys);
			keysHeld = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			frameTouches = new Touch[0];
			mouseDown = false;
			mouseUp = false;
			keysLastFrame = keysHeld;
			keysHeld = new HashSet<KeyCode>();
			keysUp = new HashSet<KeyCode>();
		}

		internal static void ResetAll()
		{
			pendingTouches = new Touch[0];
			frameTouches = new Touch[0];
			mouse = Vector3.zero;
			mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
			pendingKeys = new HashSet<KeyCode>();
			keysHeld = new HashSet<KeyCode>();
			keysLastFrame = new HashSet<KeyCode>();
			keysUp = new HashSet<KeyCode>();
			accel = restAcceleration;
		}

		// --- what the game reads ---

		public static Touch[] touches
		{
			get { return (Touch[])frameTouches.Clone(); }
		}

		public static int touchCount
		{
			get { return frameTouches.Length; }
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static Vector3 acceleration
		{
			get { return accel; }
		}
	}
}
