using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// A fight in the prologue, driven through the host's runner: the hero walks into the level's fight
/// NPC, attacks, and play goes on (the hero's units skip their turns) until the hero's own turn.
/// </summary>
public abstract class SpellFightTest : HostTest
{
	protected const string Prologue = "Level_04_Prologue";
	protected readonly ITestOutputHelper log;

	protected SpellFightTest(ITestOutputHelper log)
	{
		this.log = log;
	}

	protected string RunLogged(string script)
	{
		string output = Run(script);
		log.WriteLine(output);
		return output;
	}

	protected static PlayerMage Hero { get { return BattleMaster.Instance.UnitsController.getPlayerMage(); } }

	protected static BoardEntity FirstEnemyUnit
	{
		get { return BattleMaster.Instance.UnitsController.getEnemyUnits().First(e => !e.isEnemyUnitMage()); }
	}

	/// <summary>
	/// Starts the prologue (its walk tutorial passed, its mage tutorial too unless asked for), gives the
	/// hero spells and cards through PlayerData (beforeFight: more changes to the hero), enters the
	/// fight (onBoard: runs once the units stand on the board) and plays on to the hero's turn.
	/// </summary>
	protected void FightUntilHeroTurn(string[] spells, string[] cards = null, bool mageTutorial = false,
		System.Action beforeFight = null, System.Action onBoard = null)
	{
		Start(Prologue);
		PlayerPrefs.SetInt("WalkTutorialPassed", 1);
		if (!mageTutorial)
			PlayerPrefs.SetInt(TutorialController.TUTORIAL_PLAYED, 1);
		RunLogged("wait 1");
		foreach (string spell in spells)
			PlayerData.Instance.Spells.AddSpell(spell);
		foreach (string card in cards ?? new string[0])
			PlayerData.Instance.addCard(card);
		beforeFight?.Invoke();
		PlayerData.Instance.saveData();
		GameMaster.Instance.Player.transform.position = Host.Runner.FindActive("FightNPC").transform.position;
		RunLogged("wait 1\nclick AttackButton\nwait 3");
		onBoard?.Invoke();
		RunLogged("wait 3");
		PlayOnToHeroTurn();
	}

	protected void PlayOnToHeroTurn()
	{
		for (int i = 0; i < 30; i++)
		{
			BoardEntity unit = BattleMaster.Instance.UnitsController.getCurrentUnit();
			if (unit != null && unit.IsPlayer() && BattleMaster.Instance.BattleFSM.CurrentBattleState.CurrentTurnState is PlayerMageTurn)
				return;
			RunLogged(unit != null && unit.isPlayerUnit() ? "click SkipButton\nwait 1" : "wait 1");
		}
		Assert.Fail("the hero's turn never came");
	}

	/// <summary>A `draw` through a spell's gesture points, laid on a 300-pixel square of the screen.</summary>
	protected static string DrawSpell(string spell)
	{
		Vector2[] points = Host.GameData.Spells.First(s => s.Name == spell).Gesture[0];
		return "draw " + string.Join(" ", points.Select(p =>
			(300f + 300f * p.x).ToString(CultureInfo.InvariantCulture) + " " + (150f + 300f * p.y).ToString(CultureInfo.InvariantCulture)));
	}
}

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
