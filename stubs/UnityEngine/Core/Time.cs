// Stand-in for UnityEngine's Time (engine not rebuilt): fixed-step game time driven by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return Engine.FrameTime * Engine.timeScale; }
		}

		public static float smoothDeltaTime
		{
			// Returns deltaTime unsmoothed; Unity smooths it over recent frames.
			get { return deltaTime; }
		}

		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(Engine.time - Engine.levelLoadTime); }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Engine.unscaledTime; }
		}

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value < 0f ? 0f : value; }
		}
	}
}
