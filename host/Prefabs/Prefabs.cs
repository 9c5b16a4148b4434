// The prefabs the game loads through Resources.Load (and the ones scenes referenced directly), built
// by the host in the engine's asset mode.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>Host-only folder of the prefabs scenes referenced directly (not loaded by the game by path).</summary>
		public const string HeroesFolder = "Host/Heroes/";
		public const string SettingsFolder = "Host/Settings/";

		static readonly List<string> registered = new List<string>();

		/// <summary>Every path registered by RegisterAll, in order.</summary>
		public static IList<string> Registered { get { return registered; } }

		public static void RegisterAll()
		{
			registered.Clear();

			foreach (var entry in SettingsPrefabs)
				Register(SettingsFolder + entry.Key, entry.Value);

			foreach (GameData.LevelStart level in GameData.LevelStarts)
			{
				GameData.LevelStart l = level;
				Register(l.ResourcePath, () => LevelSetup("Level_" + l.Number.ToString("00"), l));
			}
			Register("StartData/Level_Empty", () => LevelSetup("Level_Empty", GameData.EmptyLevel));

			Register(HeroesFolder + "Paladin", () => Hero("Paladin", PlayerCharacterType.Paladin));
			Register(HeroesFolder + "Mage", () => Hero("Mage", PlayerCharacterType.Mage));
			Register(HeroesFolder + "Elf", () => Hero("Elf", PlayerCharacterType.Elf));
			Register("Characters/Anna", Anna);
			Register("Characters/Followers/" + GameData.CedricPrefabName, () => Follower(GameData.CedricPrefabName));

			Register("Other/WalkPoint", () => Marker("WalkPoint"));
			Register("Other/CrossPoint", () => Marker("CrossPoint"));
		}

		/// <summary>Registers a prefab whose objects get Unity's defaults and blank placeholders once built.</summary>
		public static void Register(string path, System.Func<GameObject> build)
		{
			registered.Add(path);
			Engine.RegisterPrefab(path, () =>
			{
				GameObject root = build();
				Blank.Complete(root);
				return root;
			});
		}

		/// <summary>The prefab asset at a path (built on first use), as a scene's inspector reference.</summary>
		public static GameObject Load(string path)
		{
			GameObject go = Resources.Load(path) as GameObject;
			if (go == null)
				Debug.LogError("Host: no prefab registered at " + path);
			return go;
		}

		/// <summary>The settings prefabs SettingObjectLoader spawns, in order.</summary>
		public static GameObject[] SettingsForLoader()
		{
			return SettingsPrefabs.Select(e => Load(SettingsFolder + e.Key)).Where(go => go != null).ToArray();
		}

		/// <summary>A level's set-up object: HeroSetupForLevel and the gold, units and spells adders.</summary>
		static GameObject LevelSetup(string name, GameData.LevelStart data)
		{
			GameObject go = Build.Go(name);
			Build.Add<HeroSetupForLevel>(go, ("heroType", data.Hero));
			Build.Add<GoldAutoAdder>(go, ("goldToSet", data.Gold));
			var units = new List<UnitsPropertiesNPC>();
			foreach (var (type, stack) in data.Units)
				units.Add(Fields.New<UnitsPropertiesNPC>(("unitType", type), ("stackedUnits", stack)));
			Build.Add<UnitsAutoAdder>(go, ("unitsToAdd", units));
			Build.Add<SpellsAutoAdder>(go, ("spellsToAdd", new List<string>(data.Spells)));
			return go;
		}

		/// <summary>A path marker (blank art).</summary>
		static GameObject Marker(string name)
		{
			GameObject go = Build.Go(name);
			Build.Go("Mesh", go);
			return go;
		}
	}
}
