using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Issue 16: the hero casts a spell by drawing its gesture.</summary>
public class SpellCastTest : SpellFightTest
{
	public SpellCastTest(ITestOutputHelper log) : base(log)
	{
	}

	[Fact]
	public void DrawnGestureCastsTheChosenSpellOnTheTappedUnit()
	{
		FightUntilHeroTurn(new[] { "Fireball", "Heal" });

		string book = RunLogged("click SpellsButton\nscreen");
		Assert.Contains("SpellSlots/Slot1/FireballSpell/Name \"Fireball\"", book);
		Assert.Contains("SpellSlots/Slot1/Label \"5\"", book);
		Assert.Contains("SpellSlots/Slot2/HealSpell/Name \"Heal\"", book);

		RunLogged("click SpellSlots/Slot1");
		Assert.NotNull(Host.Runner.FindActiveOrNull("SpellHelperEmitter(Clone)"));

		string cast = RunLogged(DrawSpell("Fireball") + "\nwait 1\nscreen");
		Assert.Contains("recognised Fireball", cast);
		Assert.Contains("SpellcastSuccess/Label \"Fireball cast!\"", cast);
		Assert.Contains("Manna/Label \"15\"", cast);

		BoardEntity target = FirstEnemyUnit;
		int hp = target.Properties.HP;
		RunLogged("tapat " + target.name + "\nwait 3");
		Assert.True(target.Properties.HP < hp, "the fireball hurts the tapped unit");
		Assert.Equal(1, PlayerPrefs.GetInt("SpellUsed_Paladin_Fireball"));
	}
}
