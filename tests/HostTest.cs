using System;
using System.IO;
using Host;

/// <summary>
/// A test that drives the game as a player would: a fresh start of the host (engine reset, its own
/// PlayerPrefs file), then typed commands through the host's runner.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	protected readonly Runner Runner = new Runner();

	/// <summary>Starts the host at its first scene (or the one named) with this test's prefs file.</summary>
	protected void Start(string scene = null)
	{
		HostSetup.Start(PrefsFile, scene);
	}

	/// <summary>A new start of the host with the same prefs file, as after quitting the game.</summary>
	protected void Restart(string scene = null)
	{
		Start(scene);
	}

	/// <summary>Runs the commands (one a line) and returns all that was printed.</summary>
	protected string Run(string script)
	{
		return Runner.RunCaptured(script);
	}

	public virtual void Dispose()
	{
		File.Delete(PrefsFile);
	}
}
