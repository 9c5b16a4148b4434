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
	/// Starts the prologue (its walk and mage tutorials passed), gives the hero spells and cards
	/// through PlayerData (beforeFight: more changes to the hero), enters the fight (onBoard: runs
	/// once the units stand on the board) and plays on to the hero's turn.
	/// </summary>
	protected void FightUntilHeroTurn(string[] spells, string[] cards = null,
		System.Action beforeFight = null, System.Action onBoard = null)
	{
		EnterPrologueFight(spells, cards, beforeFight, onBoard);
		PlayOnToHeroTurn();
	}

	/// <summary>As FightUntilHeroTurn, up to the fight's first turns (the hero steps onto the named fight NPC).</summary>
	protected void EnterPrologueFight(string[] spells, string[] cards = null,
		System.Action beforeFight = null, System.Action onBoard = null, string npc = "FightNPC")
	{
		Start(Prologue);
		PlayerPrefs.SetInt("WalkTutorialPassed", 1);
		PlayerPrefs.SetInt(TutorialController.TUTORIAL_PLAYED, 1);
		RunLogged("wait 1");
		foreach (string spell in spells)
			PlayerData.Instance.Spells.AddSpell(spell);
		foreach (string card in cards ?? new string[0])
			PlayerData.Instance.addCard(card);
		beforeFight?.Invoke();
		PlayerData.Instance.saveData();
		GameMaster.Instance.Player.transform.position = Host.Runner.FindActive(npc).transform.position;
		RunLogged("wait 1\nclick AttackButton\nwait 3");
		onBoard?.Invoke();
		RunLogged("wait 3");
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
			Num(300f + 300f * p.x) + " " + Num(150f + 300f * p.y)));
	}
}
