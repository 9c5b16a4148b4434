// The campaign flow's inspector data: the GUI fade, the rate-app store link, where each level's
// level loaders lead, the map cutscenes, and the scenes between levels.
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		/// <summary>ScreenFadeController.fadeTime: seconds a fade in or out takes.</summary>
		public const float FadeTime = 0.5f;

		/// <summary>RateAppController.storeUrl: the game's store page.</summary>
		public const string StoreUrl = "https://play.google.com/store/apps/details?id=com.weldedex.game";

		/// <summary>
		/// Where a campaign level's LevelLoaderTrigger leads: the next chapter; the last chapter of
		/// act 1 and act 2 to the act2/act3 cutscene scene; the last chapter of act 3 to an outro
		/// (the plain loader to Outr_stayed, the one with a cutscene to Outr_wake_up).
		/// </summary>
		public static AllScenes NextLevel(AllScenes level, bool withCutscene)
		{
			switch (level)
			{
				case AllScenes.Level_07_Act1_chapter_3:
					return AllScenes.act2;
				case AllScenes.Level_10_Act2_chapter_3:
					return AllScenes.act3;
				case AllScenes.Level_12_Act3_chapter_3:
					return withCutscene ? AllScenes.Outr_wake_up : AllScenes.Outr_stayed;
				default:
					return (AllScenes)((int)level + 1);
			}
		}

		// Map places (world units, on the floor) of the triggers this area adds; the player starts at 0,0,0.
		public static readonly Vector3 LevelLoaderAt = new Vector3(10f, 0f, 10f);
		public static readonly Vector3 CutsceneLevelLoaderAt = new Vector3(-10f, 0f, 10f);
		public static readonly Vector3 CutsceneTriggerAt = new Vector3(0f, 0f, 12f);
		public static readonly Vector3 RateAppTriggerAt = new Vector3(-10f, 0f, -6f);
		public const float CampaignTriggerRadius = 1.5f;

		/// <summary>The map cutscene: its length and animation events (time, CustomActionsActivator method, argument).</summary>
		public const float MapCutsceneLength = 2f;
		public static readonly (float time, string method, string argument)[] MapCutsceneEvents =
		{
			(0.1f, "BeginCinematicMode", null),
			(0.2f, "StartRun", "Actor"),
			(1.5f, "StopRun", "Actor"),
			(1.9f, "EndCinematicMode", null),
		};

		/// <summary>The cutscene's quest (ProgressUpdater reads QUEST_&lt;tag&gt;) and its reward popup.</summary>
		public const string MapCutsceneQuestTag = "Host_Cutscene";
		public const int MapCutsceneQuestSteps = 2;
		public const int MapCutsceneRewardGold = 25;

		/// <summary>The cutscene that opens the level's fight after it: where its trigger is, and its length.</summary>
		public static readonly Vector3 FightCutsceneTriggerAt = new Vector3(5f, 0f, 14f);
		public const float FightCutsceneLength = 1.5f;

		/// <summary>The cutscene before the level loader's load.</summary>
		public const float LoaderCutsceneLength = 1f;

		/// <summary>How long the credits roll before the main menu.</summary>
		public const float CreditsLength = 5f;
	}
}
