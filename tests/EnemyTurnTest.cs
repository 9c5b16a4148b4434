using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EnemyTurnTest : HostTest
{
	readonly ITestOutputHelper log;
	public EnemyTurnTest(ITestOutputHelper log) { this.log = log; }

	[Fact]
	public void Scratch()
	{
		Start("Level_04_Prologue");
		log.WriteLine(Run("wait 1"));
		GameObject npc = Host.Runner.FindActive("FightNPC");
		GameMaster.Instance.Player.transform.position = npc.transform.position;
		log.WriteLine(Run("wait 1\nclick AttackButton\nwait 4\nscreen"));
		for (int i = 0; i < 6; i++)
		{
			var bm = BattleMaster.Instance;
			log.WriteLine("STATE " + bm.BattleFSM + " current " + (bm.UnitsController.getCurrentUnit() == null ? "-" : bm.UnitsController.getCurrentUnit().name));
			log.WriteLine(Run("click SkipButton\nwait 5"));
		}
		foreach (var e in BattleMaster.Instance.UnitsController.getPlayerUnits().Concat(BattleMaster.Instance.UnitsController.getEnemyUnits()))
			log.WriteLine(e.name + " at " + e.Properties.BoardPosition + " hp " + e.Properties.HP);
	}
}
