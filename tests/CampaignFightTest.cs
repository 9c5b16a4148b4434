using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A campaign fight entered as the player does (the fight NPC's trigger, the popup's attack), with
/// the rig the fight tests share: units put on other cells and rocks laid before the first turn.
/// </summary>
public abstract class CampaignFightTest : HostTest
{
	protected const string Level = "Level_08_Act2_chapter_1";

	protected static BoardEntity Unit(string name)
	{
		return Units.getAllUnits().First(u => u.name == name);
	}

	protected static BoardEntity Current
	{
		get { return Units.getCurrentUnit(); }
	}

	/// <summary>
	/// The level, the hero into the fight trigger, attack; arrange runs once the units stand on the
	/// board, before the first turn. spells: the fight NPC's spells (its inspector list). A saved
	/// attack level (the hero's, e.g. "Paladin") is written before the level loads; onMap runs on
	/// the map before the fight.
	/// </summary>
	protected void EnterFight(System.Action arrange = null, string[] spells = null, string level = Level, string hero = null, int attackLevel = 0, System.Action onMap = null)
	{
		Host.HostSetup.Setup(PrefsFile);
		if (hero != null)
			PlayerPrefs.SetInt(hero + "_Player_AttackLevel", attackLevel);
		Application.LoadLevel(level);
		Run("wait 1");
		onMap?.Invoke();
		GameObject npc = Host.Runner.FindActive("FightNPC");
		if (spells != null)
			Host.Fields.Set(npc.GetComponent<FightPropertiesNPC>(), "availableSpells", spells.Select(s => EffectsDatabase.Instance.getSpell(s)).ToList());
		WalkIntoFight();
		Run("wait 1");
		AttackUntilUnitsSpawned();
		arrange?.Invoke();
		Run("wait 3");
	}

	/// <summary>Attacks from the popup and runs until the units stand on the board, before the first turn.</summary>
	protected void AttackUntilUnitsSpawned()
	{
		Run("click AttackButton");
		for (int i = 0; i < 300 && !UnitsSpawned(); i++)
			Run("frames 1");
		Assert.True(UnitsSpawned(), "the battle did not start");
	}

	static bool UnitsSpawned()
	{
		return BattleMaster.Instance != null && BattleMaster.Instance.UnitsController != null
			&& BattleMaster.Instance.UnitsController.getAllUnits().Count > 0;
	}

	/// <summary>Rig: puts a unit on another cell (its old cell freed).</summary>
	protected static void Place(string name, int x, int y)
	{
		Unit(name).setTilePosition(new Vector2(x, y));
	}

	/// <summary>Rig: rocks on these cells (what the board's randomized elements make of them).</summary>
	protected static void Rocks(params (int x, int y)[] cells)
	{
		foreach (var (x, y) in cells)
			BoardField.Instance.SetNodes(new Vector2(x, y), Vector2.one, BoardNodeState.INACCESSIBLE);
	}

	/// <summary>Skips the player's turns until an enemy unit's turn begins.</summary>
	protected void SkipToEnemy()
	{
		for (int i = 0; i < 10 && (Current.isPlayerUnit() || Current.IsPlayer()); i++)
			Run("click SkipButton\nwait 0.5");
	}

	/// <summary>
	/// Runs until the named unit's turn begins (at most the given seconds), skipping the player's
	/// other units' turns; the output.
	/// </summary>
	protected string RunUntilTurnOf(string name, float seconds = 10f)
	{
		var output = new System.Text.StringBuilder();
		for (int i = 0; i < seconds * 30f && Current != Unit(name); i++)
		{
			if (Current != null && (Current.isPlayerUnit() || Current.IsPlayer()) && Host.Runner.FindActiveOrNull("SkipButton") != null)
				output.Append(Run("click SkipButton"));
			else
				output.Append(Run("frames 1"));
		}
		Assert.Same(Unit(name), Current);
		return output.ToString();
	}
}
