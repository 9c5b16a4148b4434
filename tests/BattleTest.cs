using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enter a fight through the battle popup, the battle's set-up, arranging units and the
/// player's turns, driven through the host's runner in a campaign level (act 2's first chapter: the
/// necromancer with 6 skeletons and 3 ghosts against the level's fight NPC, a mage with 4 and 3
/// skeletons).
/// </summary>
public class BattleTest : CampaignFightTest
{
	[Fact]
	public void TheTriggerOpensThePopupRetreatPushesTheHeroBackAttackStartsTheFight()
	{
		Start(Level);
		Run("wait 1");
		// A tap on the ground inside the trigger's edge: the hero walks there (around the map's
		// cutscene trigger on the straight way).
		Vector3 target = Camera.main.WorldToScreenPoint(Host.GameData.FightTriggerCentre + new Vector3(2.8f, 0f, -0.5f));
		string popup = Run("tap " + Num(target.x) + " " + Num(target.y) + "\nwait 6\nscreen");
		Assert.Contains("state FIGHT_POPUP", popup);
		Assert.Contains("BattlePopup/Mage/Portrait Portrait_EnemyMage", popup);
		Assert.Contains("BattlePopup/Mage/Level \"1\"", popup);
		Assert.Contains("BattlePopup/Unit1/Portrait Portrait_Undead", popup);
		Assert.Contains("BattlePopup/Unit1/Stack \"4\"", popup);
		Assert.Contains("BattlePopup/Unit2/Stack \"3\"", popup);
		Assert.DoesNotContain("BattlePopup/Unit3/", popup);
		// 6 skeletons (10) and 3 ghosts (25) against 7 skeletons and a level 1 mage: 135 / 80.
		Assert.Contains("BattlePopup/Difficulty \"Moderate\"", popup);
		Assert.DoesNotContain("HUD/CharacterCardButton", popup);

		string retreat = Run("click RetreatButton\nwait 1\nscreen");
		Assert.Contains("state WORLD_MAP", retreat);
		Assert.DoesNotContain("BattlePopup/", retreat);
		Assert.Contains("HUD/CharacterCardButton", retreat);
		Vector3 hero = GameMaster.Instance.Player.transform.position;
		Assert.True(Vector3.Distance(hero, Host.GameData.FightTriggerCentre) > Host.GameData.FightTriggerRadius,
			"the hero still stands in the trigger at " + hero);

		WalkIntoFight();
		Run("wait 1");
		AttackUntilUnitsSpawned();
		string fight = Run("screen");
		Assert.Contains("state FIGHT", fight);
		Assert.DoesNotContain("HUD/CharacterCardButton", fight);
		Assert.True(Host.CampaignLevelScene.LastArena.Battle.activeInHierarchy);
		// The world is frozen; the hero stands on the board as the player's mage.
		WorldEntity[] walkers = Object.FindObjectsOfType<WorldEntity>();
		Assert.NotEmpty(walkers);
		Assert.All(walkers, w => Assert.False(w.IsMovementEnabled(), w.name + " still walks"));
		Assert.Equal(new Vector2(0f, 11f), GameMaster.Instance.Player.GetComponent<PlayerMage>().Properties.BoardPosition);
		Assert.Contains("BattleGUI/Message \"The battle begins!\"", Run("wait 3\nscreen"));
	}

