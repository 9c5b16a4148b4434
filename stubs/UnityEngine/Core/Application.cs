// Stand-in for UnityEngine's Application (engine not rebuilt): scene loading by the host's registered builders, platform facts.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return Engine.loadedLevelName; }
		}

		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index, null);
		}

		public static void LoadLevel(string name)
		{
			int index = IndexOf(name);
			if (index >= 0)
			{
				Engine.RequestLoad(index, null);
			}
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			int index = IndexOf(name);
			return index >= 0 ? LoadLevelAsync(index) : new AsyncOperation();
		}

		static int IndexOf(string name)
		{
			int index = Engine.sceneNames.IndexOf(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			}
			return index;
		}

		public static bool isMobilePlatform
		{
			get { return true; }
		}

		/// <summary>
		/// Fixed, as is isMobilePlatform; Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		// A licence check: this build has no Pro licence, and nothing changes that.
		public static bool HasProLicense()
		{
			return false;
		}

		/// <summary>
		/// Only logs; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			// Only flags the host; Unity closes the player.
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}
}
