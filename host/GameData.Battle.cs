// The battle's inspector data: the campaign level's fight NPC (enemy mage, level, stats, army, mode),
// where its trigger stands, and the arena's layout.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region Battle arena and fight NPC

		/// <summary>The fight trigger on the world map: ahead of the start point (+z), a sphere spanning z 14..20.</summary>
		public static readonly Vector3 FightTriggerCentre = new Vector3(0f, 0f, 17f);
		public const float FightTriggerRadius = 3f;

		/// <summary>
		/// Where the board lies, relative to the arena's root: under the arena centre the fight camera
		/// aims at. Its world width and depth are BoardSize (one unit a cell).
		/// </summary>
		public static readonly Vector3 BoardCentre = new Vector3(0f, 0f, FightCameraBattlegroundZ);

		/// <summary>The battle camera (copied onto the main camera in a fight), relative to the board centre.</summary>
		public static readonly Vector3 BattleCameraOffset = new Vector3(0f, 14f, -14f);
		public static readonly Vector3 BattleCameraAngles = new Vector3(45f, 0f, 0f);
		public const float BattleCameraFieldOfView = 60f;

		/// <summary>FightCamera's battlegroundZPosition (its default): the local z it gives the arena centre.</summary>
		public const float FightCameraBattlegroundZ = 10.5f;

		/// <summary>CameraSettings' fight camera profiles (otherwise their defaults): the player may pinch-zoom.</summary>
		public const bool FightCameraPlayerZoom = true;

		/// <summary>One side of a fight, as FightPropertiesNPC held it in the inspector.</summary>
		public sealed class FightSide
		{
			public BoardEntityType Mage = BoardEntityType.Undefined;
			public int MageLevel;
			public int MageHP = 20;
			public float MageDefense = 1f;
			public int MageDexterity = 1;
			public float MageLuck = 1f;
			public int MageMP = 10;
			public float MageSpellpower = 1f;
			public int MageStackedUnitsMax = 10;
			public List<(BoardEntityType type, int stack)> Units = new List<(BoardEntityType, int)>();
			public List<string> Spells = new List<string>();
			public List<string> Cards = new List<string>();
			public FightPropertiesNPC.FightMode Mode = FightPropertiesNPC.FightMode.NormalFight;
			public int MapElements;
		}

		/// <summary>
		/// The campaign level's fight NPC ("FightNPC"): a necromancer with a band of skeletons, casting
		/// Fireball and Heal; its FightNPC asks for a few obstacles (rocks, fallen logs) on the board.
		/// </summary>
		public static readonly FightSide LevelFightNPC = new FightSide
		{
			Mage = BoardEntityType.EnemyMage,
			MageLevel = 1,
			Units = { (BoardEntityType.Undead, 4), (BoardEntityType.Undead, 3) },
			Spells = { "Fireball", "Heal" },
			MapElements = 3,
		};

		#endregion
	}
}
