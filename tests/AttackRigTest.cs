// J19's rig: AttackTesting, placed beside the settings objects, runs its damage calculation through
// BattleCalculator without error (the rig keeps no result and logs nothing of its own).
using UnityEngine;
using Xunit;

public class AttackRigTest : HostTest
{
	[Fact]
	public void RigRunsItsAttackThroughBattleCalculatorWithoutError()
	{
		// The host's rig scene: the settings objects first, then the rig with its inspector values.
		Start("AttackTestingRig");

		// The same seed, once drawn from by the rig's Start and once untouched: the calculation's
		// luck rolls are the only draws in this scene.
		Random.seed = 11;
		float untouched = Random.value;
		Random.seed = 11;
		string output = Run("frames 2");

		Assert.DoesNotContain("Error:", output);
		Assert.NotEqual(untouched, Random.value);
	}
}
