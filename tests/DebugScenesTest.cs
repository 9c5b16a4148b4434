// The first commit's debug scenes, started as the README says: the built-in unit tests, and the
// attack rig, which sets its two units up in the game's unit settings and runs their hit through
// BattleCalculator (the rig keeps no result).
using Host;
using UnityEngine;
using Xunit;

public class DebugScenesTest : HostTest
{
	[Fact]
	public void TheUnitTestsSceneRunsTheBoardHelperTestsAndTheyPass()
	{
		// The host's scene: the runner's Awake runs the suite as the scene loads.
		string log = Start("BuiltInUnitTests");

		Assert.Contains("3 tests run, 0 failed", log);
		Assert.DoesNotContain("Error", log);
	}

	[Fact]
	public void TheAttackRigSetsItsUnitsUpAndRollsTheirHitThroughBattleCalculator()
	{
		Start("AttackTestingRig");
		// The same seed, once drawn from by the rig's Start and once untouched: the calculation's
		// luck rolls are the only draws in this scene.
		Random.seed = 11;
		float untouched = Random.value;
		Random.seed = 11;
		string output = Run("frames 2");

		Assert.DoesNotContain("Error:", output);
		Assert.NotEqual(untouched, Random.value);
		Assert.Equal(GameData.RigAttackerStack, UnitSettings.Instance.getUnitProperties(GameData.RigAttacker).getCurrentStackedUnits());
		Assert.Equal(GameData.RigDefenderStack, UnitSettings.Instance.getUnitProperties(GameData.RigDefender).getCurrentStackedUnits());
	}
}
