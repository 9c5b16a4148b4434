// The one builder every campaign level shares: a world map with its floor, the respawn point, the
// cameras, the GUI root, the scene's settings and texts, and slots that the other builders fill (one of
// each map trigger, the battle arena, the GUI hub's panels).
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		/// <summary>The parts of a level a later builder adds to.</summary>
		public sealed class Level
		{
			public AllScenes Scene;
			public GameObject World;        // the map's root
			public GameObject Floor;        // layer 13, what taps and spawns land on
			public GameObject StartPoint;   // tagged Respawn, named "StartPoint"
			public GameObject Triggers;     // map triggers go under it
			public GameObject Arena;        // the battle arena's place (BattleArenaLevelHelper)
			public Camera MainCamera;       // tagged MainCamera
			public GameObject Gui;          // the NGUI panel of the GUI root
			public Camera GuiCamera;
			public GameGUIController Hub;   // the GUI root, built first by AddGui; the other slots set their panels on it
		}

		public static void Build(AllScenes scene)
		{
			Persistent.Settings();
			Persistent.EnsureGameMaster(scene);
			Persistent.EnsureLanguage();
			Host.Build.Add<FollowingCharacterFactory>(Host.Build.Go("FollowingCharacterFactory"),
				("cedricPrefabName", GameData.CedricPrefabName));

			var level = new Level { Scene = scene };

			GameObject cam = Host.Build.Go("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 12f, -10f);
			cam.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
			level.MainCamera = Host.Build.Add<Camera>(cam);
			level.MainCamera.fieldOfView = 40f;
			level.MainCamera.farClipPlane = 200f;
			level.MainCamera.cullingMask = ~(1 << Host.Build.UILayer);

			level.World = Host.Build.Go("World");
			level.Floor = Host.Build.Go("Floor", level.World);
			level.Floor.layer = Host.Build.FloorLayer;
			BoxCollider floor = Host.Build.Add<BoxCollider>(level.Floor);
			floor.size = new Vector3(200f, 1f, 200f);
			floor.center = new Vector3(0f, -0.5f, 0f);

			level.StartPoint = Host.Build.Go("StartPoint", level.World, new Vector3(0f, 0f, 0f));
			level.StartPoint.tag = "Respawn";
			level.Triggers = Host.Build.Go("Triggers", level.World);
			level.Arena = Host.Build.Go("BattleArena", level.World, new Vector3(0f, 0f, 100f));

			Camera guiCamera;
			level.Gui = Host.Build.UIRoot("GUI", out guiCamera, new Vector3(0f, 100f, 0f));
			level.GuiCamera = guiCamera;

			AddGui(level);
			AddWorld(level);
			AddBattle(level);
			AddDialogue(level);
			AddShop(level);
			AddServices(level);
			AddTutorials(level);
			AddBattleEnd(level);
			LevelGui.CompleteHub(level);
		}

		// Each slot is filled in its own file: the GUI hub with HUD, pause, popups, fade and rate-app,
		// level loader and cutscene triggers (AddGui); cameras, walking, map triggers and NPCs (AddWorld);
		// the arena, battle GUI, battle popup and fight NPC (AddBattle); the dialogue GUI and trigger
		// (AddDialogue); the shop and its trigger (AddShop); audio, character card and debug tools
		// (AddServices); the tutorials (AddTutorials).
		static partial void AddGui(Level level);
		static partial void AddWorld(Level level);
		static partial void AddBattle(Level level);
		static partial void AddDialogue(Level level);
		static partial void AddShop(Level level);
		static partial void AddServices(Level level);
		static partial void AddTutorials(Level level);
		// The fight NPC's outcomes (AddBattleEnd), once the fight NPC and the dialogue are built.
		static partial void AddBattleEnd(Level level);
	}
}
