// Stand-in for UnityEngine's Screen and Resolution (engine not rebuilt): a screen of the size the host sets.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		static int screenWidth = 960;
		static int screenHeight = 640;

		public static void SetSize(int w, int h)
		{
			screenWidth = w;
			screenHeight = h;
		}

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}

		public static Resolution currentResolution
		{
			get { return new Resolution { width = screenWidth, height = screenHeight, refreshRate = 60 }; }
		}

		public static int sleepTimeout { get; set; } = -2;
	}
}
