// The settings prefabs SettingObjectLoader spawns: one object a settings singleton, named after it,
// with its inspector values from GameData.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>Name (also the prefab's object name) and builder of each settings prefab, in spawn order.</summary>
		public static readonly List<(string Key, System.Func<GameObject> Value)> SettingsPrefabs = new List<(string, System.Func<GameObject>)>
		{
			("QualityProfiler", () => Simple<QualityProfiler>("QualityProfiler")),
			("UnitSettings", UnitSettingsPrefab),
			("LevelUpSettings", LevelUpSettingsPrefab),
			("BattleSettings", BattleSettingsPrefab),
			("AISettings", () => Simple<AISettings>("AISettings")),
			("BattleMarkSettings", () => Simple<BattleMarkSettings>("BattleMarkSettings")),
			("BattleSoundSettings", () => Simple<BattleSoundSettings>("BattleSoundSettings")),
			("CameraSettings", () => Simple<CameraSettings>("CameraSettings")),
			("ColorsSettings", () => Simple<ColorsSettings>("ColorsSettings")),
			("DamageTypeSettings", () => Simple<DamageTypeSettings>("DamageTypeSettings",
				("criticalMultiplier", GameData.CriticalMultiplier), ("weakMultiplier", GameData.WeakMultiplier))),
			("DialogueGlobalSettings", () => Simple<DialogueGlobalSettings>("DialogueGlobalSettings", ("_writingSound", "DialogueWriting"))),
			("InputSettings", () => Simple<InputSettings>("InputSettings")),
			("MovementSettings", MovementSettingsPrefab),
			("SpecialsSettings", Specials.SpecialsSettingsPrefab),
			("SpellsSettings", () => Simple<SpellsSettings>("SpellsSettings")),
			("TutorialSettings", () => Simple<TutorialSettings>("TutorialSettings",
				("tutorialShieldHeaderTextKey", "TutorialShield_Header"),
				("tutorialShieldDescriptionKey", "TutorialShield_Description"),
				("tutorialShieldIconName", "TutorialShield"))),
			("WorldPathfindingSettings", () => Simple<WorldPathfindingSettings>("WorldPathfindingSettings")),
			("AccelerometerSettings", () => Simple<AccelerometerSettings>("AccelerometerSettings")),
			("SoundsSettings", SoundsSettingsPrefab),
		};

		/// <summary>
		/// Builds an object named after the prefab with a single component T; the name-value pairs
		/// go to Build.Add, which sets them on the component. Most entries in SettingsPrefabs come
		/// through here, and the builders below also end here.
		/// </summary>
		static GameObject Simple<T>(string name, params (string, object)[] fields) where T : Component
		{
			GameObject go = Build.Go(name);
			Build.Add<T>(go, fields);
			return go;
		}

		static GameObject SoundsSettingsPrefab()
		{
			var fields = new List<(string, object)>();
			// Each sound group in GameData becomes its own pair, with GameData's key as the
			// SoundsSettings field name.
			foreach (var (field, group) in GameData.SoundGroups)
				fields.Add((field, group));
			fields.Add(("removingShieldSoundDelay", GameData.RemovingShieldSoundDelay));
			// The menu entry names a scene but no battle playlist; the default entry below names
			// playlists but no scene.
			fields.Add(("playlistMenu", Fields.New<ScenePlaylists>(("scene", AllScenes.Level_02_MainMenu), ("scenePlaylist", GameData.MenuPlaylist))));
			fields.Add(("defaultLevelPlaylist", Fields.New<ScenePlaylists>(("scenePlaylist", GameData.DefaultLevelPlaylist), ("battlePlaylist", GameData.DefaultBattlePlaylist))));
			// Each listed scene gets playlist names derived from its own name: a scene Level_05
			// would give Level_05_Music and Level_05_Battle.
			fields.Add(("levelPlaylists", GameData.LevelsWithPlaylists.Select(s => Fields.New<ScenePlaylists>(
				("scene", s), ("scenePlaylist", s + "_Music"), ("battlePlaylist", s + "_Battle"))).ToList()));
			return Simple<SoundsSettings>("SoundsSettings", fields.ToArray());
		}

		static GameObject BattleSettingsPrefab()
		{
			return Simple<BattleSettings>("BattleSettings",
				("size", GameData.BoardSize),
				("turnTime", GameData.TurnTime),
				("timeToChangeIdleAfterAction", GameData.TimeToChangeIdleAfterAction));
		}

		static GameObject MovementSettingsPrefab()
		{
			// Both entities turn at the player's rate and move on the ground; only their speeds
			// differ.
			return Simple<MovementSettings>("MovementSettings",
				("playerEntity", Movement(GameData.PlayerSpeed, GameData.PlayerRotationRate, false)),
				("worldSkeleton", Movement(GameData.SkeletonSpeed, GameData.PlayerRotationRate, false)),
				("annDistanceFromPlayer", GameData.AnnDistanceFromPlayer));
		}

		public static EntityMovementProperties Movement(float speed, float rotationRate, bool flying)
		{
			// The flying flag alone picks the movement type: true gives FLYING, false GROUND.
			return Fields.New<EntityMovementProperties>(
				("movementType", flying ? EntityMovementType.FLYING : EntityMovementType.GROUND),
				("maxVelocity", speed),
				("rotationRate", rotationRate));
		}

		static GameObject UnitSettingsPrefab()
		{
			// The units list keeps GameData.Units' order, with one UnitProperties per entry.
			return Simple<UnitSettings>("UnitSettings",
				("units", GameData.Units.Select(UnitProperties).ToList()),
				("damageVariation", GameData.DamageVariation),
				("luckAttackBonusMultiplier", GameData.LuckAttackBonusMultiplier));
		}

		/// <summary>One UnitSettings.units entry as the inspector held it.</summary>
		public static UnitProperties UnitProperties(GameData.Unit u)
		{
			// Every unit gets a fixed rotation rate of 10; only speed and flying come from its
			// data.
			var p = Fields.New<UnitProperties>(
				("type", u.Type),
				("unitValue", u.Value),
				("nguiSpriteName", u.Sprite),
				("popupNguiSpriteName", u.PopupSprite),
				("minMageMagicLevelForSpecials", u.SpecialAtAttackLevel),
				("movementProperties", Movement(u.Speed, 10f, u.Flying)));
			// boardProperties and fightProperties are read back from p with Fields.Get and filled
			// by Build.Set, not replaced with new objects.
			Build.Set(Fields.Get(p, "boardProperties"),
				("movePoints", u.Move),
				("size", u.Size));
			Build.Set(Fields.Get(p, "fightProperties"),
				("hp", u.HP),
				("defensePoints", u.Defense),
				("damage", u.Damage),
				("attackRange", u.Range),
				("dexterityPoints", u.Dexterity),
				("luckPoints", u.Luck));
			return p;
		}

		static GameObject LevelUpSettingsPrefab()
		{
			// Builds the component with its scalar and list values first, so the skill trees can
			// be added to it below.
			GameObject go = Simple<LevelUpSettings>("LevelUpSettings",
				("xpPerLevel", GameData.XpPerLevel.ToList()),
				("battleTotalXpMultiplier", GameData.BattleTotalXpMultiplier),
				("battleXpPerMageLevel", GameData.BattleXpPerMageLevel),
				("battleXpPerUnitStack", GameData.BattleXpPerUnitStack),
				("basePointsStats", HeroBaseStats()),
				("hpBonusPerHealth", GameData.HpBonusPerHealth),
				("mpBonusPerMagic", GameData.MpBonusPerMagic),
				("stackedUnitsBonusPerLeadership", GameData.StackedUnitsBonusPerLeadership),
				("spellpowerBonusPerMagic", GameData.SpellpowerBonusPerMagic),
				("bonusTurnPerMagic", GameData.BonusTurnPerMagic),
				("dexterityBonusPerDexterity", GameData.DexterityBonusPerDexterity),
				("attackBonusPerAttack", GameData.AttackBonusPerAttack),
				("defenseBonusPerDefense", GameData.DefenseBonusPerDefense),
				("bonusStatPointsPerLevel", GameData.BonusStatPointsPerLevel));
			LevelUpSettings settings = go.GetComponent<LevelUpSettings>();
			// Maps each GameData mage type to its LevelUpSettings field; note that Mage lands in
			// the necromancer tree.
			var treeFields = new Dictionary<string, string> { { "Paladin", "paladinSkillTree" }, { "Mage", "necromancerSkilltree" }, { "Elf", "elfSkilltree" } };
			// A MageType missing from treeFields throws KeyNotFoundException at the indexer. Two
			// trees with the same MageType leave the later one in the field.
			foreach (GameData.SkillTree tree in GameData.SkillTrees)
				Fields.Set(settings, treeFields[tree.MageType], SkillTree(settings, treeFields[tree.MageType], tree));
			return go;
		}

		static MageProperties HeroBaseStats()
		{
			// The hero's starting stats come from GameData.HeroBase. The per-point bonuses sit in
			// their own LevelUpSettings fields.
			return Fields.New<MageProperties>(
				("hp", GameData.HeroBase.HP),
				("defensePoints", GameData.HeroBase.Defense),
				("dexterityPoints", GameData.HeroBase.Dexterity),
				("luckPoints", GameData.HeroBase.Luck),
				("mp", GameData.HeroBase.MP),
				("spellpower", GameData.HeroBase.Spellpower),
				("stackedUnitsMax", GameData.HeroBase.StackedUnitsMax));
		}

		// LevelUpSettings.MageSkilltree and LevelToSpell are internal to the game: built by reflection.
		static object SkillTree(LevelUpSettings settings, string fieldName, GameData.SkillTree data)
		{
			// The tree's type is only reachable through the non-public field that holds it, so its
			// declared FieldType supplies the type.
			System.Type treeType = typeof(LevelUpSettings).GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic).FieldType;
			// Passing true lets Activator use a non-public parameterless constructor.
			object tree = System.Activator.CreateInstance(treeType, true);
			Fields.Set(tree, "mageType", data.MageType);
			Fields.Set(tree, "defennseSpellsToLearn", LevelSpells(treeType, "defennseSpellsToLearn", data.Defense));
			// Defence and offence lists each go through LevelSpells. The field names here must
			// match the game's fields exactly as written.
			Fields.Set(tree, "offenceSpellsToLearn", LevelSpells(treeType, "offenceSpellsToLearn", data.Offence));
			return tree;
		}

		static System.Array LevelSpells(System.Type treeType, string fieldName, List<(int level, string spell)> entries)
		{
			// GetField with no binding flags finds only a public instance field. The array's
			// element type comes from that field's declared array type.
			System.Type elem = treeType.GetField(fieldName).FieldType.GetElementType();
			// The array has exactly one slot per entry, so an empty list gives an empty array.
			System.Array arr = System.Array.CreateInstance(elem, entries.Count);
			for (int i = 0; i < entries.Count; i++)
			{
				// Each element is created, filled with its level and spell, and stored at the same
				// index as its entry. For example, entries[0] = (3, "X") becomes element 0 with
				// level 3 and spell X.
				object e = System.Activator.CreateInstance(elem, true);
				Fields.Set(e, "level", entries[i].level);
				Fields.Set(e, "spellToLearn", entries[i].spell);
				arr.SetValue(e, i);
			}
			return arr;
		}
	}
}
