using System.Linq;
using Host;
using Xunit;

/// <summary>
/// Issue 19: the hero walks into the stall, the HUD opens the shop with its stock, a unit is bought;
/// the refusal rules; the stock kept over a reload.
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
		PlayerData.Instance.addGold(gold - PlayerData.Instance.Stats.Gold);
		return Run("tapat " + WorldShop.TriggerName + "\nwait 3\nscreen");
	}

	[Fact]
	public void BuyingAUnitTakesItsPriceAddsItAndLowersTheStock()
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

	[Fact]
	public void TheUnitAndTheLowerStockStayAfterAReload()
	{
		int stock = Stock(OpenShop(100));
		Run("click " + Unit + "\nwait 0.5\nclick Back\nwait 1");

		Restart();
		Run("wait 2\nclick Continue\nwait 8");
		string shop = Run("tapat " + WorldShop.TriggerName + "\nwait 3\nscreen");
		Assert.Contains("scene " + Level, shop);
		Assert.Equal(stock - 1, Stock(shop));
		Assert.Equal(1, Stack("Pesant"));
		Assert.Equal(100 - Price, PlayerData.Instance.Stats.Gold);
	}
}
