// The campaign fight NPC's outcomes (FightOutcomesHolder), as its inspector held them: what winning
// the level's fight gives and changes.
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		#region Fight outcomes

		/// <summary>UnitsFightOutcome: a stack of the hero's first unit kind joins the army.</summary>
		public const int FightRewardStack = 2;

		/// <summary>CardsFightOutcome: the card won, the fixed ArrangeUnits (the hero arranges his units before his next fights).</summary>
		public const string FightRewardCard = "ArrangeUnits";

		/// <summary>ActivateFightOutcome: the object the win shows (a treasure by the fight) and the one it removes (the enemy's banner).</summary>
		public const string FightRewardObject = "FightTreasure";
		public const string FightRemovedObject = "EnemyBanner";
		public static readonly Vector3 FightRewardAt = new Vector3(2f, 0f, 17f);

		/// <summary>
		/// DialogueFightOutcome: after the win the villager thanks the hero (one line, then the end);
		/// texts "<FightWonDialogueFile>_<element>" in the language files.
		/// </summary>
		public const string FightWonDialogueFile = "FightWon";
		public const string FightWonDialogueLine = "Thanks";

		/// <summary>The hero's first unit kind, by hero.</summary>
		public static BoardEntityType FirstUnitOf(PlayerCharacterType hero)
		{
			switch (hero)
			{
				case PlayerCharacterType.Mage:
					return BoardEntityType.Undead;
				case PlayerCharacterType.Elf:
					return BoardEntityType.ElfCrossbowman;
				default:
					return BoardEntityType.Pesant;
			}
		}

		#endregion
	}
}
