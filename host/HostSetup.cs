// Sets the engine up as the player's device and Unity's build settings would: resources, screen,
// saved prefs, the scenes in build order and the prefabs under Resources.
using System.IO;
using UnityEngine;

namespace Host
{
	public static class HostSetup
	{
		public const string FirstScene = "Level_01_Preloader";

		/// <summary>
		/// A fresh start: the engine reset (every object gone, time 0), the game's statics as a new
		/// process has them, resources folder, screen 960x640, PlayerPrefs from prefsPath (else
		/// UNITY_PLAYERPREFS, else ./PlayerPrefs.txt), every scene and prefab registered. Loads nothing.
		/// </summary>
		public static void Setup(string prefsPath = null)
		{
			Engine.Reset();
			Statics.Reset();
			string resources = FindResourcesFolder();
			if (resources != null)
				Engine.ResourcesFolder = resources;
			Screen.SetSize(960, 640);
			PlayerPrefs.UseFile(PrefsPath(prefsPath));
			Scenes.RegisterAll();
			Prefabs.RegisterAll();
		}

		/// <summary>Setup, then loads the first scene (the preloader unless another is named).</summary>
		public static void Start(string prefsPath = null, string scene = null)
		{
			Setup(prefsPath);
			Application.LoadLevel(string.IsNullOrEmpty(scene) ? FirstScene : scene);
		}

		public static string PrefsPath(string given)
		{
			if (!string.IsNullOrEmpty(given))
				return given;
			string env = System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			if (!string.IsNullOrEmpty(env))
				return env;
			return Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
		}

		/// <summary>
		/// The repo's src/Resources: looked for upward from the executable's folder, then from the
		/// current folder (the folder holding src/Game.csproj). Null when neither is found.
		/// </summary>
		public static string FindResourcesFolder()
		{
			foreach (string start in new[] { System.AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
						return Path.Combine(d.FullName, "src", "Resources");
				}
			}
			return null;
		}
	}
}
