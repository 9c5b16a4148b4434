// The end of a campaign fight, won (results, XP and level, army and cards written back, the
// way back to the map, the fight NPC's outcomes with their popups, the save, the achievements as hits
// land), retried from the results screen, and lost (the level reloads). The level's fight NPC gets a weak (or
// overwhelming) enemy, so that the fight is decided by attacks within a few turns.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class BattleEndTest : HostTest
{
	/// <summary>The weak enemy the win tests give the level's fight NPC: a lone, frail necromancer.</summary>
	static readonly GameData.FightSide WeakFightNPC = new GameData.FightSide
	{
		Mage = BoardEntityType.EnemyMage,
		MageLevel = 1,
		MageHP = 8,
	};

	/// <summary>The overwhelming enemy the loss test gives it: a necromancer with a host of ghosts.</summary>
	static readonly GameData.FightSide StrongFightNPC = new GameData.FightSide
	{
		Mage = BoardEntityType.EnemyMage,
		MageLevel = 1,
		Units = { (BoardEntityType.Ghost, 10) },
	};

	// The level's fight NPC as built, kept while a test gives it another enemy.
	readonly GameData.FightSide levelFight = new GameData.FightSide();

	void WithEnemy(GameData.FightSide enemy)
	{
		Copy(GameData.LevelFightNPC, levelFight);
		Copy(enemy, GameData.LevelFightNPC);
	}

	static void Copy(GameData.FightSide from, GameData.FightSide to)
	{
		foreach (var f in typeof(GameData.FightSide).GetFields())
			f.SetValue(to, f.GetValue(from));
	}

	public override void Dispose()
	{
		if (levelFight.Mage != BoardEntityType.Undefined)
			Copy(levelFight, GameData.LevelFightNPC);
		base.Dispose();
	}

	/// <summary>The level; the hero steps into the fight trigger, the popup opens, attack. Returns where the hero stood.</summary>
	Vector3 EnterFight(string level)
	{
		Start(level);
		Run("wait 1");
		WalkIntoFight(Vector3.right);
		Run("wait 1");
		Vector3 stood = GameMaster.Instance.Player.transform.position;
		Run("click AttackButton\nwait 4");
		Assert.Equal(GameMaster.GameState.FIGHT, GameMaster.Instance.GetGameState());
		Random.seed = 3;
		return stood;
	}

	/// <summary>
	/// One turn as the player plays it: his units tap the nearest foe (units first, then the mage)
	/// and strike it when in reach, else walk to the lit cell nearest to it; his mage skips; the
	/// enemy's turns are the AI's.
	/// </summary>
	string PlayTurn(bool attack)
	{
		BoardEntity current = Units.getCurrentUnit();
		if (current == null || current.isEnemySide())
			return Run("wait 1");
		List<BoardEntity> foes = Units.getEnemyUnits().Where(e => e.isAlive()).ToList();
		if (current.IsPlayer() || !attack || foes.Count == 0)
			return Run("click SkipButton\nwait 1");
		Vector2 from = current.Properties.BoardPosition;
		BoardEntity target = foes.Where(e => !(e is Mage)).OrderBy(e => Vector2.Distance(e.Properties.BoardPosition, from)).FirstOrDefault() ?? foes.First();
		return StrikeOrApproach(current, target) + Run("wait 2.5");
	}

	/// <summary>Plays turns, attacking, until the results show (at most 60 turns); the output.</summary>
	string FightToTheResults()
	{
		string fight = "";
		for (int i = 0; i < 60 && !ResultsShown(); i++)
			fight += PlayTurn(true);
		return fight;
	}

	[Fact]
	public void AWonFightShowsTheResultsThenDoneGivesXpArmyCardsAndOutcomesBackOnTheMapAndSaves()
	{
		// Act 2: the necromancer with 6 skeletons and 3 ghosts, against a lone, frail necromancer.
		WithEnemy(WeakFightNPC);
		Vector3 stood = EnterFight("Level_08_Act2_chapter_1");
		string fight = FightToTheResults();
		// Achievements are reported as the hits land.
		Assert.Contains("Social.ReportProgress com.weldedex.achievement.Deal_Damage_More_Than_300", fight);
		Assert.Contains("Social.ReportProgress com.weldedex.achievement.Kill_At_Least_1000_Enemy_Units 0.1", fight);

		// No losses: three stars; the mage's 20 XP times 10 reach level 1.
		string results = Run("wait 5\nscreen");
		Assert.Contains("BattleResults/XP \"200\"", results);
		Assert.Contains("BattleResults/Level \"1\"", results);
		Assert.Contains("BattleResults/Star3 Star", results);
		Assert.Equal(0, PlayerData.Instance.Stats.XP);

		string back = Run("click DoneFightButton\nwait 6\nscreen");
		// Back on the map (the villager's thanks under way), the arena off.
		Assert.Contains("state DIALOGUE", back);
		Assert.DoesNotContain("BattleGUI/", back);
		Assert.False(CampaignLevelScene.LastArena.Battle.activeInHierarchy);
		Assert.True(Vector3.Distance(stood, GameMaster.Instance.Player.transform.position) < 0.5f,
			"the hero is back at " + GameMaster.Instance.Player.transform.position + ", not where it stood, " + stood);
		Assert.Equal(stood.y, GameMaster.Instance.Player.transform.position.y, 2);
		// XP, level and its stat points, the surviving army with the outcome's 2 skeletons: saved.
		Assert.Equal(200, PlayerPrefs.GetInt("Mage_Player_XP"));
		Assert.Equal(1, PlayerPrefs.GetInt("Mage_Player_Level"));
		Assert.Equal(2, PlayerPrefs.GetInt("Mage_Player_StatPoints"));
		Assert.Equal("Undead", PlayerPrefs.GetString("Mage_PlayerUnits_Unit_01"));
		Assert.Equal(8, PlayerPrefs.GetInt("Mage_PlayerUnits_UnitStacked_01"));
		Assert.Equal(3, PlayerPrefs.GetInt("Mage_PlayerUnits_UnitStacked_02"));
		// The outcomes: the treasure shows, the banner is gone, the villager's thanks and the popups.
		Assert.NotNull(Runner.FindActiveOrNull(GameData.FightRewardObject));
		Assert.Null(Runner.FindActiveOrNull(GameData.FightRemovedObject));
		Assert.Contains("DialoguesGUI/TextSmall/Label \"You broke their band! The village is safe, thanks to you.\"", back);
		Assert.Contains("UnlockedPopup/Header \"The way onward is open!\"", back);
		Assert.Contains("GameGUI/Popup/Header \"Level up! You are now level 1.\"", back);
		Assert.Contains("state WORLD_MAP", Run("click Next\nscreen"));
		// Taps on the popups' close button: the level-up in front goes first, then the unlocks.
		string levelUpClosed = Run("tapat UnlockedPopup/Close\nscreen");
		Assert.DoesNotContain("GameGUI/Popup/Header", levelUpClosed);
		Assert.Contains("UnlockedPopup/Header \"The way onward is open!\"", levelUpClosed);
		Assert.Contains("UnlockedPopup/Header \"2 x Skeleton joined your army.\"", Run("tapat UnlockedPopup/Close\nscreen"));
		Assert.Contains("UnlockedPopup/Header \"New card: Tactics\"", Run("tapat UnlockedPopup/Close\nscreen"));
		// The last popup closed: on to the next level, the card saved on the way.
		Assert.Contains("scene Level_09_Act2_chapter_2", Run("tapat UnlockedPopup/Close\nwait 6\nscreen"));
		Assert.Equal("ArrangeUnits_0", PlayerPrefs.GetString("Mage_PlayerCards_01"));

		// The card won: the hero arranges his units before the next level's fight.
		WalkIntoFight();
		Run("wait 1\nclick AttackButton\nwait 4");
		Assert.IsType<ArrangeUnitsState>(BattleMaster.Instance.BattleFSM.CurrentBattleState);
		Assert.Contains("BattleGUI/NextArrangeUnitButton", Run("screen"));
	}

	[Fact]
	public void RetryOnTheResultsScreenSetsTheSameFightUpAgain()
	{
		WithEnemy(WeakFightNPC);
		EnterFight("Level_08_Act2_chapter_1");
		BoardEntity mage = Units.getEnemyUnits().Single();
		Vector2 mageAt = mage.Properties.BoardPosition;
		FightToTheResults();
		Assert.Contains("BattleResults/RetryButton", Run("wait 5\nscreen"));

		// The same fight from its start: the enemy mage whole on its cell, the ghosts' turn first.
		Run("click RetryButton\nwait 4");
		Assert.Equal(GameMaster.GameState.FIGHT, GameMaster.Instance.GetGameState());
		Assert.IsType<InBattleState>(BattleMaster.Instance.BattleFSM.CurrentBattleState);
		BoardEntity again = Units.getEnemyUnits().Single();
		Assert.Equal(WeakFightNPC.MageHP, again.Properties.HP);
		Assert.Equal(mageAt, again.Properties.BoardPosition);
		Assert.Equal("PlayerUnit_02", Units.getCurrentUnit().name);
		Assert.Equal(0, PlayerData.Instance.Stats.XP);
	}

	[Fact]
	public void AWonFightOverMoreBandsThanTheResultsHasSlotsListsAsManyAsFit()
	{
		// The frail necromancer with five bands of one skeleton, which fall at once.
		var fiveBands = new GameData.FightSide { Mage = BoardEntityType.EnemyMage, MageLevel = 1, MageHP = 8 };
		for (int i = 0; i < 5; i++)
			fiveBands.Units.Add((BoardEntityType.Undead, 1));
		WithEnemy(fiveBands);
		EnterFight("Level_08_Act2_chapter_1");
		foreach (BoardEntity band in Units.getEnemyUnits().Where(u => !(u is Mage)).ToList())
			band.performHit(band.Properties.HP);
		FightToTheResults();

		string results = Run("wait 5\nscreen");
		Assert.Contains("BattleResults/UnitDefeated4/Stack \"1\"", results);
		Assert.Contains("BattleResults/DoneFightButton", results);
	}

	[Fact]
	public void ALostFightReloadsTheLevel()
	{
		// Act 1's second chapter: the paladin alone, against a host of ghosts; he only skips.
		WithEnemy(StrongFightNPC);
		EnterFight("Level_06_Act1_chapter_2");
		for (int i = 0; i < 40 && Application.loadedLevelName != "Level_03_SceneLoader"; i++)
			PlayTurn(false);
		Assert.Equal("Level_03_SceneLoader", Application.loadedLevelName);
		Assert.Null(Runner.FindActiveOrNull("BattleResults"));

		string reloaded = Run("wait 6\nscreen");
		Assert.Contains("scene Level_06_Act1_chapter_2", reloaded);
		Assert.Contains("state WORLD_MAP", reloaded);
		Assert.NotNull(Runner.FindActiveOrNull("FightNPC"));
		Assert.Equal(0, PlayerData.Instance.Stats.XP);
	}
}
