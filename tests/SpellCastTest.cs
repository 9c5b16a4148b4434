using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The hero casts a spell by drawing its gesture.</summary>
public class SpellCastTest : SpellFightTest
{
	public SpellCastTest(ITestOutputHelper log) : base(log)
	{
	}

	[Fact]
	public void DrawnGestureCastsTheChosenSpellOnTheTappedUnit()
	{
		// The hero's other spells have been cast before.
		FightUntilHeroTurn(new[] { "Fireball", "Heal" }, beforeFight: () =>
		{
			foreach (string spell in new[] { "Heal", "Shield", "Teleport" })
				PlayerPrefs.SetInt("SpellUsed_Paladin_" + spell, 1);
		});

		string book = RunLogged("wait 10\nclick SpellsButton\nscreen");
		Assert.Contains("SpellSlots/Slot1/FireballSpell/Name \"Fireball\"", book);
		Assert.Contains("SpellSlots/Slot1/Label \"5\"", book);
		Assert.Contains("SpellSlots/Slot2/HealSpell/Name \"Heal\"", book);

		RunLogged("click SpellSlots/Slot1");
		Assert.NotNull(Host.Runner.FindActiveOrNull("SpellHelperEmitter(Clone)"));

		var timeline = (UIFilledSprite)Host.Fields.Get(GameGUIController.Instance.BattleGUI.GetComponent<BattleGUIView>(), "timeline");
		float left = timeline.fillAmount;
		string cast = RunLogged(DrawSpell("Fireball") + "\nwait 1\nscreen");
		Assert.Contains("recognised Fireball", cast);
		Assert.Contains("SpellcastSuccess/Label \"Fireball cast!\"", cast);
		Assert.Contains("Manna/Label \"15\"", cast);

		BoardEntity target = FirstEnemyUnit;
		int hp = target.Properties.HP;
		RunLogged("tapat " + target.name + "\nwait 3");
		// Fireball's 12 points times the hero's spellpower (1 at magic level 0) times 1 + half the part
		// of the turn's timeline left when the gesture was recognised (a few frames after `left`).
		Assert.InRange(hp - target.Properties.HP, (int)(12f * (1f + (left - 0.02f) / 2f)), (int)(12f * (1f + left / 2f)));
		Assert.Equal(1, PlayerPrefs.GetInt("SpellUsed_Paladin_Fireball"));
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_Use_All_Spells_Cedric"));
		Assert.False(PlayerPrefs.HasKey("ACH_Use_Most_Powerfull_Spell_Cedric"));
	}
}
