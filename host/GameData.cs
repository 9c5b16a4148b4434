// The game data the scenes and prefabs held in their inspectors (none of it is in the tree): the
// smallest set that lets the jobs run, kept in one place. Scene and prefab builders read it from here.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region Start-up and menu

		/// <summary>Preloader's inspector paths (only the Android one is played, on every platform).</summary>
		public const string PromoMovieIOS = "Movies/PromoMovie_iOS.mp4";
		public const string PromoMovieAndroid = "Movies/PromoMovie_Android.mp4";

		/// <summary>
		/// GameMaster's inspector: a new game starts from the saved spawn level, and without a campaign
		/// save from the Intro; gameLevelToLoad is where the Intro leads (the prologue).
		/// </summary>
		public const bool LoadLevelFromSave = true;
		public const AllScenes GameLevelToLoad = AllScenes.Level_04_Prologue;

		/// <summary>How long the cutscene scenes (Intro, act2, act3, the outros) play before they move on.</summary>
		public const float CutsceneLength = 4f;

		/// <summary>Achievement GUIDs (GameCenterAchievementKeyBindings): this prefix and the AchievementKeys name.</summary>
		public const string AchievementGuidPrefix = "com.weldedex.achievement.";

		/// <summary>The follower FollowingCharacterFactory spawns, a prefab under Resources/Characters/Followers.</summary>
		public const string CedricPrefabName = "Cedric";

		#endregion

		#region Battle

		public static readonly Vector2 BoardSize = new Vector2(15f, 12f);
		public const float TurnTime = 30f;
		public const float TimeToChangeIdleAfterAction = 5f;

		public const float DamageVariation = 10f;
		public const float LuckAttackBonusMultiplier = 0.2f;
		public const float CriticalMultiplier = 1.5f;
		public const float WeakMultiplier = 0.5f;

		#endregion

		#region Units

		/// <summary>One unit type's inspector entry in UnitSettings.units.</summary>
		public sealed class Unit
		{
			public BoardEntityType Type;
			public int Value;           // price in the shop and weight in the army strength
			public int HP;              // of one unit of the stack
			public float Damage;
			public float Defense;
			public int Dexterity;
			public float Luck;
			public int Range;
			public int Move;
			public Vector2 Size = Vector2.one;
			public bool Flying;
			// Board walking: BoardEntity.Move moves by delta * MaxVelocity a frame and BoardEntityMover
			// passes direction * deltaTime * 300, so 0.01 is 3 units a second.
			public float Speed = 0.01f;
			public int SpecialAtAttackLevel = 1;

			public string Sprite { get { return "Portrait_" + Type; } }
			public string PopupSprite { get { return "Popup_" + Type; } }
		}

		/// <summary>
		/// The roster: the three factions' units (Paladin: Pesant, Crossbowman, Templar; Mage: Undead,
		/// Ghost, DeathAngel; Elf: ElfCrossbowman, ElfAssassin, Troll), the enemy-only undead, and the
		/// six mages (their fight numbers come from LevelUpSettings; here only the board entry).
		/// Peasants act before crossbowmen, which shoot across the board (a 15x12 board is 25 cells
		/// corner to corner), and both before the hero: the army fight tutorial moves the first unit,
		/// then has the second shoot. Templars have no dexterity of their own, so they act after the
		/// hero (his on a tie): the prologue's first fight, with the templars it starts with, opens on
		/// the hero's turn, where the mage tutorial runs.
		/// </summary>
		public static readonly Unit[] Units =
		{
			new Unit { Type = BoardEntityType.Pesant,         Value = 10, HP = 10, Damage = 3, Defense = 1, Dexterity = 5, Luck = 1, Range = 1, Move = 3 },
			new Unit { Type = BoardEntityType.Crossbowman,    Value = 20, HP = 8,  Damage = 4, Defense = 1, Dexterity = 4, Luck = 2, Range = 25, Move = 2 },
			new Unit { Type = BoardEntityType.Templar,        Value = 40, HP = 25, Damage = 6, Defense = 4, Dexterity = 0, Luck = 1, Range = 1, Move = 3, SpecialAtAttackLevel = 2 },
			new Unit { Type = BoardEntityType.Undead,         Value = 10, HP = 12, Damage = 3, Defense = 1, Dexterity = 2, Luck = 0, Range = 1, Move = 2 },
			new Unit { Type = BoardEntityType.Ghost,          Value = 25, HP = 10, Damage = 4, Defense = 2, Dexterity = 6, Luck = 2, Range = 1, Move = 5, Flying = true },
			new Unit { Type = BoardEntityType.DeathAngel,     Value = 50, HP = 30, Damage = 8, Defense = 3, Dexterity = 4, Luck = 2, Range = 1, Move = 4, Flying = true, SpecialAtAttackLevel = 2 },
			new Unit { Type = BoardEntityType.ElfCrossbowman, Value = 20, HP = 8,  Damage = 4, Defense = 1, Dexterity = 6, Luck = 3, Range = 7, Move = 3 },
			new Unit { Type = BoardEntityType.ElfAssassin,    Value = 30, HP = 12, Damage = 5, Defense = 2, Dexterity = 7, Luck = 3, Range = 1, Move = 5 },
			new Unit { Type = BoardEntityType.Troll,          Value = 50, HP = 40, Damage = 7, Defense = 3, Dexterity = 2, Luck = 1, Range = 1, Move = 2, Size = new Vector2(2f, 2f), SpecialAtAttackLevel = 2 },
			new Unit { Type = BoardEntityType.EnemyUndead,    Value = 10, HP = 12, Damage = 3, Defense = 1, Dexterity = 2, Luck = 0, Range = 1, Move = 2 },
			new Unit { Type = BoardEntityType.PlayerPaladin,  Value = 0, HP = 1, Range = 1, Move = 0 },
			new Unit { Type = BoardEntityType.EnemyPaladin,   Value = 0, HP = 1, Range = 1, Move = 0 },
			new Unit { Type = BoardEntityType.PlayerMage,     Value = 0, HP = 1, Range = 1, Move = 0 },
			new Unit { Type = BoardEntityType.EnemyMage,      Value = 0, HP = 1, Range = 1, Move = 0 },
			new Unit { Type = BoardEntityType.PlayerElfMage,  Value = 0, HP = 1, Range = 1, Move = 0 },
			new Unit { Type = BoardEntityType.EnemyElfMage,   Value = 0, HP = 1, Range = 1, Move = 0 },
		};

		#endregion

		#region Hero progression (LevelUpSettings)

		/// <summary>XP needed for each level (a hero starts at level 0 with 0 XP).</summary>
		public static readonly int[] XpPerLevel = { 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200, 4000, 5000, 6200, 7600, 9200, 11000 };

		public const int BattleTotalXpMultiplier = 10;
		public const int BattleXpPerMageLevel = 20;
		public const int BattleXpPerUnitStack = 5;
		public const int BonusStatPointsPerLevel = 2;

		public const int HpBonusPerHealth = 10;
		public const int MpBonusPerMagic = 5;
		public const int StackedUnitsBonusPerLeadership = 2;
		public const float SpellpowerBonusPerMagic = 0.5f;
		public const int BonusTurnPerMagic = 100;
		public const int DexterityBonusPerDexterity = 1;
		public const float AttackBonusPerAttack = 0.5f;
		public const float DefenseBonusPerDefense = 0.5f;

		/// <summary>The hero's base fight numbers (LevelUpSettings.basePointsStats, a MageProperties).</summary>
		public static class HeroBase
		{
			public const int HP = 30;
			public const float Defense = 2f;
			public const int Dexterity = 3;
			public const float Luck = 1f;
			public const int MP = 20;
			public const float Spellpower = 1f;
			public const int StackedUnitsMax = 10;
		}

		/// <summary>Skill trees: spells learnt at a defense (or magic) level, per hero ("Paladin", "Mage", "Elf").</summary>
		public sealed class SkillTree
		{
			public string MageType;
			public List<(int level, string spell)> Defense = new List<(int, string)>();
			public List<(int level, string spell)> Offence = new List<(int, string)>();
		}

		/// <summary>The skill trees of the heroes (host/GameData.Spells.cs).</summary>
		public static SkillTree[] SkillTrees { get { return SpellSkillTrees; } }

		#endregion

		#region World movement

		// World walkers go through Entity.Move, which normalizes the direction and hands
		// direction * MaxVelocity to CharacterController.SimpleMove: units a second.
		public const float PlayerSpeed = 4f;
		public const float PlayerRotationRate = 10f;
		public const float SkeletonSpeed = 3f;
		public const float AnnDistanceFromPlayer = 1.2f;
		// Anna and the follower keep their prefabs' default maxVelocity (0.03 and 0.045): they move
		// through BoardEntity.Move, by (target - position) * maxVelocity a frame.

		#endregion

		#region Level start data (Resources "StartData/Level_NN")

		/// <summary>What a campaign level gives on its first play: the hero, gold, unit stacks and spells.</summary>
		public sealed class LevelStart
		{
			public int Number;                              // NN of "StartData/Level_NN" (GameMaster.LoadedGameLevel)
			public PlayerCharacterType Hero = PlayerCharacterType.Paladin;
			public int Gold;
			public List<(BoardEntityType type, int stack)> Units = new List<(BoardEntityType, int)>();
			public List<string> Spells = new List<string>();

			public string ResourcePath { get { return "StartData/Level_" + Number.ToString("00"); } }
		}

		/// <summary>
		/// Prologue and act 1: the Paladin; act 2: the Mage (necromancer); act 3: the Elf. Each act's
		/// first level gives its hero an army; the later chapters add gold.
		/// </summary>
		public static readonly LevelStart[] LevelStarts =
		{
			new LevelStart { Number = 3,  Hero = PlayerCharacterType.Paladin, Gold = 50,
				Units = { (BoardEntityType.Templar, 2) }, Spells = { "Fireball", "Heal" } },
			new LevelStart { Number = 4,  Hero = PlayerCharacterType.Paladin, Gold = 100,
				Units = { (BoardEntityType.Crossbowman, 3) } },
			new LevelStart { Number = 5,  Hero = PlayerCharacterType.Paladin, Gold = 100 },
			new LevelStart { Number = 6,  Hero = PlayerCharacterType.Paladin, Gold = 150 },
			new LevelStart { Number = 7,  Hero = PlayerCharacterType.Mage, Gold = 150,
				Units = { (BoardEntityType.Undead, 6), (BoardEntityType.Ghost, 3) } },
			new LevelStart { Number = 8,  Hero = PlayerCharacterType.Mage, Gold = 150 },
			new LevelStart { Number = 9,  Hero = PlayerCharacterType.Mage, Gold = 200 },
			new LevelStart { Number = 10, Hero = PlayerCharacterType.Elf, Gold = 200,
				Units = { (BoardEntityType.ElfCrossbowman, 4), (BoardEntityType.ElfAssassin, 3) } },
			new LevelStart { Number = 11, Hero = PlayerCharacterType.Elf, Gold = 200 },
			new LevelStart { Number = 12, Hero = PlayerCharacterType.Elf, Gold = 250 },
		};

		/// <summary>"StartData/Level_Empty": the fallback for scenes without their own (menu, hot seat...).</summary>
		public static readonly LevelStart EmptyLevel = new LevelStart { Number = -1, Hero = PlayerCharacterType.Paladin };

		#endregion
	}
}
