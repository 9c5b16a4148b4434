using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HotSeatTest : HostTest
{
	readonly ITestOutputHelper log;
	public HotSeatTest(ITestOutputHelper log) { this.log = log; }

	string R(string s) { string o = Run(s); log.WriteLine(string.Join("\n", o.Split('\n').Where(l => !l.Contains("MasterAudio.") && !l.StartsWith("sprite") && !l.StartsWith("label")))); return o; }

	void Dump()
	{
		var uc = BattleMaster.Instance.UnitsController;
		foreach (var u in uc.getAllUnits())
			log.WriteLine(u.name + " " + u.GetType().Name + " grid " + u.Properties.BoardPosition + " hp " + u.Properties.HP + " stack " + u.Properties.getCurrentStackedUnits() + " alive " + u.isAlive());
		log.WriteLine("current " + uc.getCurrentUnit()?.name + " state " + BattleMaster.Instance.BattleFSM.CurrentBattleState);
	}

	static Vector3 CellOnScreen(Vector2 cell)
	{
		return Camera.main.WorldToScreenPoint(BoardHelper.GridToWorldPosition(cell));
	}

	string Tap(Vector3 p) { return R("tap " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	static bool ResultsShown() { return Host.Runner.FindActiveOrNull("BattleResults") != null; }

	// One action of the current unit: player 1's death angels go for player 2's units, then its
	// mage; every other unit and both mages skip.
	void PlayTurn()
	{
		var uc = BattleMaster.Instance.UnitsController;
		BoardEntity cur = uc.getCurrentUnit();
		if (cur is DeathAngel && cur.isPlayerUnit())
		{
			List<BoardEntity> foes = uc.getEnemyUnits().Where(e => e.isAlive()).ToList();
			BoardEntity target = foes.FirstOrDefault(e => !(e is Mage)) ?? foes.First();
			Vector2 before = cur.Properties.BoardPosition;
			R("tapat " + target.name + "/Mesh\nwait 0.5");
			if (Host.Runner.FindActiveOrNull("CancelAttackButton") != null)
			{
				// Choose the side to strike from: the first arrow tile.
				Vector2 t = target.Properties.BoardPosition;
				foreach (var d in new[] { new Vector2(-1, 0), new Vector2(0, -1), new Vector2(0, 1), new Vector2(1, 0), new Vector2(-1, -1), new Vector2(-1, 1) })
				{
					Vector2 c = t + d;
					if (BoardAttackArrows.Instance.tileHasArrow((int)c.x, (int)c.y)) { Tap(CellOnScreen(c)); break; }
				}
			}
			else if (uc.getCurrentUnit() == cur && !cur.IsMoving() && cur.Properties.BoardPosition == before && BattleMaster.Instance.BattleFSM.isFieldSelectionRequired())
			{
				List<BoardNode> area = BoardField.Instance.GetWalkableArea(cur);
				Vector2 goal = target.Properties.BoardPosition;
				BoardNode best = area.OrderBy(n => Vector2.Distance(new Vector2(n.X, n.Y), goal)).First();
				Tap(CellOnScreen(new Vector2(best.X, best.Y)));
			}
			R("wait 3");
		}
		else
		{
			R("click SkipButton\nwait 1.5");
		}
	}

	[Fact]
	public void Scratch()
	{
		Start();
		R("wait 2\nclick HotSeat\nwait 8");
		Dump();
		for (int i = 0; i < 40 && !ResultsShown(); i++)
		{
			log.WriteLine("-- turn of " + BattleMaster.Instance.UnitsController.getCurrentUnit()?.name);
			PlayTurn();
			Dump();
		}
		R("screen");
	}
}
