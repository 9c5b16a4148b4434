using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Issue 13: enter a fight through the battle popup, the battle's set-up, arranging units and the
/// player's turns, driven through the host's runner in a campaign level.
/// </summary>
public class BattleTest : HostTest
{
	const string Level = "Level_08_Act2_chapter_1";
	readonly ITestOutputHelper log;

	public BattleTest(ITestOutputHelper log)
	{
		this.log = log;
	}

	/// <summary>The hero steps into the fight trigger (triggers fire on the next frame).</summary>
	static void WalkIntoFight()
	{
		GameObject npc = Host.Runner.FindActive("FightNPC");
		GameMaster.Instance.Player.transform.position = npc.transform.position;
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
		RunLogged("wait 1");
		WalkIntoFight();
		RunLogged("wait 1\nclick AttackButton\nwait 4");
		BoardEntity unit = BattleMaster.Instance.UnitsController.getCurrentUnit();
		foreach (BoardEntity e in BattleMaster.Instance.UnitsController.getAllUnits())
			log.WriteLine("unit " + e.name + " " + e.GetType().Name + " tag " + e.tag + " at " + e.Properties.BoardPosition + " " + e.transform.position + " active " + e.gameObject.activeInHierarchy + " hp " + e.Properties.HP + " stack " + e.Properties.getCurrentStackedUnits() + " dex " + e.Properties.DexterityPoints);
		log.WriteLine("current " + unit.name + " at " + unit.Properties.BoardPosition + " state " + BattleMaster.Instance.BattleFSM.CurrentBattleState);
		Vector2 from = unit.Properties.BoardPosition;
		Vector3 p = ScreenPointOfCell((int)from.x + 2, (int)from.y);
		RaycastHit hit;
		Camera mc = CameraManager.Instance.MainCamera;
		log.WriteLine("maincam " + mc.name + " " + mc.transform.position + " main " + Camera.main.name + " " + Camera.main.transform.position + " p " + p);
		log.WriteLine("board hit " + Physics.Raycast(mc.ScreenPointToRay(p), out hit, 100, 1 << 9) + " " + hit.point);
		log.WriteLine("fsm unit? " + BattleMaster.Instance.BattleFSM.isUnitSelectionRequired() + " field? " + BattleMaster.Instance.BattleFSM.isFieldSelectionRequired());
		Camera ui = Host.Runner.FindActive("GUI/Camera").GetComponent<Camera>();
		log.WriteLine("ui hit " + Physics.Raycast(ui.ScreenPointToRay(p), out hit, 100, 1 << 5) + " " + (hit.collider != null ? hit.collider.name : "-"));
		RunLogged("tap " + p.x + " " + p.y);
		log.WriteLine("after tap " + unit.Properties.BoardPosition + " " + unit.transform.position);
		log.WriteLine("unit hit " + Physics.Raycast(mc.ScreenPointToRay(p), out hit, 100, 1 << 10) + " " + (hit.collider != null ? hit.collider.transform.parent.name : "-"));
		RunLogged("wait 0.5");
		log.WriteLine("after 0.5 " + unit.Properties.BoardPosition + " " + unit.transform.position + " moving " + unit.IsMoving() + " cc " + unit.GetComponent<CharacterController>().enabled + " active " + unit.gameObject.activeInHierarchy + " canMove " + unit.IsMovementEnabled() + " vel " + unit.MovementProperties.MaxVelocity);
		RunLogged("wait 3");
		log.WriteLine("now " + unit.name + " at " + unit.Properties.BoardPosition + " " + unit.transform.position);
		RunLogged("screen\nwhere RedStack(Clone)\nwhere EnemyUnit_01\nwhere GreenStack(Clone)");
	}

	/// <summary>Where a board cell is on screen (through the fight camera).</summary>
	static Vector3 ScreenPointOfCell(int x, int y)
	{
		return Camera.main.WorldToScreenPoint(BoardHelper.GridToWorldPosition(x, y));
	}
}
