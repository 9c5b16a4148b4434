using System.IO;
using Xunit;

public class BuiltInUnitTestsTest : HostTest
{
	[Fact]
	public void TheUnitTestsSceneRunsTheBoardHelperTestsAndTheyPass()
	{
		var log = new StringWriter();
		var previous = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			// The host's scene: the runner's Awake runs the suite as the scene loads.
			Start("BuiltInUnitTests");
		}
		finally
		{
			System.Console.SetOut(previous);
		}
		Assert.Contains("3 tests run, 0 failed", log.ToString());
		Assert.DoesNotContain("Error", log.ToString());
	}
}
