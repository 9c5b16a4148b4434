// The hot-seat battle from the main menu (both sides played by hand, the win, done back to
// the menu, the profile untouched) and the test fight FightTests starts (the enemy side played by the AI).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HotSeatTest : HostTest
{
	/// <summary>
	/// One turn as the players at the table play it: player 1's death angels tap a foe (player 2's
	/// units first, then its mage) and strike it when in reach, else fly to the lit cell nearest to
	/// it; every other unit and both mages skip.
	/// </summary>
	void PlayTurn()
	{
		BoardEntity current = Units.getCurrentUnit();
		if (!(current is DeathAngel && current.isPlayerUnit()))
		{
			Run("click SkipButton\nwait 1.5");
			return;
		}
		List<BoardEntity> foes = Units.getEnemyUnits().Where(e => e.isAlive()).ToList();
		if (foes.Count == 0)
		{
			Run("wait 1");
			return;
		}
		BoardEntity target = foes.FirstOrDefault(e => !(e is Mage)) ?? foes.First();
		StrikeOrApproach(current, target);
		Run("wait 3");
	}

	[Fact]
	public void HotSeatBothSidesPlayByHandTheWinnerSeesTheResultsAndDoneReturnsToTheMenuProfileUntouched()
	{
		// A saved paladin with some XP and an army.
		File.WriteAllText(PrefsFile, "i\tPaladin_Player_XP\t150\ni\tPaladin_Player_Level\t1\ni\tPaladin_PlayerUnits_Total\t1\n"
			+ "s\tPaladin_PlayerUnits_Unit_01\tPesant\ni\tPaladin_PlayerUnits_UnitStacked_01\t5\n");
		Start();
		Run("wait 2");

		string fight = Run("click HotSeat\nwait 8\nscreen");
		Assert.Contains("scene TestScene_Multiplayer", fight);
		Assert.Contains("state FIGHT", fight);
		// No exception at the start, and no Retreat: a hot seat has no world to retreat to.
		Assert.DoesNotContain("Exception", fight);
		Assert.DoesNotContain("UndoFightButton", fight);
		Assert.Contains("UnitQueue/QueueSlot1/Unit Portrait_Ghost", fight);

		// Player 2's ghost moves first and nobody plays it but the player at the table: it waits.
		BoardEntity ghost = Units.getCurrentUnit();
		Assert.Equal("EnemyUnit_01", ghost.name);
		Run("wait 5");
		Assert.Same(ghost, Units.getCurrentUnit());
		Assert.Equal(new Vector2(14f, 3f), ghost.Properties.BoardPosition);

		Random.seed = 5;
		bool enemyMageTurnShown = false, cardsShown = false;
		for (int i = 0; i < 60 && !ResultsShown(); i++)
		{
			if (Units.getCurrentUnit() is EnemyMage)
				enemyMageTurnShown |= Run("screen").Contains("BattleGUI/Message \"Your turn: draw a spell or use a card.\"");
			if (Units.getCurrentUnit() is PlayerMage && !cardsShown)
			{
				// Player 1's mage: its side's card is in the book's cards tab.
				string cards = Run("click SpellsButton\nclick CardsBookmark\nscreen\nclick CloseBookButton");
				Assert.Contains("CardSlots/Slot1/StrengthCard/Name \"Strength\"", cards);
				cardsShown = true;
			}
			PlayTurn();
		}
		// Player 2's mage got a player's mage turn too.
		Assert.True(enemyMageTurnShown, "player 2's mage never got a player's turn");
		Assert.True(cardsShown);
		string results = Run("wait 5\nscreen");
		Assert.Contains("BattleResults/DoneFightButton", results);
		Assert.Contains("BattleResults/Star1 Star", results);

		string menu = Run("click DoneFightButton\nwait 8\nscreen");
		Assert.Contains("scene Level_02_MainMenu", menu);
		Assert.Contains("state MENU", menu);
		Assert.False(GameMaster.Instance.HotSeats);
		Assert.Equal(150, PlayerPrefs.GetInt("Paladin_Player_XP"));
	}

	[Fact]
	public void WhenPlayer2WinsTheHotSeatEndsAndItsFlagIsCleared()
	{
		File.WriteAllText(PrefsFile, "i\tPaladin_Player_XP\t150\n");
		Start();
		Run("wait 2\nclick HotSeat\nwait 8");
		// Rig: player 1's side falls (a fight won by player 2's lone ghost would take minutes).
		foreach (BoardEntity unit in Units.getAllUnits().Where(u => u.isPlayerSide()).ToList())
			unit.performHit(unit.Properties.HP);

		// The loss path loads GameMaster's level to load (the host's default play point), not in hot-seat mode.
		string after = Run("click SkipButton\nwait 10\nscreen");
		Assert.DoesNotContain("scene TestScene_Multiplayer", after);
		Assert.Contains("state WORLD_MAP", after);
		Assert.False(GameMaster.Instance.HotSeats);
		Assert.Equal(150, PlayerPrefs.GetInt("Paladin_Player_XP"));
	}

	[Fact]
	public void TheTestFightStartsTheSameSceneWithTheEnemySidePlayedByTheAI()
	{
		Start();
		// The main menu's debug button.
		string fight = Run("wait 2\ntapat TestFightButton\nwait 8\nscreen");
		Assert.Contains("scene TestScene_Multiplayer", fight);
		Assert.Contains("state FIGHT", fight);
		Assert.DoesNotContain("Exception", fight);
		Assert.True(GameMaster.Instance.TestGame);
		Assert.False(GameMaster.Instance.HotSeats);

		// The player's templars and mage skip; the skeletons then walk on their own.
		BoardEntity skeletons = Units.getEnemyUnits().First(e => e is Undead);
		Vector2 start = skeletons.Properties.BoardPosition;
		for (int i = 0; i < 6 && !(Units.getCurrentUnit().isEnemySide()); i++)
			Run("click SkipButton\nwait 1.5");
		Run("wait 6");
		Assert.NotEqual(start, skeletons.Properties.BoardPosition);
	}

	[Fact]
	public void ThePauseButtonInTheHotSeatPausesTheBattleAndResumeGivesPlayer2ItsSkipBack()
	{
		Start();
		Run("wait 2\nclick HotSeat\nwait 8");

		// A hot seat has no hero on a map: the pause still freezes the board and opens the menu.
		string paused = Run("click PauseButton\nscreen");
		Assert.DoesNotContain("Exception", paused);
		Assert.True(GameMaster.Instance.IsPaused);
		Assert.Contains("GameGUI/PauseGUI/Resume", paused);
		Assert.DoesNotContain("GameGUI/BattleGUI/", paused);
		Assert.All(Units.getAllUnits(), u => Assert.False(u.IsMovementEnabled(), u.name + " still moves"));

		// Player 2's ghost has the turn: the skip comes back with the battle GUI.
		Assert.Contains("GameGUI/BattleGUI/SkipButton", Run("click Resume\nwait 1\nscreen"));
		Assert.False(GameMaster.Instance.IsPaused);
	}
}
