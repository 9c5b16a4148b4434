using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class EnemyTurnTest : HostTest
{
	readonly ITestOutputHelper log;
	public EnemyTurnTest(ITestOutputHelper log) { this.log = log; }

	static BoardEntity Unit(string name)
	{
		return BattleMaster.Instance.UnitsController.getAllUnits().First(u => u.name == name);
	}

	[Fact]
	public void Scratch()
	{
		Start("Level_08_Act2_chapter_1");
		Run("wait 1");
		GameObject npc = Host.Runner.FindActive("FightNPC");
		GameMaster.Instance.Player.transform.position = npc.transform.position - Vector3.forward * (Host.GameData.FightTriggerRadius - 0.5f);
		Host.Fields.Set(npc.GetComponent<FightPropertiesNPC>(), "availableSpells", new System.Collections.Generic.List<Spell> { EffectsDatabase.Instance.getSpell("Fireball") });
		Run("wait 1\nclick AttackButton");
		for (int i = 0; i < 300 && (BattleMaster.Instance == null || BattleMaster.Instance.UnitsController == null || BattleMaster.Instance.UnitsController.getAllUnits().Count == 0); i++)
			Run("frames 1");
		log.WriteLine(Run("wait 3"));
		for (int i = 0; i < 8; i++)
		{
			var bm = BattleMaster.Instance;
			log.WriteLine("QUEUE " + string.Join(",", bm.UnitsController.getAvailableUnits().Select(u => u.name)));
			foreach (var e in bm.UnitsController.getAllUnits())
				log.WriteLine("  " + e.name + " at " + e.Properties.BoardPosition + " hp " + e.Properties.HP + (e is Mage m ? " mp " + m.MageProperties.MP : "") + " goal " + (e.AiGoal == null ? "-" : e.AiGoal.GetType().Name));
			BoardEntity cur = bm.UnitsController.getCurrentUnit();
			log.WriteLine("STATE " + bm.BattleFSM.CurrentBattleState + " current " + (cur == null ? "-" : cur.name));
			if (cur != null && (cur.isPlayerUnit() || cur.IsPlayer()))
				log.WriteLine(Run("click SkipButton\nwait 0.5"));
			else
				log.WriteLine(Run("wait 4\nscreen"));
		}
	}
}
