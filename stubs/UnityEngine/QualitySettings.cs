// Stand-in for Unity's QualitySettings, SystemInfo, Cursor and SleepTimeout (engine not rebuilt): plain values, no device.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		// The project's quality levels, named as QualityProfiler.QualityLevel (index = enum value).
		static readonly string[] s_Names = { "Very_High", "High", "Medium" };
		static int s_Level;
		static int s_MasterTextureLimit;

		public static string[] names { get { return (string[])s_Names.Clone(); } }
		public static int masterTextureLimit { get { return s_MasterTextureLimit; } set { s_MasterTextureLimit = value; } }

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = index < 0 ? 0 : index >= s_Names.Length ? s_Names.Length - 1 : index;
		}
	}

	public sealed class SystemInfo
	{
		// Megabytes of a mid-range device.
		public static int systemMemorySize { get { return 2048; } }
		public static int processorCount { get { return System.Environment.ProcessorCount; } }
	}

	public enum CursorMode
	{
	}

	public sealed class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
