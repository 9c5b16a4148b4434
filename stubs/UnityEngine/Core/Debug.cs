// Stand-in for UnityEngine's Debug (engine not rebuilt): log lines go to standard output.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always true here; Unity gives true only in the Editor and in development builds.
			get { return true; }
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			System.Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			// Unity records this as a warning entry, while this stub only prints a prefixed line.
			System.Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			System.Console.Out.WriteLine("Error: " + Text(message));
		}

		// The exception's type and message as an error line, its stack trace (game frames) on the lines below.
		public static void LogException(System.Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(System.Exception exception, Object context)
		{
			string where = ReferenceEquals(context, null) || context.destroyed ? "" : " (in " + context.GetType().Name + " on '" + context.name + "')";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("Error: ").Append(exception.GetType().FullName).Append(": ").Append(exception.Message).Append(where);
			foreach (string line in (exception.StackTrace ?? "").Split('\n'))
			{
				if (line.Trim().Length > 0 && !line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")
					&& !line.Contains(" UnityEngine.Messages.") && !line.Contains(" UnityEngine.Engine.") && !line.Contains(" UnityEngine.Coroutine."))
				{
					sb.Append(System.Environment.NewLine).Append(line.TrimEnd('\r'));
				}
			}
			System.Console.Out.WriteLine(sb.ToString());
		}
	}
}
