using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The prologue's tutorials, played through the host's runner.</summary>
public class TutorialTest : SpellFightTest
{
	public TutorialTest(ITestOutputHelper log) : base(log)
	{
	}

	[Fact]
	public void NewGameWalksThroughTheWalkAndMageTutorialsToTheLevelUpsAndTheCardThenTheHeroWalks()
	{
		// A fresh save, from the main menu: New game, the Intro, then the prologue.
		Start();
		RunLogged("wait 2\nclick NewGame\nwait 25");
		Assert.Equal(Prologue, Application.loadedLevelName);
		// A tap on the ground walks the hero there once the walk tutorial is passed; here it must not.
		RunLogged("tap 300 200\nwait 1");
		Assert.Equal(Vector3.zero, GameMaster.Instance.Player.transform.position);

		// The walk to the tutorial's point ends it, and its end starts the prologue's first fight.
		Random.seed = 5;
		RunLogged("tapat WalkTarget\nwait 8");
		Assert.Null(Host.Runner.FindActiveOrNull("WalkTarget"));
		Assert.Equal(1, PlayerPrefs.GetInt("WalkTutorialPassed"));
		Assert.Equal(GameMaster.GameState.FIGHT, GameMaster.Instance.GetGameState());
		// The hero acts first (the templars, as slow as he is, after him): the mage tutorial starts
		// on the fight's first turn and takes the walk tutorial's blocker over.
		Assert.Same(Hero, BattleMaster.Instance.UnitsController.getCurrentUnit());

		// Only the tutorial's own prompt takes a tap: skipping is blocked.
		string start = RunLogged("tapat SkipButton\nwait 1\nscreen");
		Assert.Contains("Tutorial/ShowSpellbookArrow/Label \"Tap the spellbook to see your spells.\"", start);
		Assert.IsType<PlayerMageTurn>(BattleMaster.Instance.BattleFSM.CurrentBattleState.CurrentTurnState);

		Assert.Contains("Tutorial/ShowPickSpell/Label", RunLogged("tapat OpenSpellbook\nscreen"));
		Assert.Contains("Tutorial/ShowRepeatSpell/Label", RunLogged("tapat PickSpell\nwait 1\nscreen"));
		Assert.Contains("Tutorial/PickTarget/Label", RunLogged(DrawSpell("Fireball") + "\nwait 1\nscreen"));
		Assert.Contains("Tutorial/SpellcastInfo/Label", RunLogged("tapat " + FirstEnemyUnit.name + "/Mesh/Chest\nwait 4\nscreen"));
		Assert.Contains("Tutorial/CastSpeedInfo/Label", RunLogged("tapat SpellcastInfoOK\nscreen"));
		RunLogged("tapat CastSpeedInfoOK\nwait 2");

		// The rest of the fight by taps: the templars strike the necromancer down; at each of his
		// turns the hero is asked to cast on his own, and skips.
		bool askedToCast = false;
		for (int i = 0; i < 40 && Host.Runner.FindActiveOrNull("DoneFightButton") == null; i++)
		{
			BoardEntity current = BattleMaster.Instance.UnitsController.getCurrentUnit();
			if (current != null && current.isPlayerUnit())
				StrikeOrApproach(current, BattleMaster.Instance.UnitsController.getEnemyUnits().First(e => e.isAlive()));
			else if (current == Hero && Host.Runner.FindActiveOrNull("CastOwnSpellOK") != null)
			{
				askedToCast = true;
				RunLogged("tapat CastOwnSpellOK\nwait 1\ntapat SkipButton");
			}
			RunLogged("wait 1.5");
		}
		Assert.True(askedToCast, "the hero was never asked to cast on his own");
		RunLogged("tapat DoneFightButton\nwait 3");
		int level = PlayerData.Instance.Stats.Level;
		Assert.Equal(Host.GameData.XpPerLevel[level - 1], PlayerData.Instance.Stats.XP);
		Assert.Equal(1, PlayerPrefs.GetInt(TutorialController.TUTORIAL_PLAYED));

		// A level-up popup a level gained (the fight's XP, then the tutorial's level), one after another;
		// the card's prompt once the last is closed. Behind them, the peasants the fight gave.
		for (int gained = 1; gained <= level; gained++)
		{
			string popup = RunLogged("screen");
			Assert.Contains("GameGUI/Popup/Header \"Level up! You are now level " + gained + ".\"", popup);
			Assert.DoesNotContain("Tutorial/ShowOpenCharacterCard", popup);
			RunLogged("tapat GameGUI/Popup/Close\nwait 1");
		}
		string cardPrompt = RunLogged("screen");
		Assert.Contains("Tutorial/ShowOpenCharacterCard/Label", cardPrompt);
		Assert.Contains("UnlockedPopup/Header \"2 x Peasant joined your army.\"", cardPrompt);
		Assert.Equal(2, PlayerData.Instance.Units.Single(u => u.Name == "Pesant").StackedUnits);
		string card = RunLogged("tapat CharacterCardButton\nwait 1\nscreen");
		Assert.Contains("CharacterCard/HeroCard/HeroTab/Level \"" + level + "\"", card);
		Assert.Contains("Tutorial/StatsInfo/Label", card);
		RunLogged("tapat MagicPlus\nwait 1\ntapat UnlockedPopup/Close\nwait 1");
		Assert.False(GameGUIController.Instance.Tutorial.IsInTutorial());
		Assert.Null(Host.Runner.FindActiveOrNull("CharacterCard"));

		// The HUD and the taps are the player's again: the hero walks across the won fight's place.
		Assert.NotNull(Host.Runner.FindActiveOrNull("HUD"));
		Vector3 beyond = new Vector3(5f, 0f, 5f);
		RunLogged("tap " + At(Camera.main.WorldToScreenPoint(beyond)) + "\nwait 4");
		Assert.Equal(GameMaster.GameState.WORLD_MAP, GameMaster.Instance.GetGameState());
		Assert.True((GameMaster.Instance.Player.transform.position - beyond).magnitude < 1f, "the hero is at " + GameMaster.Instance.Player.transform.position);
	}

