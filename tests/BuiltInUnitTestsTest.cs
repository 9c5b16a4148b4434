using System.IO;
using UnityEngine;
using Xunit;

public class BuiltInUnitTestsTest
{
	[Fact]
	public void TestRunnerAwakeRunsTheBoardHelperTestsAndTheyPass()
	{
		Engine.Reset();
		var log = new StringWriter();
		var previous = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			new GameObject("TestRunner").AddComponent<Unity3D_TestRunner>();
		}
		finally
		{
			System.Console.SetOut(previous);
		}
		Assert.Contains("3 tests run, 0 failed", log.ToString());
		Assert.DoesNotContain("Error", log.ToString());
	}
}
