using Xunit;

public class BuiltInUnitTestsTest : HostTest
{
	[Fact]
	public void TheUnitTestsSceneRunsTheBoardHelperTestsAndTheyPass()
	{
		// The host's scene: the runner's Awake runs the suite as the scene loads.
		string log = Start("BuiltInUnitTests");

		Assert.Contains("3 tests run, 0 failed", log);
		Assert.DoesNotContain("Error", log);
	}
}
