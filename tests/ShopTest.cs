using System.Linq;
using Host;
using Xunit;

/// <summary>
/// The hero walks into the stall, the HUD opens the shop with its stock, a unit is bought
/// and kept over a reload; the refusal rules; the market's cards and coins tabs.
/// </summary>
public class ShopTest : HostTest
{
	const string Level = "Level_05_Act1_chapter_1";
	const string Unit = "Unit_" + nameof(BoardEntityType.Pesant);

	static int Price
	{
		get { return UnitSettings.Instance.getUnitProperties(BoardEntityType.Pesant).UnitValue; }
	}

	static int Stack(string type)
	{
		UnitStackedData stack = PlayerData.Instance.Units.FirstOrDefault(u => u.Name == type);
		return stack != null ? stack.StackedUnits : 0;
	}

	static int Stock(string output)
	{
		return int.Parse(System.Text.RegularExpressions.Regex.Match(output, Unit + "/Stock \"(\\d+)\"").Groups[1].Value);
	}

	/// <summary>Starts the level (the army: crossbowmen only) and walks into the stall.</summary>
	string OpenShop(int gold)
	{
		Start(Level);
		Run("wait 3");
		SetGold(gold);
		return Run("tapat " + WorldShop.TriggerName + "\nwait 3\nscreen");
	}

	[Fact]
	public void BuyingAUnitTakesItsPriceAddsItLowersTheStockAndAReloadKeepsThem()
	{
		string shop = OpenShop(100);
		Assert.Contains(Unit + "/Price \"" + Price + "\"", shop);
		int stock = Stock(shop);
		MasterAudio.PlayedGroups.Clear();

		string bought = Run("click " + Unit + "\nwait 0.5\nscreen");
		Assert.Equal(100 - Price, PlayerData.Instance.Stats.Gold);
		Assert.Equal(1, Stack("Pesant"));
		Assert.Equal(stock - 1, Stock(bought));
		Assert.Contains("Items/Gold \"" + (100 - Price) + "\"", bought);
		Assert.Contains("BuySuccess", MasterAudio.PlayedGroups);

		string closed = Run("click Back\nwait 1\nscreen");
		Assert.Contains("HUD/CharacterCardButton", closed);
		Assert.Contains("state WORLD_MAP", closed);

		// Closing saved the profile and the stock: a continue keeps both.
		Restart();
		Run("wait 2\nclick Continue\nwait 8");
		string again = Run("tapat " + WorldShop.TriggerName + "\nwait 3\nscreen");
		Assert.Contains("scene " + Level, again);
		Assert.Equal(stock - 1, Stock(again));
		Assert.Equal(1, Stack("Pesant"));
		Assert.Equal(100 - Price, PlayerData.Instance.Stats.Gold);
	}

	/// <summary>Not enough gold, or three stacks already (none of them peasants): the fail sound, nothing changes.</summary>
	[Theory]
	[InlineData(5, false)]
	[InlineData(100, true)]
	public void ABuyIsRefusedWithoutGoldOrRoom(int gold, bool armyFull)
	{
		string shop = OpenShop(gold);
		if (armyFull)
		{
			PlayerData.Instance.addUnit("Undead", 1);
			PlayerData.Instance.addUnit("Ghost", 1);
		}
		MasterAudio.PlayedGroups.Clear();

		string refused = Run("click " + Unit + "\nwait 0.5\nscreen");
		Assert.Contains("BuyFail", MasterAudio.PlayedGroups);
		Assert.DoesNotContain("BuySuccess", MasterAudio.PlayedGroups);
		Assert.Equal(gold, PlayerData.Instance.Stats.Gold);
		Assert.Equal(0, Stack("Pesant"));
		Assert.Equal(Stock(shop), Stock(refused));
	}

	/// <summary>The market (a shop trigger without stock) shows the hero's units and the cards and coins tabs: a card for its cost, coins for nothing.</summary>
	[Fact]
	public void TheMarketSellsACardForItsCostAndGivesCoins()
	{
		Start(Level);
		Run("wait 3");
		SetGold(100);
		// Its army tab lists only the hero's faction (GameMaster.IsUnitAdequateForPlayer).
		string army = Run("tapat " + WorldShop.MarketName + "\nwait 3\nscreen");
		Assert.Contains("Grid/Unit_Pesant/Price \"" + Price + "\"", army);
		Assert.DoesNotContain("Grid/Unit_Undead/", army);
		string card = Run("click CardsButton\nclick Card_" + GameData.ShopCard + "\nscreen");
		Assert.Contains("card bought: Card_Desc_" + GameData.ShopCard, card);
		Assert.Contains("Items/Gold \"" + (100 - GameData.ShopCardCost) + "\"", card);

		Run("click CoinsButton\nclick Coins");
		Assert.Equal(100 - GameData.ShopCardCost + GameData.ShopCoins, PlayerData.Instance.Stats.Gold);
	}
}
