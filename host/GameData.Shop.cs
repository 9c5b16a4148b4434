// The campaign level's shop: a stall on the -x side of the map (its ShopTrigger and ShopDefinitions
// stock) and what the cards and coins tabs sell. The buy sounds' group names are SoundsSettings'
// (GameData.SoundGroups).
using UnityEngine;

namespace Host
{
	public static partial class GameData
	{
		/// <summary>Where the stall stands (the ShopTrigger) and the trigger's radius.</summary>
		public static readonly Vector3 ShopTriggerPosition = new Vector3(-7f, 0f, 4f);
		public const float ShopTriggerRadius = 1f;

		/// <summary>Where the market stands: a ShopTrigger without ShopDefinitions (cards and coins tabs shown).</summary>
		public static readonly Vector3 MarketTriggerPosition = new Vector3(-4f, 0f, 7f);

		/// <summary>ShopDefinitions.shopUnitsAllowed: the Paladin's units the stall has (each bought one by one).</summary>
		public static readonly (BoardEntityType type, int stock)[] ShopStock =
		{
			(BoardEntityType.Pesant, 5),
			(BoardEntityType.Crossbowman, 3),
			(BoardEntityType.Templar, 2),
		};

		/// <summary>The army tab's items: every faction unit (ShopUnitItem hides those not adequate for the hero).</summary>
		public static readonly BoardEntityType[] ShopUnitItems =
		{
			BoardEntityType.Pesant, BoardEntityType.Crossbowman, BoardEntityType.Templar,
			BoardEntityType.Undead, BoardEntityType.Ghost, BoardEntityType.DeathAngel,
			BoardEntityType.ElfCrossbowman, BoardEntityType.ElfAssassin, BoardEntityType.Troll,
		};

		/// <summary>The cards tab: one card for its inspector cost.</summary>
		public const string ShopCard = "Blessing";
		public const int ShopCardCost = 30;

		/// <summary>The coins tab: gold one press gives (ShopController.buyCoins).</summary>
		public const int ShopCoins = 100;

		/// <summary>The shop's background tween (ShopView waits for it before showing the items and before closing).</summary>
		public const float ShopTweenTime = 0.3f;
	}
}
