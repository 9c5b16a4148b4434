// The rules of PlayerStats: spending stat points up to the cap, the per-hero
// PlayerPrefs keys and the hero taken from the level.
using UnityEngine;
using Xunit;

/// <summary>
/// RuleTest gives each test a reset engine and its own PlayerPrefs file.
/// </summary>
public class PlayerStatsRulesTest : RuleTest
{
	/// <summary>
	/// Index i names the prefs value that Hero sets to first + i and that Values returns at
	/// position i.
	/// </summary>
	private static readonly string[] KeyNames =
		{ "Gold", "XP", "Level", "StatPoints", "HealthLevel", "LeadershipLevel", "AttackLevel", "DefenseLevel", "MagicLevel" };

	// A hero whose nine saved values are first, first + 1, ... in KeyNames order.
	private static PlayerStats Hero(PlayerCharacterType hero, int first)
	{
		var stats = new PlayerStats
		{
			CurrentCharacter = hero, Gold = first, XP = first + 1, Level = first + 2, CurrentStatPoints = first + 3,
			HealthLevel = first + 4, LeadershipLevel = first + 5
		};
		// SetField looks for the named field on the type and then on each base type, throwing
		// MissingFieldException when none declares it.
		RuleTestSupport.SetField(stats, "attackLevel", first + 6);
		RuleTestSupport.SetField(stats, "defenseLevel", first + 7);
		RuleTestSupport.SetField(stats, "magicLevel", first + 8);
		return stats;
	}

	private static int[] Values(PlayerStats s)
	{
		return new[] { s.Gold, s.XP, s.Level, s.CurrentStatPoints, s.HealthLevel, s.LeadershipLevel, s.AttackLevel, s.DefenseLevel, s.MagicLevel };
	}

	[Theory]
	[InlineData(HeroCardModel.MageStat.MAGIC, 2, 3, 4, 1)]
	[InlineData(HeroCardModel.MageStat.ATTACK, 2, 10, 10, 2)]  // at the cap the point is kept
	[InlineData(HeroCardModel.MageStat.DEFENSE, 0, 3, 3, 0)]   // no point to spend
	public void IncrementStatSpendsAPointBelowTheCapOfTen(HeroCardModel.MageStat stat, int points, int level, int expectedLevel, int expectedPoints)
	{
		// A LevelUpSettings singleton with a one-level XP table and one point per level is set up
		// before the stat is raised.
		RuleTestSupport.AddLevelUpSettings(new[] { 100 }, 1);
		var stats = new PlayerStats { CurrentStatPoints = points };
		// MAGIC becomes magicLevel and ATTACK becomes attackLevel, the same fields Hero sets by
		// name.
		string field = stat.ToString().ToLowerInvariant() + "Level";
		RuleTestSupport.SetField(stats, field, level);

		stats.IncrementStat(stat);

		// First row: 2 points at level 3 give level 4 and 1 point left.
		Assert.Equal((expectedLevel, expectedPoints), ((int)RuleTestSupport.GetField(stats, field), stats.CurrentStatPoints));
	}

	[Fact]
	public void SaveWritesEveryValueUnderTheHeroPrefixOnly()
	{
		Hero(PlayerCharacterType.Elf, 11).saveData();

		for (int i = 0; i < KeyNames.Length; i++)
		{
			// An Elf with first 11 stores Gold 11 up to MagicLevel 19, and no Paladin_Player_ key
			// may appear.
			Assert.Equal(11 + i, PlayerPrefs.GetInt("Elf_Player_" + KeyNames[i]));
			Assert.False(PlayerPrefs.HasKey("Paladin_Player_" + KeyNames[i]));
		}
	}

	[Fact]
	public void LoadReadsTheCurrentHerosSaveAndNotAnotherHeros()
	{
		Hero(PlayerCharacterType.Elf, 11).saveData();
		// Both heroes share the prefs file, so reading the Paladin's keys would give 51 to 59
		// instead.
		Hero(PlayerCharacterType.Paladin, 51).saveData();
		var loaded = new PlayerStats { CurrentCharacter = PlayerCharacterType.Elf };

		loaded.loadData();

		Assert.Equal(new[] { 11, 12, 13, 14, 15, 16, 17, 18, 19 }, Values(loaded));
	}

	[Theory]
	[InlineData(PlayerCharacterType.Elf, PlayerCharacterType.Elf)]
	[InlineData(null, PlayerCharacterType.Empty)]  // a level without a HeroSetupForLevel
	public void DefaultDataTakesTheHeroOfTheLoadedLevel(PlayerCharacterType? levelHero, PlayerCharacterType expected)
	{
		// With a null hero, the registered start-data prefab holds no HeroSetupForLevel.
		RuleTestSupport.StartLevel(AllScenes.Level_06_Act1_chapter_2, levelHero);
		var stats = new PlayerStats();

		stats.loadDefaultData();

		Assert.Equal(expected, stats.CurrentCharacter);
	}
}
