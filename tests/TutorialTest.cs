using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Issue 23: the prologue's tutorials, played through the host's runner.</summary>
public class TutorialTest : HostTest
{
	const string Prologue = "Level_04_Prologue";
	readonly ITestOutputHelper log;

	public TutorialTest(ITestOutputHelper log)
	{
		this.log = log;
	}

	string RunLogged(string script)
	{
		string output = Run(script);
		log.WriteLine(output);
		return output;
	}

	[Fact]
	public void WalkTutorialBlocksFreeWalkingAndEndsWhenTheHeroReachesItsPoint()
	{
		Start(Prologue);
		// A tap on the ground walks the hero there once the tutorial is passed; here it must not.
		RunLogged("wait 3\ntap 300 200\nwait 1");
		Assert.Equal(Vector3.zero, GameMaster.Instance.Player.transform.position);

		RunLogged("tapat WalkTarget\nwait 3");

		Assert.Null(Host.Runner.FindActiveOrNull("WalkTarget"));
		Assert.Equal(1, PlayerPrefs.GetInt("WalkTutorialPassed"));
		Assert.True((GameMaster.Instance.Player.transform.position - new Vector3(3f, 0f, 3f)).magnitude < 1f);
	}
}
