using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SpellCastTest : HostTest
{
	const string Level = "Level_04_Prologue";
	readonly ITestOutputHelper log;

	public SpellCastTest(ITestOutputHelper log)
	{
		this.log = log;
	}

	string RunLogged(string script)
	{
		string output = Run(script);
		log.WriteLine(output);
		return output;
	}

	[Fact]
	public void Scratch()
	{
		Start(Level);
		PlayerPrefs.SetInt("TUTORIAL_PLAYED", 1);
		PlayerPrefs.SetInt("WalkTutorialPassed", 1);
		RunLogged("wait 1");
		PlayerData.Instance.Spells.AddSpell("Fireball");
		PlayerData.Instance.Spells.AddSpell("Heal");
		GameMaster.Instance.Player.transform.position = Host.Runner.FindActive("FightNPC").transform.position;
		RunLogged("wait 1\nclick AttackButton\nwait 6");
		for (int i = 0; i < 40; i++)
		{
			var u = BattleMaster.Instance.UnitsController.getCurrentUnit();
			log.WriteLine("current " + (u == null ? "-" : u.name) + " state " + BattleMaster.Instance.BattleFSM.CurrentBattleState?.GetType().Name + "/" + BattleMaster.Instance.BattleFSM.CurrentBattleState?.CurrentTurnState?.GetType().Name);
			if (u != null && u.IsPlayer()) break;
			if (u != null && u.isPlayerUnit()) RunLogged("click SkipButton");
			RunLogged("wait 1");
		}
		RunLogged("wait 1\nclick SpellsButton\nscreen\nclick SpellSlots/Slot1\nwait 2\ndraw 300 450 450 150 600 450\nwait 1\nscreen");
		log.WriteLine("MP " + BattleMaster.Instance.UnitsController.getPlayerMage().MageProperties.MP);
	}
}
