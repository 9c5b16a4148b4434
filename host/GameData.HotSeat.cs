// TestScene_Multiplayer's inspector data: the two sides HotSeatsData holds for the hot-seat game and
// the two FightTests holds for the quick test fight (player side first, then the enemy side); the attack
// test rig scene's AttackTesting values.
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region Hot seat and test fight

		/// <summary>HotSeatsData.player1: a necromancer with death angels and skeletons, and a card.</summary>
		public static readonly FightSide HotSeatPlayer1 = new FightSide
		{
			Mage = BoardEntityType.PlayerMage,
			MageLevel = 1,
			Units = { (BoardEntityType.DeathAngel, 4), (BoardEntityType.Undead, 3) },
			Cards = { "Strength" },
		};

		/// <summary>HotSeatsData.player2: a weaker necromancer with a ghost, and a card.</summary>
		public static readonly FightSide HotSeatPlayer2 = new FightSide
		{
			Mage = BoardEntityType.EnemyMage,
			MageLevel = 1,
			MageHP = 12,
			Units = { (BoardEntityType.Ghost, 1) },
			Cards = { "Plague" },
		};

		/// <summary>FightTests.player1: the paladin with templars.</summary>
		public static readonly FightSide TestFightPlayer1 = new FightSide
		{
			Mage = BoardEntityType.PlayerPaladin,
			MageLevel = 1,
			Units = { (BoardEntityType.Templar, 3) },
		};

		/// <summary>FightTests.player2: the necromancer with skeletons, played by the AI.</summary>
		public static readonly FightSide TestFightPlayer2 = new FightSide
		{
			Mage = BoardEntityType.EnemyMage,
			MageLevel = 1,
			Units = { (BoardEntityType.Undead, 3) },
		};

		/// <summary>Map elements the hot-seat and test fights place (none: the board stays bare).</summary>
		public const int HotSeatMapElements = 0;

		/// <summary>AttackTesting's inspector in the attack rig scene: 5 templars strike 3 trolls, the mages at attack level 4 and defence level 2.</summary>
		public const BoardEntityType RigAttacker = BoardEntityType.Templar;
		public const BoardEntityType RigDefender = BoardEntityType.Troll;
		public const int RigAttackerStack = 5;
		public const int RigDefenderStack = 3;
		public const int RigAttackerMageAttackLevel = 4;
		public const int RigDefenderMageDefenseLevel = 2;

		#endregion
	}
}
