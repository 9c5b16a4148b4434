// The spells and cards the EffectsDatabase held (each spell a prefab with its gesture template), the
// skill trees that teach the spells, and the cards: the smallest set that lets casting and card play run.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region Spells

		/// <summary>Which component a spell prefab carried: the plain Spell or one of its special kinds.</summary>
		public enum SpellKind
		{
			Plain,
			Teleport,
			Puppet,
			RiseTheDead,
		}

		/// <summary>One spell prefab's inspector: MP cost, EffectProperties and its gesture (strokes of points in 0..1, y up).</summary>
		public sealed class SpellEntry
		{
			public string Name;                 // the object's name: what PlayerData, the recognizer and the database use
			public SpellKind Kind = SpellKind.Plain;
			public int MP;
			public bool SelfTargeted;
			public bool SingleUnit = true;
			public bool ForMage;
			public int Damage;
			public int Heal;
			public int Turns;
			public float BonusDefense;
			public float BonusAttack;
			public bool ValidateByCost;
			public string Sound;
			public Vector2[][] Gesture;

			public string NameKey { get { return "Spell_Name_" + Name; } }
			public string DescriptionKey { get { return "Spell_Desc_" + Name; } }
			public string EffectKey { get { return "Spell_Effect_" + Name; } }
			public string Icon { get { return "Spell_" + Name; } }
		}

		static Vector2[] Stroke(params float[] xy)
		{
			var points = new Vector2[xy.Length / 2];
			for (int i = 0; i < points.Length; i++)
				points[i] = new Vector2(xy[2 * i], xy[2 * i + 1]);
			return points;
		}

		/// <summary>
		/// The spells: a damage, a heal and a shield (a defence bonus for two turns) spell, and the three
		/// special kinds (Teleport moves a unit to a tile, Puppet turns an enemy unit for two turns,
		/// RiseTheDead brings killed units back).
		/// </summary>
		public static readonly SpellEntry[] Spells =
		{
			new SpellEntry { Name = "Fireball", MP = 5, Damage = 12, Sound = "SpellFireball",
				Gesture = new[] { Stroke(0f, 1f, 0.5f, 0f, 1f, 1f) } },                           // V
			new SpellEntry { Name = "Heal", MP = 4, Heal = 15, SelfTargeted = true, Sound = "SpellHeal",
				Gesture = new[] { Stroke(0f, 0f, 0.5f, 1f, 1f, 0f) } },                           // inverted V
			new SpellEntry { Name = "Shield", MP = 3, BonusDefense = 3f, Turns = 2, SelfTargeted = true, Sound = "SpellShield",
				Gesture = new[] { Stroke(0.5f, 1f, 1f, 0.5f, 0.5f, 0f, 0f, 0.5f, 0.5f, 1f) } },  // diamond
			new SpellEntry { Name = "Teleport", Kind = SpellKind.Teleport, MP = 6, Sound = "SpellTeleport",
				Gesture = new[] { Stroke(0f, 1f, 1f, 1f, 0f, 0f, 1f, 0f) } },                     // Z
			new SpellEntry { Name = "Puppet", Kind = SpellKind.Puppet, MP = 8, Turns = 2, ValidateByCost = true, Sound = "SpellPuppet",
				Gesture = new[] { Stroke(0f, 0f, 0f, 1f, 1f, 0f, 1f, 1f) } },                     // N
			new SpellEntry { Name = "RiseTheDead", Kind = SpellKind.RiseTheDead, MP = 10, Heal = 20, SelfTargeted = true, Sound = "SpellRiseTheDead",
				Gesture = new[] { Stroke(0f, 0f, 1f, 0f, 1f, 1f) } },                             // L mirrored: right angle
		};

		/// <summary>
		/// What GameData.SkillTrees (LevelUpSettings' three skill trees) should hold: spells learnt at
		/// a magic (offence) or defence level, per hero.
		/// </summary>
		public static readonly SkillTree[] SpellSkillTrees =
		{
			new SkillTree { MageType = "Paladin",
				Offence = { (0, "Fireball"), (2, "Teleport") },
				Defense = { (0, "Heal"), (1, "Shield") } },
			new SkillTree { MageType = "Mage",
				Offence = { (0, "Fireball"), (2, "Puppet") },
				Defense = { (0, "Heal"), (1, "RiseTheDead") } },
			new SkillTree { MageType = "Elf",
				Offence = { (0, "Fireball"), (2, "Teleport") },
				Defense = { (0, "Heal"), (1, "Shield") } },
		};

		#endregion

		#region Tutorials

		/// <summary>
		/// The fight at the walk tutorial's end ("WalkTutorialFightNPC", where the mage tutorial runs): a
		/// frail necromancer with one skeleton for the first spell, a fight a new player's templars win.
		/// Winning it gives peasants (a UnitsFightOutcome): by the army fight tutorial a unit acts before
		/// the hero even when nothing was bought at the stall.
		/// </summary>
		public static readonly FightSide WalkTutorialFight = new FightSide
		{
			Mage = BoardEntityType.EnemyMage,
			MageLevel = 1,
			MageHP = 8,
			Units = { (BoardEntityType.Undead, 1) },
		};
		public static readonly (BoardEntityType type, int stack) WalkTutorialReward = (BoardEntityType.Pesant, FightRewardStack);

		/// <summary>
		/// The prologue's army fight tutorial fight ("TutorialFightNPC", fight mode Tutorial2, where
		/// ArmyFightTutorial runs): left of the level's fight NPC, a necromancer with two skeleton bands.
		/// </summary>
		public static readonly Vector3 ArmyTutorialFightCentre = new Vector3(-12f, 0f, 17f);
		public static readonly FightSide ArmyTutorialFight = new FightSide
		{
			Mage = BoardEntityType.EnemyMage,
			MageLevel = 1,
			Units = { (BoardEntityType.EnemyUndead, 2), (BoardEntityType.EnemyUndead, 2) },
			Mode = FightPropertiesNPC.FightMode.Tutorial2,
		};

		#endregion

		#region Cards

		/// <summary>One card prefab's inspector. ArrangeUnits is the fixed card: it applies at the battle's start (ArrangeUnitsState).</summary>
		public sealed class CardEntry
		{
			public string Name;
			public bool ArrangeUnits;
			public int ArrangeDistance = 4;
			public bool SelfTargeted;
			public bool SingleUnit;
			public int Damage;
			public int Heal;
			public int Turns;
			public float BonusAttack;
			public float BonusDefense;
			public string Sound;

			public string NameKey { get { return "Card_Name_" + Name; } }
			public string LabelKey { get { return "Card_Desc_" + Name; } }
			public string EffectKey { get { return "Card_Effect_" + Name; } }
			public string Icon { get { return "Card_" + Name; } }
		}

		/// <summary>
		/// The cards: Strength (every own unit +2 attack for two turns), Plague (3 damage to every enemy
		/// unit at once), Blessing (heals one own unit) and the fixed ArrangeUnits.
		/// </summary>
		public static readonly CardEntry[] Cards =
		{
			new CardEntry { Name = "Strength", SelfTargeted = true, BonusAttack = 2f, Turns = 2, Sound = "CardStrength" },
			new CardEntry { Name = "Plague", Damage = 3, Sound = "CardPlague" },
			new CardEntry { Name = "Blessing", SelfTargeted = true, SingleUnit = true, Heal = 10, Sound = "CardBlessing" },
			new CardEntry { Name = "ArrangeUnits", ArrangeUnits = true, ArrangeDistance = 4, SelfTargeted = true },
		};

		#endregion
	}
}
