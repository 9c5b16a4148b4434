using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 14: in a campaign fight the enemy side takes its turns by itself once the queue reaches
/// it (act 2's first chapter: the necromancer's 6 skeletons and 3 ghosts against the fight NPC, a
/// mage with 4 and 3 skeletons; the queue runs ghosts, skeletons, the hero, then the enemy bands
/// and their mage).
/// </summary>
public class EnemyTurnTest : CampaignFightTest
{
	[Fact]
	public void TheEnemyBandsWalkTowardTheArmyTheirMageCastsAndTheTurnPassesBack()
	{
		EnterFight(spells: new[] { "Fireball" });
		BoardEntity skeletons = Unit("PlayerUnit_01");
		EnemyMage mage = (EnemyMage)Unit("EnemyMage");
		int hp = skeletons.Properties.HP;

		// The player's three turns skipped: the queue reaches the first enemy band.
		Run("click SkipButton\nwait 0.5\nclick SkipButton\nwait 0.5\nclick SkipButton\nwait 0.5");
		Assert.Same(Unit("EnemyUnit_01"), Current);

		// Both bands walk their two cells toward the player's army, then the mage's Fireball hits
		// the skeletons (its best target) and costs its MP; the ghosts' turn comes round again.
		string output = Run("wait 8\nscreen");
		Assert.Equal(new Vector2(12f, 2f), Unit("EnemyUnit_01").Properties.BoardPosition);
		Assert.Equal(new Vector2(12f, 4f), Unit("EnemyUnit_02").Properties.BoardPosition);
		Assert.Contains("MasterAudio.PlaySound SpellFireball", output);
		Assert.True(skeletons.Properties.HP < hp, "the skeletons' HP stayed " + hp);
		Assert.Equal(10 - 5, mage.MageProperties.MP);
		Assert.Same(Unit("PlayerUnit_02"), Current);
		Assert.Contains("BattleGUI/SkipButton/Label \"Skip\"", output);

		// AISettings' map visualisation is on: the influence map shows the player's strength in
		// blue and the enemy's in red.
		Texture2D map = (Texture2D)BattleMaster.Instance.GetComponent<GUITexture>().texture;
		Assert.True(map.GetPixel(0, 4).b > map.GetPixel(0, 4).r);
		Assert.True(map.GetPixel(14, 11).r > map.GetPixel(14, 11).b);
	}
}

/// <summary>
/// A campaign fight entered as the player does (the fight NPC's trigger, the popup's attack), with
/// the rig the fight tests share: units put on other cells and rocks laid before the first turn.
/// </summary>
public abstract class CampaignFightTest : HostTest
{
	protected const string Level = "Level_08_Act2_chapter_1";

	protected static BoardEntity Unit(string name)
	{
		return BattleMaster.Instance.UnitsController.getAllUnits().First(u => u.name == name);
	}

	protected static BoardEntity Current
	{
		get { return BattleMaster.Instance.UnitsController.getCurrentUnit(); }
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
		GameMaster.Instance.Player.transform.position = npc.transform.position - Vector3.forward * (Host.GameData.FightTriggerRadius - 0.5f);
		Run("wait 1\nclick AttackButton");
		for (int i = 0; i < 300 && !UnitsSpawned(); i++)
			Run("frames 1");
		Assert.True(UnitsSpawned(), "the battle did not start");
		arrange?.Invoke();
		Run("wait 3");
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

	protected static string Num(float v)
	{
		return v.ToString(CultureInfo.InvariantCulture);
	}
}
