using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class HotSeatTest : HostTest
{
	readonly ITestOutputHelper log;
	public HotSeatTest(ITestOutputHelper log) { this.log = log; }

	string R(string s) { string o = Run(s); log.WriteLine(string.Join("\n", o.Split('\n').Where(l => !l.Contains("MasterAudio.") && !l.StartsWith("sprite")))); return o; }

	void Dump()
	{
		var uc = BattleMaster.Instance.UnitsController;
		foreach (var u in uc.getAllUnits())
			log.WriteLine(u.name + " " + u.GetType().Name + " grid " + u.Properties.BoardPosition + " hp " + u.Properties.HP + " stack " + u.Properties.getCurrentStackedUnits() + " active " + u.gameObject.activeSelf + " pos " + u.transform.position + " screen " + Camera.main.WorldToScreenPoint(u.transform.position));
		log.WriteLine("cam " + Camera.main.transform.position + " " + Camera.main.transform.eulerAngles + " fov " + Camera.main.fieldOfView);
		log.WriteLine("current " + uc.getCurrentUnit()?.name + " state " + BattleMaster.Instance.BattleFSM.CurrentBattleState);
	}

	[Fact]
	public void Scratch()
	{
		Start();
		R("wait 2\nclick HotSeat\nwait 8");
		Dump();
		R("screen");
	}
}
