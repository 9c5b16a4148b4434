using System;
using System.IO;
using System.Linq;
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

	/// <summary>Every test rolls from the same seed (a campaign fight's obstacles are laid by a roll).</summary>
	protected HostTest()
	{
		UnityEngine.Random.seed = 1;
	}

	/// <summary>Starts the host at its first scene (or the one named) with this test's prefs file; returns what the start printed.</summary>
	protected string Start(string scene = null)
	{
		TextWriter before = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			HostSetup.Start(PrefsFile, scene);
		}
		finally
		{
			Console.SetOut(before);
		}
		return log.ToString();
	}

	/// <summary>A new start of the host with the same prefs file, as after quitting the game.</summary>
	protected string Restart(string scene = null)
	{
		return Start(scene);
	}

	/// <summary>Runs the commands (one a line) and returns all that was printed.</summary>
	protected string Run(string script)
	{
		return Runner.RunCaptured(script);
	}

	/// <summary>The text of the active NGUI label at that path.</summary>
	protected static string Label(string path)
	{
		return Host.Runner.FindActive(path).GetComponent<UILabel>().text;
	}

	/// <summary>Sets the hero's gold to that amount.</summary>
	protected static void SetGold(int gold)
	{
		PlayerData.Instance.addGold(gold - PlayerData.Instance.Stats.Gold);
	}

	/// <summary>A number as the runner's commands take it.</summary>
	protected static string Num(float v)
	{
		return v.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>A screen point as the runner's `tap` and `draw` take it: "x y".</summary>
	protected static string At(Vector3 p)
	{
		return Num(p.x) + " " + Num(p.y);
	}

	/// <summary>A board cell's screen point through the main (fight) camera.</summary>
	protected static Vector3 CellOnScreen(Vector2 cell)
	{
		return Camera.main.WorldToScreenPoint(BoardHelper.GridToWorldPosition(cell));
	}

	/// <summary>A tap on a board cell, where the main (fight) camera shows it.</summary>
	protected string TapCell(int x, int y)
	{
		return Run("tap " + At(CellOnScreen(new Vector2(x, y))));
	}

	/// <summary>The fight's units (BattleMaster's).</summary>
	protected static BoardUnitsController Units { get { return BattleMaster.Instance.UnitsController; } }

	/// <summary>Whether the fight's results screen shows.</summary>
	protected static bool ResultsShown()
	{
		return Host.Runner.FindActiveOrNull("BattleResults") != null;
	}

	/// <summary>
	/// The hero steps into the level's fight trigger, just inside its edge on the given side of the
	/// fight NPC (the start point's side, -z, unless named); triggers fire on the next frame.
	/// </summary>
	protected static void WalkIntoFight(Vector3? side = null)
	{
		GameObject npc = Host.Runner.FindActive("FightNPC");
		GameMaster.Instance.Player.transform.position = npc.transform.position + (side ?? Vector3.back) * (Host.GameData.FightTriggerRadius - 0.5f);
	}

	/// <summary>
	/// The current unit in a fight taps the foe and strikes it when in reach (when sides to strike
	/// from are offered, from the first arrowed cell next to it), else walks to the lit cell nearest
	/// to it; the output.
	/// </summary>
	protected string StrikeOrApproach(BoardEntity current, BoardEntity target)
	{
		Vector2 from = current.Properties.BoardPosition;
		string output = Run("tapat " + target.name + "/Mesh/Chest\nwait 1.2");
		if (Host.Runner.FindActiveOrNull("CancelAttackButton") != null)
		{
			// Sides to strike from are offered: the first arrowed cell next to the foe.
			output += Run("tap " + At(CellOnScreen(ArrowedSideOf(target))));
		}
		else if (Units.getCurrentUnit() == current && current.Properties.BoardPosition == from && !current.IsMoving())
		{
			Vector2 goal = target.Properties.BoardPosition;
			BoardNode cell = BoardField.Instance.GetWalkableArea(current).OrderBy(n => Vector2.Distance(new Vector2(n.X, n.Y), goal)).First();
			output += Run("tap " + At(CellOnScreen(new Vector2(cell.X, cell.Y))));
		}
		return output;
	}

	/// <summary>The first cell beside the foe that an attack arrow marks (a side to strike it from).</summary>
	protected static Vector2 ArrowedSideOf(BoardEntity target)
	{
		Vector2 at = target.Properties.BoardPosition;
		return new[] { new Vector2(-1f, 0f), new Vector2(0f, -1f), new Vector2(0f, 1f), new Vector2(1f, 0f) }.Select(d => at + d)
			.First(c => BoardAttackArrows.Instance.tileHasArrow((int)c.x, (int)c.y));
	}

	public virtual void Dispose()
	{
		File.Delete(PrefsFile);
	}
}
