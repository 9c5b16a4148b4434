using System;
using System.IO;
using Host;
using UnityEngine;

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

	/// <summary>Two fingers down at a0 and b0, moved to a1 and b1 over ten frames, then lifted (the runner drives one finger).</summary>
	protected static void TwoFingers(Vector2 a0, Vector2 b0, Vector2 a1, Vector2 b1)
	{
		const int steps = 10;
		for (int i = 0; i <= steps; i++)
		{
			float t = (float)i / steps;
			TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Input.SetTouches(new Touch(0, Vector2.Lerp(a0, a1, t), phase), new Touch(1, Vector2.Lerp(b0, b1, t), phase));
			Engine.Step();
		}
		Input.SetTouches(new Touch(0, a1, TouchPhase.Ended), new Touch(1, b1, TouchPhase.Ended));
		Engine.Step();
	}

	public virtual void Dispose()
	{
		File.Delete(PrefsFile);
	}
}