	/// <summary>
	/// The army fight tutorial with the peasants the walk tutorial's fight gave, and what 50 gold buys
	/// at the stall: nothing (the hero takes the shot step with a spell), or a peasant, then
	/// crossbowmen, who stand third down the first column.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ArmyFightTutorialTakesTheMoveShotAndAttackStepsEachByItsTap(bool bought)
	{
		EnterPrologueFight(new string[0], beforeFight: () =>
		{
			PlayerData.Instance.addUnit(Host.GameData.WalkTutorialReward.type.ToString(), Host.GameData.WalkTutorialReward.stack);
			if (bought)
			{
				PlayerData.Instance.addUnit(BoardEntityType.Pesant.ToString(), 1);
				PlayerData.Instance.addUnit(BoardEntityType.Crossbowman.ToString(), 2);
			}
		}, npc: "TutorialFightNPC");
		BoardEntity unit = BattleMaster.Instance.UnitsController.getCurrentUnit();
		Assert.Equal(BoardEntityType.Pesant, unit.Properties.Type);

		string move = RunLogged("click SkipButton\nwait 1\nscreen");
		Assert.Contains("Tutorial2/MoveActionLabel/Label \"Tap a tile to move your unit.\"", move);
		Assert.Contains("Tutorial2/Arrows/Arrow(Clone)/Sprite Tutorial_Arrow", move);
		Assert.Same(unit, BattleMaster.Instance.UnitsController.getCurrentUnit());

		// The arrow's tile: MovePoints - 1 columns ahead, a row up; the arrow stands on screen where
		// the tile's right half is.
		Vector2 to = unit.Properties.BoardPosition + new Vector2(unit.Properties.MovePoints - 1, 1f);
		Vector3 tile = Camera.main.WorldToScreenPoint(BoardField.Instance.TryGetNodeAt(to).WorldPosition);
		Vector3 aimed = Camera.main.WorldToScreenPoint(BoardField.Instance.TryGetNodeAt(to).WorldPosition + new Vector3(0.5f, 0f, 0f));
		Vector3 arrow = Host.Runner.ScreenPointOf(Host.Runner.FindActive("Tutorial2/Arrows/Arrow(Clone)"));
		Assert.True(Vector2.Distance(arrow, aimed) < 1f, "the arrow is at " + arrow + ", its tile at " + aimed);
		string shot = RunLogged("tap " + At(tile) + "\nwait 4\nscreen");

		Assert.Equal(to, unit.Properties.BoardPosition);
		Assert.DoesNotContain("Tutorial2/MoveActionLabel", shot);
		Assert.Contains("Tutorial2/ShotActionLabel/Label \"Tap an enemy to shoot at it.\"", shot);
		int arrows = shot.Split('\n').Count(l => l.Contains("Tutorial2/Arrows/Arrow(Clone)/Sprite"));
		Assert.Equal(BattleMaster.Instance.UnitsController.getEnemyUnits().Count, arrows);

		// The second to act shoots as asked: the crossbowmen (the tiles are blocked: no walking off),
		// or the hero, whose spell strikes from where he stands. The arrows and the label go.
		BoardEntity shooter = BattleMaster.Instance.UnitsController.getCurrentUnit();
		BoardEntity target = BattleMaster.Instance.UnitsController.getEnemyUnits().Last();
		if (bought)
		{
			Assert.Equal(BoardEntityType.Crossbowman, shooter.Properties.Type);
			Vector2 stand = shooter.Properties.BoardPosition;
			Vector3 free = Camera.main.WorldToScreenPoint(BoardField.Instance.TryGetNodeAt(stand + new Vector2(1f, 0f)).WorldPosition);
			RunLogged("tap " + At(free) + "\nwait 3");
			Assert.Equal(stand, shooter.Properties.BoardPosition);
		}
		else
		{
			Assert.Same(Hero, shooter);
			RunLogged("click SpellsButton\nwait 1\nclick SpellSlots/Slot1\nwait 1\n" + DrawSpell("Fireball") + "\nwait 1");
		}
		string after = RunLogged("tapat " + target.name + "/Mesh/Chest\nwait 4\nscreen");
		Assert.DoesNotContain("Tutorial2/ShotActionLabel", after);
		Assert.DoesNotContain("Tutorial2/Arrows/Arrow(Clone)/Sprite", after);

		// Play goes on (the peasants close in, the others wait) until a foe is in the peasants' reach:
		// the attack step points at it, then asks for the side to strike from; that strike ends the tutorial.
		for (int i = 0; i < 30; i++)
		{
			RunLogged("wait 1.5");
			if (Host.Runner.FindActiveOrNull("Tutorial2/AttackActionLabel") != null)
				break;
			BoardEntity current = BattleMaster.Instance.UnitsController.getCurrentUnit();
			if (current == unit)
				StrikeOrApproach(unit, BattleMaster.Instance.UnitsController.getEnemyUnits().Where(e => e.isAlive()).OrderBy(e => Vector2.Distance(e.Properties.BoardPosition, unit.Properties.BoardPosition)).First());
			else if (current != null && (current.isPlayerUnit() || current == Hero))
				RunLogged("click SkipButton");
		}
		Assert.Contains("Tutorial2/AttackActionLabel/Label \"Tap an enemy to attack it.\"", RunLogged("screen"));
		BoardEntity foe = BattleCalculator.GetAllFoesWithinReach(unit, BoardField.Instance.GetWalkableArea(unit)).First();
		string strike = RunLogged("tapat " + foe.name + "/Mesh/Chest\nframes 1\nscreen");
		Assert.DoesNotContain("Tutorial2/AttackActionLabel", strike);
		if (!unit.IsMoving())
		{
			// Sides to strike from are offered: the tutorial asks for one, and the unit walks there
			// (a tap counts a second after the foe's).
			Assert.Contains("Tutorial2/ChooseAttackArrowActionLabel/Label \"Choose the side to attack from.\"", strike);
			RunLogged("wait 1.2\ntap " + At(CellOnScreen(ArrowedSideOf(foe))));
		}
		RunLogged("wait 3");
		Assert.Null(Host.Runner.FindActiveOrNull("Tutorial2"));
	}

