// Stand-in for Unity's Handheld movies, Social (Game Center), StackTraceUtility and UnityEngine.Assertions (engine not rebuilt): logged, no device.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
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
		static readonly SocialPlatforms.ILocalUser s_LocalUser = new SocialPlatforms.LocalUser();

		public static SocialPlatforms.ILocalUser localUser { get { return s_LocalUser; } }

		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, System.Action<bool> callback)
		{
			Debug.Log("Social.ReportScore " + board + " " + score);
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
		void Authenticate(System.Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}

	// The local player: authentication always succeeds.
	internal sealed class LocalUser : ILocalUser
	{
		bool m_Authenticated;

		public void Authenticate(System.Action<bool> callback)
		{
			m_Authenticated = true;
			if (callback != null)
			{
				callback(true);
			}
		}

		public bool authenticated { get { return m_Authenticated; } }
		public string userName { get { return "Player"; } }
		public string id { get { return "0"; } }
	}
}

namespace UnityEngine.Assertions
{
	// Imported by the project and never used; only the namespace is needed.
	public class AssertionException : System.Exception
	{
		public AssertionException(string message) : base(message)
		{
		}
	}
}