	[Fact]
	public void TheBoardBothArmiesAndTheTurnQueueBySpeedAreSetUp()
	{
		EnterFight();
		BoardNode[,] grid = BoardField.Instance.GetCurrentGrid();
		Assert.Equal(15, grid.GetLength(0));
		Assert.Equal(12, grid.GetLength(1));

		// The saved army and the NPC's, with UnitSettings' stats for their stacks; the player's
		// mage gives its units its dexterity bonus.
		var units = BattleMaster.Instance.UnitsController.getAllUnits().ToDictionary(u => u.name);
		Assert.Equal(new[] { "EnemyMage", "EnemyUnit_01", "EnemyUnit_02", "Player", "PlayerUnit_01", "PlayerUnit_02" }, units.Keys.OrderBy(k => k));
		Assert.Equal(BoardEntityType.Undead, units["PlayerUnit_01"].Properties.Type);
		Assert.Equal(6 * 12, units["PlayerUnit_01"].Properties.HP);
		Assert.Equal(BoardEntityType.Ghost, units["PlayerUnit_02"].Properties.Type);
		Assert.Equal(3 * 10, units["PlayerUnit_02"].Properties.HP);
		int bonus = LevelUpSettings.Instance.getDexterityBonus();
		Assert.Equal(6 + bonus, units["PlayerUnit_02"].Properties.DexterityPoints);
		Assert.Equal(4 * 12, units["EnemyUnit_01"].Properties.HP);
		Assert.Equal(2, units["EnemyUnit_01"].Properties.DexterityPoints);
		Assert.Equal(new Vector2(14f, 2f), units["EnemyUnit_01"].Properties.BoardPosition);
		Assert.Equal(new Vector2(0f, 4f), units["PlayerUnit_01"].Properties.BoardPosition);

		// The queue by dexterity, fastest first, shown in the queue view; the ghost's turn begins.
		List<BoardEntity> queue = BattleMaster.Instance.UnitsController.getAvailableUnits();
		for (int i = 1; i < queue.Count; i++)
			Assert.True(queue[i - 1].Properties.DexterityPoints >= queue[i].Properties.DexterityPoints);
		Assert.Same(units["PlayerUnit_02"], Current);
		string screen = Run("screen");
		Assert.Contains("UnitQueue/QueueSlot1/Unit Portrait_Ghost", screen);
		Assert.Contains("UnitQueue/QueueSlot1/Stack/Label \"3\"", screen);
		Assert.Contains("UnitQueue/QueueSlot2/Unit Portrait_Undead", screen);
		Assert.Contains("UnitQueue/QueueSlot2/Stack/Label \"6\"", screen);
		Assert.Contains("BattleGUI/HP/Label \"30\"", screen);
		Assert.Contains("BattleGUI/Manna/Label \"20\"", screen);
		Assert.Contains("UnitStacks/GreenStack(Clone)/Label \"6\"", screen);
		Assert.Contains("UnitStacks/RedStack(Clone)/Label \"4\"", screen);
		Assert.Contains("BattleGUI/SkipButton/Label \"Skip\"", screen);
	}

	[Fact]
	public void WithTheArrangeUnitsCardThePlayerPlacesHisUnitsInTheFirstColumns()
	{
		EnterFight(onMap: () => PlayerData.Instance.addCard("ArrangeUnits"));
		string arranging = Run("screen");
		Assert.IsType<ArrangeUnitsState>(BattleMaster.Instance.BattleFSM.CurrentBattleState);
		Assert.Contains("BattleGUI/Message \"Arrange your units before the battle.\"", arranging);
		Assert.Contains("BattleGUI/NextArrangeUnitButton", arranging);

		// The skeletons first, then the ghosts; the card's zone is four columns deep, a cell beyond it is refused.
		Assert.Same(Unit("PlayerUnit_01"), Current);
		TapCell(4, 5);
		Assert.Equal(new Vector2(0f, 4f), Unit("PlayerUnit_01").Properties.BoardPosition);
		TapCell(3, 1);
		Assert.Equal(new Vector2(3f, 1f), Unit("PlayerUnit_01").Properties.BoardPosition);
		Assert.Equal(BoardHelper.GridToWorldPosition(3, 1), Unit("PlayerUnit_01").transform.position);
		Run("wait 1.1");
		Assert.Same(Unit("PlayerUnit_02"), Current);
		TapCell(1, 10);
		Assert.Equal(new Vector2(1f, 10f), Unit("PlayerUnit_02").Properties.BoardPosition);

		// Every unit placed: the fight begins after two seconds.
		Run("wait 3");
		Assert.IsType<InBattleState>(BattleMaster.Instance.BattleFSM.CurrentBattleState);
		Assert.Same(Unit("PlayerUnit_02"), Current);
	}

