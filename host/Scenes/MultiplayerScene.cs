// TestScene_Multiplayer: the hot-seat and test-fight battle scene. It holds HotSeatsData and
// FightTests with their two sides each, the cameras, the GUI root with the battle GUI, and the battle
// arena (switched on from the start: there is no world map), all built with the campaign's builders.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class MultiplayerScene
	{
		public static void Build()
		{
			Persistent.Settings();
			// The scene's own CameraSettings (the loader spawns no other one): the fight camera's
			// profiles let the players pinch-zoom, as in a campaign fight.
			Host.Build.Add<CameraSettings>(Host.Build.Go("CameraSettings"),
				("fightCamera", Fields.New<CameraProperties>(("allowPlayerZoom", GameData.FightCameraPlayerZoom))),
				("fightSquareCamera", Fields.New<CameraProperties>(("allowPlayerZoom", GameData.FightCameraPlayerZoom))));
			Persistent.EnsureGameMaster(AllScenes.TestScene_Multiplayer);
			Persistent.EnsureLanguage();
			SideHolders(null);
			Cameras();

			// The GUI root (fade, pause, popups) as a level has it; the level's map triggers and
			// cutscenes go under an inactive object, since this scene has no world to walk.
			var level = new CampaignLevelScene.Level { Scene = AllScenes.TestScene_Multiplayer };
			level.World = Host.Build.Go("NoWorld");
			level.World.SetActive(false);
			level.Triggers = Host.Build.Go("Triggers", level.World);
			Camera guiCamera;
			level.Gui = Host.Build.UIRoot("GUI", out guiCamera, new Vector3(0f, 100f, 0f));
			level.GuiCamera = guiCamera;
			LevelGui.Build(level);
			BattleGUIController battleGui = BattleSetup.BuildBattleGui(level.Hub.gameObject);
			Fields.Set(level.Hub, "battleGUI", battleGui);
			// No world to retreat to: the battle GUI never offers Retreat here (as StartFight's hideRetreat does).
			battleGui.setRetreatStatus(true);
			LevelGui.CompleteHub(level);

			GameObject arenaRoot = Host.Build.Go("BattleArena", null, new Vector3(0f, 0f, 100f));
			BattleSetup.Arena arena = BattleSetup.BuildArena(arenaRoot, true);

			// The four sides' spells and cards, from the arena's database.
			foreach (var (holder, side) in new[] { ("HotSeatsData/Player1", GameData.HotSeatPlayer1), ("HotSeatsData/Player2", GameData.HotSeatPlayer2),
				("FightTests/Player1", GameData.TestFightPlayer1), ("FightTests/Player2", GameData.TestFightPlayer2) })
				BattleSetup.SpellsAndCards(GameObject.Find(holder).GetComponent<FightPropertiesNPC>(), side, arena.Effects);
		}

		/// <summary>
		/// HotSeatsData and FightTests, each with its two sides (FightPropertiesNPC on "Player1" and
		/// "Player2"). The main menu holds them too: its hot-seat button reaches HotSeatsData.Instance.
		/// </summary>
		public static void SideHolders(GameObject parent)
		{
			GameObject hotSeats = Host.Build.Go("HotSeatsData", parent);
			Host.Build.Add<HotSeatsData>(hotSeats,
				("player1", BattleSetup.FightProperties(Host.Build.Go("Player1", hotSeats), GameData.HotSeatPlayer1)),
				("player2", BattleSetup.FightProperties(Host.Build.Go("Player2", hotSeats), GameData.HotSeatPlayer2)),
				("maxElementsCount", GameData.HotSeatMapElements));

			GameObject tests = Host.Build.Go("FightTests", parent);
			Host.Build.Add<FightTests>(tests,
				("player1", BattleSetup.FightProperties(Host.Build.Go("Player1", tests), GameData.TestFightPlayer1)),
				("player2", BattleSetup.FightProperties(Host.Build.Go("Player2", tests), GameData.TestFightPlayer2)),
				("maxElementsCount", GameData.HotSeatMapElements));
		}

		/// <summary>CameraManager and the main camera QualityCameraSettings spawns (the world's camera prefab).</summary>
		static void Cameras()
		{
			WorldPrefabs.RegisterAll();
			Host.Build.Add<CameraManager>(Host.Build.Go("CameraManager"));
			var perQuality = new List<QualityCameraSettings.QualityToCamera>();
			foreach (QualityProfiler.QualityLevel q in System.Enum.GetValues(typeof(QualityProfiler.QualityLevel)))
				perQuality.Add(Fields.New<QualityCameraSettings.QualityToCamera>(("quality", q), ("cameraPrefabName", WorldPrefabs.MainCameraName)));
			Host.Build.Add<QualityCameraSettings>(Host.Build.Go("QualityCameraSettings"), ("qualityLevelCameras", perQuality));
		}
	}
}
