// The cutscene scenes between levels (Intro, act2, act3): a camera and an animation whose end event
// calls CustomActionsActivator.LoadLevel with the next level, as their timelines did.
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
			Persistent.Settings();
			Persistent.EnsureGameMaster(scene);
			Host.Build.Add<LanguageManager>(Host.Build.Go("LanguageManager"));

			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			Host.Build.Add<Camera>(cam);

			GameObject cutscene = Host.Build.Go("Cutscene");
			Host.Build.Add<CustomActionsActivator>(cutscene);
			var clip = new AnimationClip(scene + "_Cutscene", seconds);
			clip.AddEvent(new AnimationEvent { time = seconds, functionName = "LoadLevel", intParameter = (int)next });
			Animation animation = Host.Build.Add<Animation>(cutscene);
			animation.clip = clip;
			animation.playAutomatically = true;
		}
	}
}
