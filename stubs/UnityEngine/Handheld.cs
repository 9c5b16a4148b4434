// Stand-in for Unity's Handheld movies, Social (Game Center), StackTraceUtility and UnityEngine.Assertions (engine not rebuilt): logged, no device.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Hidden = 3
	}

	public sealed class Handheld
	{
		// Logs "PlayFullScreenMovie: <path>" instead of playing.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public sealed class StackTraceUtility
	{
		public static string ExtractStackTrace()
		{
			return System.Environment.StackTrace;
		}
	}

	// Game Center: every report is logged and succeeds.
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}

namespace UnityEngine.Assertions
{
	// Imported by the project and never used; only the namespace is needed.
	public class AssertionException : System.Exception
	{
	}
}
