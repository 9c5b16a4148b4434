// The cutscene scenes between levels: a camera and a timeline (an Animation whose events reach the
// scene's CustomActionsActivator or EndGameActions), as their timelines did. Intro, act2 and act3
// end by loading the level they lead to; the outros wipe the saved game (keeping the volumes) and go
// to the credits; the credits roll, then lead back to the main menu.
using UnityEngine;

namespace Host
{
	public static class CutsceneScenes
	{
		/// <summary>The level each cutscene scene leads to, and how long it plays.</summary>
		public static bool TryGetNext(AllScenes scene, out AllScenes next, out float seconds)
		{
			seconds = GameData.CutsceneLength;
			switch (scene)
			{
				case AllScenes.Intro:
					next = AllScenes.Level_04_Prologue;
					return true;
				case AllScenes.act2:
					next = AllScenes.Level_08_Act2_chapter_1;
					return true;
				case AllScenes.act3:
					next = AllScenes.Level_11_Act3_chapter_1;
					return true;
				default:
					next = scene;
					return false;
			}
		}

		public static void Build(AllScenes scene, AllScenes next, float seconds)
		{
			GameObject cutscene = Scene(scene);
			Host.Build.Add<CustomActionsActivator>(cutscene);
			var clip = new AnimationClip(scene + "_Cutscene", seconds);
			clip.AddEvent(new AnimationEvent { time = seconds, functionName = "LoadLevel", intParameter = (int)next });
			Play(cutscene, clip);
		}

		/// <summary>
		/// An outro (Outr_stayed, Outr_wake_up): the game is over, so at its end the saved game is
		/// removed (volumes kept) and EndGameActions goes on to the credits.
		/// </summary>
		public static void BuildOutro(AllScenes scene)
		{
			GameObject cutscene = Scene(scene);
			Host.Build.Add<EndGameActions>(cutscene, ("firstScene", AllScenes.End_Credits));
			var clip = new AnimationClip(scene + "_Cutscene", GameData.CutsceneLength);
			clip.AddEvent(new AnimationEvent { time = GameData.CutsceneLength - 0.1f, functionName = "RemoveSavedGame" });
			clip.AddEvent(new AnimationEvent { time = GameData.CutsceneLength, functionName = "ResetGameAndGoToCredits" });
			Play(cutscene, clip);
		}

		/// <summary>End_Credits: the credits roll, then the main menu loads.</summary>
		public static void BuildCredits()
		{
			GameObject credits = Scene(AllScenes.End_Credits);
			Camera uiCamera;
			GameObject panel = Host.Build.UIRoot("UI Root", out uiCamera, new Vector3(0f, 100f, 0f));
			Host.Build.LocalizedLabel(panel, "Title", "MainMenu_Credits", new Vector2(0f, 0.6f));
			Host.Build.Add<CustomActionsActivator>(credits);
			var clip = new AnimationClip("End_Credits_Roll", GameData.CreditsLength);
			clip.AddEvent(new AnimationEvent { time = GameData.CreditsLength, functionName = "LoadLevel", intParameter = (int)AllScenes.Level_02_MainMenu });
			Play(credits, clip);
		}

		static GameObject Scene(AllScenes scene)
		{
			Persistent.Settings();
			Persistent.EnsureGameMaster(scene);
			Persistent.EnsureLanguage();
			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);
			return Host.Build.Go("Cutscene");
		}

		static void Play(GameObject go, AnimationClip clip)
		{
			Animation animation = Host.Build.Add<Animation>(go);
			animation.clip = clip;
			animation.playAutomatically = true;
		}
	}
}
