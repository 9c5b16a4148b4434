using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Cards: the hero's battle cards from the spellbook's cards tab (the fixed ArrangeUnits card: BattleTest).</summary>
public class CardTest : SpellFightTest
{
	public CardTest(ITestOutputHelper log) : base(log)
	{
	}

	[Fact]
	public void PlayingACardShowsItsMessageAndHurtsEveryEnemyUnitOnce()
	{
		FightUntilHeroTurn(new[] { "Fireball" }, new[] { "Strength", "Plague" });

		string tab = RunLogged("click SpellsButton\nclick CardsBookmark\nscreen");
		Assert.Contains("StrengthCard/Name \"Strength\"", tab);
		Assert.Contains("PlagueCard/Name \"Plague\"", tab);

		var enemies = BattleMaster.Instance.UnitsController.getEnemyUnits();
		int[] hpBefore = enemies.Select(e => e.Properties.HP).ToArray();
		string slot = Host.Runner.FindActive("PlagueCard").transform.parent.name;
		string played = RunLogged("click CardSlots/" + slot + "\nwait 1\nscreen\nwait 3");

		Assert.Contains("CardcastSuccess/Label \"Card played: Plague\"", played);
		// Plague's 3 points, times spellpower and the cast speed, once on each unit; the mage is spared.
		int[] lost = enemies.Select((e, i) => hpBefore[i] - e.Properties.HP).ToArray();
		for (int i = 0; i < enemies.Count; i++)
		{
			if (enemies[i].isEnemyUnitMage())
				Assert.Equal(0, lost[i]);
			else
				Assert.InRange(lost[i], 3, 4);
		}
		Assert.Equal(new[] { "Strength" }, Hero.Cards);
	}

	[Fact]
	public void ACardWithNoTargetShowsTheFailMessageAndIsKept()
	{
		// Strength is for the hero's own units, and the hero leads none.
		FightUntilHeroTurn(new[] { "Fireball" }, new[] { "Strength" }, beforeFight: () => PlayerData.Instance.removeAllUnits());

		RunLogged("click SpellsButton\nclick CardsBookmark");
		string slot = Host.Runner.FindActive("StrengthCard").transform.parent.name;
		string played = RunLogged("click CardSlots/" + slot + "\nwait 1\nscreen");

		Assert.Contains("CardcastFail/Label \"The card Strength has no target.\"", played);
		Assert.DoesNotContain("CardcastSuccess/Label", played);
		Assert.Equal(new[] { "Strength" }, Hero.Cards);
	}
}
