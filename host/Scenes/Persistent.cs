// Objects several scenes hold: the settings spawner, and the GameMaster and LanguageManager objects
// that are kept across scene loads.
using UnityEngine;

namespace Host
{
	public static class Persistent
	{
		/// <summary>
		/// The scene's SettingObjectLoader with every settings prefab; make it the scene's first object
		/// so the settings singletons wake before the objects that read them.
		/// </summary>
		public static SettingObjectLoader Settings()
		{
			GameObject go = Host.Build.Go("SettingObjectLoader");
			return Host.Build.Add<SettingObjectLoader>(go, ("settingObjectsPrefabs", Prefabs.SettingsForLoader()));
		}

		/// <summary>
		/// The "GameMaster" object, kept across loads by PreserveObject: GameMaster with its inspector
		/// values, StoredData, PlayerData, and the achievement manager with its key bindings. Made only
		/// when no GameMaster lives yet (the main menu makes it; a scene started directly with --scene
		/// makes it too, then targeting itself when it is a gameplay scene, so GameMaster sets it up as
		/// if loaded from the menu).
		/// </summary>
		public static GameMaster EnsureGameMaster(AllScenes scene)
		{
			if (GameMaster.Instance != null)
				return GameMaster.Instance;
			foreach (GameObject existing in Engine.AllGameObjects)
			{
				// Made earlier in this same build (its Awake has not run yet).
				GameMaster made = existing.GetComponent<GameMaster>();
				if (made != null)
					return made;
			}

			AllScenes target = GameData.GameLevelToLoad;
			bool direct = scene != AllScenes.Level_01_Preloader && scene != AllScenes.Level_02_MainMenu && scene != AllScenes.Level_03_SceneLoader;
			if (direct && new LevelNames().IsAGameplayLevel(scene.ToString()))
				target = scene;

			GameObject go = Host.Build.Go("GameMaster");
			Host.Build.Add<PreserveObject>(go);
			GameMaster gm = Host.Build.Add<GameMaster>(go,
				("gameLevelToLoad", target),
				("levelNames", new LevelNames()),
				("loadLevelFromSave", GameData.LoadLevelFromSave),
				("playerPaladinPrefab", Prefabs.Load(Prefabs.HeroesFolder + "Paladin")),
				("playerMagePrefab", Prefabs.Load(Prefabs.HeroesFolder + "Mage")),
				("playerElfPrefab", Prefabs.Load(Prefabs.HeroesFolder + "Elf")));
			Host.Build.Add<StoredData>(go);
			Host.Build.Add<PlayerData>(go);
			// Achievements: the key bindings (a GUID per AchievementKeys value, in the enum's order) and
			// the Game Center manager that reports through Social.
			Host.Build.Add<GameCenterAchievementKeyBindings>(go,
				("GUIDs", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
					System.Enum.GetNames(typeof(AchievementKeys)), n => GameData.AchievementGuidPrefix + n))));
			Host.Build.Add<Weldedex.Achievements.GameCenterAchievementManager>(go);

			// Started straight in this scene: the state GameMaster.LoadLevel would have set on the way. A
			// campaign level is entered as from the level before it (LoadLevel with progress), so its
			// start data is given.
			LevelNames names = new LevelNames();
			if (direct && names.IsACampaignLevel(scene.ToString()))
			{
				GameSavedData.ClearLevelPlayed();
				gm.SetGameState(GameMaster.GameState.WORLD_MAP);
			}
			else if (direct && names.IsAIntroLevel(scene.ToString()))
			{
				gm.SetGameState(GameMaster.GameState.INTRO);
			}
			else if (scene == AllScenes.TestScene_Multiplayer)
			{
				gm.SetGameState(GameMaster.GameState.FIGHT);
			}
			return gm;
		}

		/// <summary>
		/// The "LanguageManager" object, made once and kept across loads by PreserveObject as GameMaster
		/// is: the chosen language stays until the game is closed, though a new game wipes the saved data.
		/// </summary>
		public static void EnsureLanguage()
		{
			if (LanguageManager.Instance != null)
				return;
			GameObject go = Host.Build.Go("LanguageManager");
			Host.Build.Add<PreserveObject>(go);
			Host.Build.Add<LanguageManager>(go);
		}
	}
}
