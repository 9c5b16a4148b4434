// Two scenes of the first commit's debug code, started with --scene: the attack test rig (AttackTesting
// beside the settings objects it reads; its result is kept by nobody) and the built-in unit tests
// (Unity3D_TestRunner, whose Awake runs Test_BoardHelper and logs the summary).
using UnityEngine;

namespace Host
{
	public static class TestRigScenes
	{
		public const string AttackRigScene = "AttackTestingRig";
		public const string UnitTestsScene = "BuiltInUnitTests";

		public static void BuildAttackRig()
		{
			Persistent.Settings();
			Host.Build.Add<AttackTesting>(Host.Build.Go("AttackTesting"),
				("attacker", GameData.RigAttacker), ("defender", GameData.RigDefender),
				("attackerStack", GameData.RigAttackerStack), ("defenderStack", GameData.RigDefenderStack),
				("AttackerMageAttackLevel", GameData.RigAttackerMageAttackLevel), ("DefenderMageDefenseLevel", GameData.RigDefenderMageDefenseLevel));
		}

		public static void BuildUnitTests()
		{
			Host.Build.Add<Unity3D_TestRunner>(Host.Build.Go("TestRunner"));
		}
	}
}
