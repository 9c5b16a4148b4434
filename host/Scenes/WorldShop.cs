// The campaign level's shop (CampaignLevelScene.AddShop): the shop window beside the HUD (ShopController
// + ShopModel + ShopView on "Shop", inactive until the HUD opens it) with its army, cards and coins
// tabs and their ShopMessage buttons, the stall: a ShopTrigger with its ShopDefinitions stock, and the
// market: a ShopTrigger without one (every tab shown).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class CampaignLevelScene
	{
		static partial void AddShop(Level level)
		{
			WorldShop.Add(level);
		}
	}

	public static class WorldShop
	{
		// The handlers the tab and back buttons name (ShopController's tabs, ShopView.hideItems).
		public const string ArmyMethod = "army";
		public const string CardsMethod = "cards";
		public const string CoinsMethod = "coins";
		public const string BackMethod = "hideItems";

		/// <summary>The stall's object name (the one `tapat` aims at; with its position, the key of the saved stock).</summary>
		public const string TriggerName = "Stall";

		/// <summary>The shop trigger without a stock definition (all tabs).</summary>
		public const string MarketName = "Market";

		public static void Add(CampaignLevelScene.Level level)
		{
			if (level.Hub == null || level.Hub.HUD == null)
			{
				Debug.LogWarning("Host: no HUD; the shop is not built");
				return;
			}
			ShopController shop = Window(level.Hub.gameObject);
			Fields.Set(level.Hub.HUD, "shop", shop);
			Stall(level);
			Market(level);
		}

		/// <summary>
		/// "Shop": the background (its tween opens and closes the window), "Items" (shown once the
		/// tween ends: the gold, the tab buttons and the three tabs) and the back button.
		/// </summary>
		static ShopController Window(GameObject hubGo)
		{
			GameObject go = Host.Build.Go("Shop", hubGo);
			ShopController controller = Host.Build.Add<ShopController>(go);
			Host.Build.Add<ShopModel>(go);

			GameObject background = Host.Build.Go("Background", go);
			Host.Build.Add<UISprite>(background).spriteName = "Shop_Background";
			TweenScale tween = Host.Build.Add<TweenScale>(background);
			tween.from = new Vector3(0.1f, 0.1f, 1f);
			tween.to = Vector3.one;
			tween.duration = GameData.ShopTweenTime;
			tween.enabled = false;

			GameObject items = Host.Build.Go("Items", go);
			UILabel gold = Host.Build.Label(items, "Gold", "", new Vector2(1.1f, 0.8f));
			GameObject armyButton = Host.Build.Button(items, "ArmyButton", new Vector2(-0.9f, 0.6f), go, ArmyMethod, "Shop_Army");
			GameObject cardsButton = Host.Build.Button(items, "CardsButton", new Vector2(0f, 0.6f), go, CardsMethod, "Shop_Cards");
			GameObject coinsButton = Host.Build.Button(items, "CoinsButton", new Vector2(0.9f, 0.6f), go, CoinsMethod, "Shop_Coins");

			GameObject armyTab = Host.Build.Go("ArmyTab", items);
			GameObject gridGo = Host.Build.Go("Grid", armyTab, new Vector3(-1.2f, 0f, 0f));
			UIGrid grid = Host.Build.Add<UIGrid>(gridGo);
			grid.cellWidth = 0.4f;
			var units = new List<ShopUnitItem>();
			foreach (BoardEntityType type in GameData.ShopUnitItems)
				units.Add(UnitItem(gridGo, go, type));

			GameObject cardsTab = Host.Build.Go("CardsTab", items);
			CardItem(cardsTab, go);
			cardsTab.SetActive(false);

			GameObject coinsTab = Host.Build.Go("CoinsTab", items);
			GameObject coins = Host.Build.Go("Coins", coinsTab);
			Host.Build.Hitbox(coins, 0.35f, 0.5f);
			Host.Build.Sprite(coins, "Icon", "Shop_Coins", Vector2.zero);
			Host.Build.Add<ShopMessage>(coins, ("target", go), ("buy", ShopMessage.BuyType.Coins), ("coinsRecived", GameData.ShopCoins));
			Host.Build.Label(coins, "Amount", "+" + GameData.ShopCoins, new Vector2(0f, -0.1f));
			coinsTab.SetActive(false);
			items.SetActive(false);

			GameObject back = Host.Build.Button(go, "Back", new Vector2(1.25f, -0.85f), go, BackMethod, "Shop_Back");
			back.SetActive(false);

			Host.Build.Add<ShopView>(go,
				("itemsObject", items),
				("backButton", back),
				("backgroundTween", tween),
				("armyTab", armyTab),
				("coinsTab", coinsTab),
				("cardsTab", cardsTab),
				("armyButton", armyButton),
				("armyGrid", grid),
				("coinsButton", coinsButton),
				("cardsButton", cardsButton),
				("coinsLabel", gold),
				("items", units.ToArray()));
			go.SetActive(false);
			return controller;
		}

		/// <summary>A unit's button: "Unit_&lt;Type&gt;" with ShopUnitItem, ShopMessage, portrait, name, price and stock.</summary>
		static ShopUnitItem UnitItem(GameObject grid, GameObject shop, BoardEntityType type)
		{
			GameObject go = Host.Build.Go("Unit_" + type, grid);
			Host.Build.Hitbox(go, 0.35f, 0.5f);
			Host.Build.Sprite(go, "Portrait", "Portrait_" + type, Vector2.zero);
			Host.Build.LocalizedLabel(go, "Name", type.ToString(), new Vector2(0f, 0.2f));
			// The prefab's price text (a shop with stock rewrites it; the market shows it as is).
			GameData.Unit unit = GameData.Units.FirstOrDefault(u => u.Type == type);
			UILabel price = Host.Build.Label(go, "Price", unit != null ? unit.Value.ToString() : "", new Vector2(0f, -0.2f));
			UILabel stock = Host.Build.Label(go, "Stock", "", new Vector2(0.12f, 0.12f));
			Host.Build.Add<ShopMessage>(go, ("target", shop), ("buy", ShopMessage.BuyType.Units), ("unitType", type));
			ShopUnitItem item = Host.Build.Add<ShopUnitItem>(go, ("stockLabel", stock), ("priceLabel", price), ("Entity", type));
			return item;
		}

		/// <summary>The card on sale: "Card_&lt;name&gt;" with its Card (built as the effects database builds its cards) and a ShopMessage.</summary>
		static void CardItem(GameObject tab, GameObject shop)
		{
			GameObject go = Host.Build.Go("Card_" + GameData.ShopCard, tab);
			Host.Build.Hitbox(go, 0.35f, 0.5f);
			Host.Build.Sprite(go, "Icon", "Card_" + GameData.ShopCard, Vector2.zero);
			Host.Build.LocalizedLabel(go, "Name", "Card_Name_" + GameData.ShopCard, new Vector2(0f, 0.2f));
			Host.Build.Label(go, "Price", GameData.ShopCardCost.ToString(), new Vector2(0f, -0.2f));
			GameData.CardEntry entry = GameData.Cards.FirstOrDefault(c => c.Name == GameData.ShopCard);
			Card card = null;
			if (entry != null)
			{
				GameObject holder = Host.Build.Go("Card", go);
				holder.SetActive(false);
				card = Effects.Card(entry, holder);
			}
			else
			{
				Debug.LogWarning("Host: no card " + GameData.ShopCard + " for the shop");
			}
			Host.Build.Add<ShopMessage>(go, ("target", shop), ("buy", ShopMessage.BuyType.Cards), ("cost", GameData.ShopCardCost), ("card", card));
		}

		/// <summary>
		/// "Market" under level.Triggers: a ShopTrigger with no ShopDefinitions, the shop ShopView
		/// calls "from story board" (every tab, unlimited stock): the one that sells cards and coins.
		/// </summary>
		static void Market(CampaignLevelScene.Level level)
		{
			GameObject go = WorldMap.TriggerObject(MarketName, level.Triggers, GameData.MarketTriggerPosition, GameData.ShopTriggerRadius);
			Host.Build.Add<ShopTrigger>(go);
		}

		/// <summary>"Stall" under level.Triggers: a trigger sphere (layer 2) with ShopDefinitions (the stock) and the ShopTrigger.</summary>
		static void Stall(CampaignLevelScene.Level level)
		{
			GameObject go = WorldMap.TriggerObject(TriggerName, level.Triggers, GameData.ShopTriggerPosition, GameData.ShopTriggerRadius);
			var stock = GameData.ShopStock.Select(s => Fields.New<UnitsPropertiesNPC>(("unitType", s.type), ("stackedUnits", s.stock))).ToList();
			ShopDefinitions definitions = Host.Build.Add<ShopDefinitions>(go, ("shopUnitsAllowed", stock), ("destroyIfEmpty", go));
			Host.Build.Add<ShopTrigger>(go, ("unitsShopDefinitions", definitions));
		}
	}
}