	[Theory]
	[InlineData("CardsBookmark", "CardTutorial")]
	[InlineData("UseSpecialButton", "SpecialUnitAbilityTutorial")]
	public void ButtonTutorialPulsesItsButtonUntilItIsPressedOnce(string button, string pref)
	{
		EnterPrologueFight(new string[0], new[] { "Plague" }, beforeFight: () =>
		{
			PlayerData.Instance.Stats.CurrentStatPoints = 1;
			PlayerData.Instance.Stats.IncrementStat(HeroCardModel.MageStat.ATTACK);   // the peasants' special needs attack level 1
			PlayerData.Instance.addUnit(BoardEntityType.Pesant.ToString(), 5);         // bought at the stall, they act first
		});
		if (button == "CardsBookmark")
		{
			PlayOnToHeroTurn();
			RunLogged("click SpellsButton\nwait 1");
		}
		TweenScale pulse = Host.Runner.FindActive(button).GetComponent<TweenScale>();
		Assert.True(pulse.enabled && pulse.style == UITweener.Style.PingPong, "the button pulses");
		Assert.Equal(0, PlayerPrefs.GetInt(pref));

		RunLogged("click " + button + "\nwait 2");

		// Done for good: saved, and the tutorial is gone, so no later fight pulses the button.
		Assert.Equal(1, PlayerPrefs.GetInt(pref));
		Assert.Null(Host.Runner.FindActive("Tutorials").transform.Find(pref).GetComponent<MonoBehaviour>());
	}
}