	[Fact]
	public void ATapMovesTheUnitAlongItsPathAndATapOnAFoeInReachAttacksIt()
	{
		// A skeleton band stands next to the ghost's cell.
		EnterFight(() => Place("EnemyUnit_02", 1, 8));
		BoardEntity ghost = Unit("PlayerUnit_02");
		BoardEntity foe = Unit("EnemyUnit_02");
		Assert.Same(ghost, Current);
		int hp = foe.Properties.HP;

		Random.seed = 2;   // a weak hit, by this luck
		string attack = Run("tapat EnemyUnit_02/Mesh/Chest\nwait 1\nscreen");
		Assert.Contains("TextPopper/TextPopperBase(Clone) \"Weak hit\"", attack);
		Assert.True(foe.Properties.HP < hp, "the foe's HP stayed " + foe.Properties.HP);
		int lost = hp - foe.Properties.HP;
		Assert.Equal((foe.Properties.HP + 11) / 12, foe.Properties.getCurrentStackedUnits());
		Assert.Contains("BattleGUI/Message \"Skeleton took " + lost + " damage", attack);
		Assert.Contains("TextPopper/TextPopperBase(Clone) \"-" + lost + " HP\"", attack);
		Assert.Contains("UnitStacks/RedStack(Clone)/Label \"" + foe.Properties.getCurrentStackedUnits() + "\"", attack);
		Run("wait 2");

		// The skeletons' turn: a tap on a free cell in range walks them there.
		BoardEntity skeletons = Unit("PlayerUnit_01");
		Assert.Same(skeletons, Current);
		Vector2 start = skeletons.Properties.BoardPosition;
		TapCell(2, 4);
		Run("wait 0.3");
		Vector3 halfway = skeletons.transform.position;
		Assert.True(halfway.x > BoardHelper.GridToWorldPosition(0, 4).x && halfway.x < BoardHelper.GridToWorldPosition(2, 4).x,
			"not on its way: " + halfway);
		Run("wait 2");
		Assert.Equal(new Vector2(2f, 4f), skeletons.Properties.BoardPosition);
		Assert.Equal(BoardHelper.GridToWorldPosition(2, 4).x, skeletons.transform.position.x, 1);
		Assert.NotSame(skeletons, Current);
		Assert.Equal(BoardNodeState.FREE, BoardField.Instance.GetNodeState((int)start.x, (int)start.y));
		Assert.Equal(BoardNodeState.UNIT, BoardField.Instance.GetNodeState(2, 4));
	}

	[Fact]
	public void TheFightNpcsObstaclesStandOnTheBoardAndAUnitWalksAroundThem()
	{
		// Act 3: the elf's assassins (a move of 5) stand on the free cell left of an obstacle.
		BoardNodeState State(Vector2 c) => BoardField.Instance.GetNodeState((int)c.x, (int)c.y);
		Vector2[] obstacles = null;
		Vector2 rock = Vector2.zero;
		BoardEntity assassins = null;
		EnterFight(() =>
		{
			obstacles = Object.FindObjectsOfType<BoardElement>().Where(e => e.name.EndsWith("(Clone)"))
				.Select(e => BoardHelper.WorldToGridPosition(e.transform.position)).ToArray();
			rock = obstacles.First(c => State(c - Vector2.right) == BoardNodeState.FREE && State(c + Vector2.right) == BoardNodeState.FREE);
			assassins = Units.getAllUnits().First(u => u.Properties.Type == BoardEntityType.ElfAssassin);
			Place(assassins.name, (int)rock.x - 1, (int)rock.y);
		}, level: "Level_11_Act3_chapter_1");
		// The fight NPC's three obstacles (rocks, fallen logs), their cells closed.
		Assert.Equal(3, obstacles.Length);
		Assert.All(obstacles, c => Assert.Equal(BoardNodeState.INACCESSIBLE, State(c)));

		// A tap on the free cell right of it: the assassins walk around the obstacle.
		RunUntilTurnOf(assassins.name);
		TapCell((int)rock.x + 1, (int)rock.y);
		var crossed = new HashSet<Vector2>();
		for (int i = 0; i < 150; i++)
		{
			Run("frames 1");
			crossed.Add(BoardHelper.WorldToGridPosition(assassins.transform.position));
		}
		Assert.Equal(rock + Vector2.right, assassins.Properties.BoardPosition);
		Assert.DoesNotContain(rock, crossed);
	}

