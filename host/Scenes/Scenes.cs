// The build settings' scene list: every scene of AllScenes in its order (build index = enum value),
// each with the builder that makes its objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		// Scenes outside AllScenes (registered after it, so the build indices of AllScenes keep).
		// The expansion-data gate starts the Android build and is followed by its preloader; the attack
		// test rig and the built-in unit tests are debug scenes.
		static readonly List<(string name, System.Action build)> extra = new List<(string, System.Action)>
		{
			(PreloaderScene.ExpansionGateScene, PreloaderScene.BuildExpansionGate),
			(PreloaderScene.AfterGateScene, PreloaderScene.Build),
			(TestRigScenes.AttackRigScene, TestRigScenes.BuildAttackRig),
			(TestRigScenes.UnitTestsScene, TestRigScenes.BuildUnitTests),
		};

		/// <summary>The builder of each scene of AllScenes.</summary>
		public static System.Action BuilderFor(AllScenes scene)
		{
			switch (scene)
			{
				case AllScenes.Level_01_Preloader:
					return PreloaderScene.Build;
				case AllScenes.Level_02_MainMenu:
					return MainMenuScene.Build;
				case AllScenes.Level_03_SceneLoader:
					return SceneLoaderScene.Build;
				case AllScenes.Level_04_Prologue:
				case AllScenes.Level_05_Act1_chapter_1:
				case AllScenes.Level_06_Act1_chapter_2:
				case AllScenes.Level_07_Act1_chapter_3:
				case AllScenes.Level_08_Act2_chapter_1:
				case AllScenes.Level_09_Act2_chapter_2:
				case AllScenes.Level_10_Act2_chapter_3:
				case AllScenes.Level_11_Act3_chapter_1:
				case AllScenes.Level_12_Act3_chapter_2:
				case AllScenes.Level_12_Act3_chapter_3:
					return () => CampaignLevelScene.Build(scene);
				case AllScenes.TestScene_Multiplayer:
					return MultiplayerScene.Build;
				case AllScenes.Outr_stayed:
				case AllScenes.Outr_wake_up:
					return () => CutsceneScenes.BuildOutro(scene);
				case AllScenes.End_Credits:
					return CutsceneScenes.BuildCredits;
				default:
					AllScenes next;
					float seconds;
					if (CutsceneScenes.TryGetNext(scene, out next, out seconds))
						return () => CutsceneScenes.Build(scene, next, seconds);
					// A scene without a builder of its own: its settings and a camera.
					return () => EmptyScene.Build(scene);
			}
		}

		/// <summary>A scene not in AllScenes (e.g. the expansion-data gate); call before Setup registers.</summary>
		public static void AddExtra(string name, System.Action build)
		{
			extra.RemoveAll(e => e.name == name);
			extra.Add((name, build));
		}

		public static bool IsRegistered(string name)
		{
			return System.Enum.GetNames(typeof(AllScenes)).Contains(name) || extra.Any(e => e.name == name);
		}

		public static void RegisterAll()
		{
			foreach (AllScenes scene in System.Enum.GetValues(typeof(AllScenes)).Cast<AllScenes>().OrderBy(s => (int)s))
				Engine.RegisterScene(scene.ToString(), Complete(BuilderFor(scene)));
			foreach (var (name, build) in extra)
				Engine.RegisterScene(name, Complete(build), name == PreloaderScene.ExpansionGateScene);
		}

		/// <summary>
		/// Runs a builder, then gives the objects it made what a scene file gives them: Unity's
		/// deserialization defaults and blank placeholders for still-empty engine/NGUI references.
		/// Objects kept from earlier scenes are left alone.
		/// </summary>
		public static System.Action Complete(System.Action build)
		{
			return () =>
			{
				var before = new HashSet<GameObject>(Engine.AllGameObjects);
				build();
				foreach (GameObject go in Engine.AllGameObjects.ToList())
				{
					if (!before.Contains(go) && go.transform.parent == null)
						Blank.Complete(go);
				}
			};
		}
	}
}
