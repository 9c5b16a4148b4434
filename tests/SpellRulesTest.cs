using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// The rules of a cast (GesturesHandler, SpellsController.processEffect, EffectsController):
/// a gesture must match one of the hero's spells, the spell must be paid for and must have a target,
/// else the cast fails with its message and costs nothing; the targets are those of the mage casting;
/// and each kind of spell does its own thing to the unit tapped (Teleport then asks for a tile).
/// </summary>
public class SpellRulesTest : SpellFightTest
{
	public SpellRulesTest(ITestOutputHelper log) : base(log)
	{
	}

	[Theory]
	[InlineData("no match", 20, null)]
	[InlineData("no mana", 3, "SpellcastFail/Label \"Not enough mana for Fireball.\"")]
	[InlineData("no target", 20, "SpellcastFail/Label \"No target for Heal.\"")]
	public void ACastThatCannotGoOnCostsNothing(string reason, int mpAfter, string message)
	{
		string draw = DrawSpell("Fireball");
		switch (reason)
		{
			case "no match":
				FightUntilHeroTurn(new[] { "Fireball", "Heal" });
				draw = "draw 300 300 600 300";   // a stroke like no spell's
				break;
			case "no mana":
				FightUntilHeroTurn(new[] { "Fireball", "Heal" });
				Hero.MageProperties.MP = 3;     // Fireball costs 5
				break;
			case "no target":
				// Heal is for the hero's own units, and the hero leads none.
				FightUntilHeroTurn(new[] { "Heal" }, beforeFight: () => PlayerData.Instance.removeAllUnits());
				draw = DrawSpell("Heal");
				break;
		}

		string output = RunLogged(draw + "\nwait 1\nscreen");

		Assert.Equal(mpAfter, Hero.MageProperties.MP);
		Assert.DoesNotContain("SpellcastSuccess/Label", output);
		if (message != null)
			Assert.Contains(message, output);
		else
			Assert.DoesNotContain("SpellcastFail/Label", output);
		Assert.False(BattleMaster.Instance.BattleFSM.isUnitSelectionRequired(), "no target is asked for");
	}

	[Fact]
	public void AHeroWhoseUnitsAreDeadStillStrikesTheEnemyWithASpellAfterTheEnemyMageCast()
	{
		// The hero leads no units: his fireball, then the enemy mage's turn (it casts too), then his fireball again.
		FightUntilHeroTurn(new[] { "Fireball" }, beforeFight: () => PlayerData.Instance.removeAllUnits());
		BoardEntity foe = FirstEnemyUnit;
		RunLogged(DrawSpell("Fireball") + "\nframes 3\ntapat " + foe.name + "\nwait 4");
		PlayOnToHeroTurn();

		// The targets are those of the mage casting now: the enemy's units.
		int hp = foe.Properties.HP;
		string cast = RunLogged("wait 2\n" + DrawSpell("Fireball") + "\nframes 3\ntapat " + foe.name + "\nwait 3");
		Assert.DoesNotContain("NO AVAILABLE UNITS TO CAST EFFECT", cast);
		Assert.True(foe.Properties.HP < hp, "the fireball hurts the foe");
	}

	[Theory]
	[InlineData("Heal")]
	[InlineData("Shield")]
	[InlineData("Teleport")]
	[InlineData("Puppet")]
	[InlineData("RiseTheDead")]
	public void EachSpellAppliesItsEffectOnTheTappedUnit(string spell)
	{
		// RiseTheDead: a second band, struck down before the hero's turn, is the one brought back.
		BoardEntity fallen = null;
		FightUntilHeroTurn(new[] { spell },
			beforeFight: () =>
			{
				if (spell == "RiseTheDead")
					PlayerData.Instance.addUnit("Crossbowman", 3);
			},
			onBoard: () =>
			{
				if (spell != "RiseTheDead")
					return;
				fallen = BattleMaster.Instance.UnitsController.getPlayerUnits().Last(u => !u.IsPlayer());
				fallen.performHit(1000);
			});
		BoardEntity own = fallen ?? BattleMaster.Instance.UnitsController.getPlayerUnits().First(u => !u.IsPlayer());
		BoardEntity foe = FirstEnemyUnit;
		if (spell == "Heal")
			own.performHit(8);
		int hp = own.Properties.HP;
		float defense = own.Properties.DefensePoints;
		Vector2 tile = own.Properties.BoardPosition + new Vector2(2f, 0f);

		RunLogged(DrawSpell(spell) + "\nframes 3\ntapat " + (spell == "Puppet" ? foe.name : own.name) + "\nwait 1");
		if (spell == "Teleport")
		{
			Vector3 at = Camera.main.WorldToScreenPoint(BoardField.Instance.TryGetNodeAt(tile).WorldPosition);
			RunLogged("tap " + At(at));
		}
		RunLogged("wait 2");

		switch (spell)
		{
			case "Heal": Assert.True(own.Properties.HP > hp, "healed"); break;
			case "Shield": Assert.Equal(defense + 3f, own.Properties.DefensePoints); break;
			case "Teleport":   // the last offence spell of the hero's skill tree
				Assert.Equal(tile, own.Properties.BoardPosition);
				Assert.Equal(1, PlayerPrefs.GetInt("ACH_Use_Most_Powerfull_Spell_Cedric"));
				break;
			case "Puppet": Assert.True(foe.Effects.hasEffect("Puppet"), "the foe is a puppet"); break;
			case "RiseTheDead": Assert.True(own.isAlive() && own.Properties.HP > 0, "the fallen band is back"); break;
		}
	}
}