	[Fact]
	public void CancelAttackSideArrowsLongPressDragSkipTimerAndUndo()
	{
		EnterFight(() => Place("EnemyUnit_02", 3, 7));
		BoardEntity ghost = Unit("PlayerUnit_02");
		Assert.Same(ghost, Current);

		// A foe the ghost can reach from several sides: the sides are offered and the attack can be cancelled.
		string sides = Run("tapat EnemyUnit_02/Mesh/Chest\nscreen");
		Assert.Contains("BattleGUI/CancelAttackButton", sides);
		string cancelled = Run("click CancelAttackButton\nscreen");
		Assert.DoesNotContain("BattleGUI/CancelAttackButton", cancelled);
		Assert.Same(ghost, Current);

		// A long press on a unit shows what it is (once the fight camera has settled back).
		Run("wait 3");
		Vector3 p = Host.Runner.ScreenPointOf(Host.Runner.FindActive("EnemyUnit_02/Mesh/Chest"));
		string point = Num(p.x) + " " + Num(p.y);
		string held = Run("draw " + string.Join(" ", Enumerable.Repeat(point, 20)) + "\nscreen");
		Assert.Contains("BattleGUI/Message \"Skeleton, -  Attack:3, Defence:1, HP:12\"", held);
		Assert.Same(ghost, Current);

		// A drag moves the fight camera.
		Vector3 before = Camera.main.transform.position;
		var drag = Enumerable.Range(0, 16).Select(i => (700 - 15 * i) + " 300");
		Run("draw " + string.Join(" ", drag));
		Assert.True(Camera.main.transform.position.x > before.x + 0.5f, "the camera stayed at " + Camera.main.transform.position);
		Assert.Same(ghost, Current);

		// Picking a side's arrow: the ghosts fly there, strike, and fly back beside their cell.
		BoardEntity foe = Unit("EnemyUnit_02");
		int hp = foe.Properties.HP;
		Random.seed = 3;
		Run("tapat EnemyUnit_02/Mesh/Chest\nwait 1");
		string strike = TapCell(2, 7) + Run("wait 1");
		Assert.Equal(BoardHelper.GridToWorldPosition(2, 7).x, ghost.transform.position.x, 0.2f);
		// The strike is shown through an action camera close to the foe; the board view comes back after.
		strike += Run("wait 0.5");
		float during = Vector3.Distance(Camera.main.transform.position, foe.transform.position);
		strike += Run("wait 3.5");
		float after = Vector3.Distance(Camera.main.transform.position, foe.transform.position);
		Assert.True(during < after - 3f, "camera to the foe: " + during + " in the strike, " + after + " after");
		// One approach, one strike.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(strike, "EnemyUnit_02 hit with"));
		Assert.True(foe.Properties.HP < hp, "the foe's HP stayed " + foe.Properties.HP);
		Assert.Equal(new Vector2(0f, 7f), ghost.Properties.BoardPosition);

		// Skip passes the turn on; the turn timer does when it runs out.
		Assert.Same(Unit("PlayerUnit_01"), Current);

		// Two fingers moving apart zoom the fight camera in toward the board.
		Vector3 board = BoardHelper.GridToWorldPosition(7, 6);
		float distance = Vector3.Distance(Camera.main.transform.position, board);
		Run("twofingers 400 300 560 300 330 300 630 300");
		Run("frames 1");
		float zoomed = Vector3.Distance(Camera.main.transform.position, board);
		Assert.True(zoomed < distance - 0.5f, "distance " + distance + " -> " + zoomed);
		Run("click SkipButton\nwait 0.5");
		Assert.NotSame(Unit("PlayerUnit_01"), Current);
		RunUntilTurnOf(ghost.name, 60f);
		Run("wait " + Num(BattleSettings.Instance.turnTime + 1f));
		Assert.NotSame(ghost, Current);

		// Undo (the retreat) leaves the fight: the hero is back on the map by the fight NPC, the
		// army as it was.
		string undone = Run("click UndoFightButton\nwait 4\nscreen");
		Assert.Contains("state WORLD_MAP", undone);
		Assert.DoesNotContain("BattleGUI/", undone);
		Assert.Contains("HUD/CharacterCardButton", undone);
		Assert.False(Host.CampaignLevelScene.LastArena.Battle.activeInHierarchy);
		Assert.True(Vector3.Distance(GameMaster.Instance.Player.transform.position, Host.GameData.FightTriggerCentre) < Host.GameData.FightTriggerRadius + 1.5f);
		Assert.Equal(new[] { 6, 3 }, PlayerData.Instance.Units.Select(u => u.StackedUnits));
	}

	[Fact]
	public void WhenTheUnitFirstInTheQueueDiesInItsTurnTheNextUnitTakesTheTurnInTheSameRound()
	{
		EnterFight();
		BoardEntity ghost = Unit("PlayerUnit_02");
		Assert.Same(ghost, Units.getAvailableUnits()[0]);
		BoardEntity next = Units.getAvailableUnits()[1];

		// The second round: the ghost's turn comes again; it dies in it (as to a foe's blow).
		Run("click SkipButton\nwait 1");
		RunUntilTurnOf(ghost.name, 90f);
		int round = Units.getCurrentTurn();
		ghost.performDeath();
		Run("click SkipButton\nwait 2");

		Assert.Same(next, Current);
		Assert.Equal(round, Units.getCurrentTurn());
	}
}
