using UnityEngine;
using Xunit;

/// <summary>
/// The enemy AI's branches in a campaign fight (BoardAIController → InfluenceMaps → AIStrategic →
/// AITactics or the mage's goal): a foe in reach is attacked, a far one walked toward along the
/// board's path, a walled-in unit is stuck and skips; the mage heals a threatened, badly hurt ally,
/// or defends itself against a group that threatens it; its supporting effect is a self-targeted
/// buff. Units and rocks are placed before the first turn (the player's units stand in column 0,
/// the enemy's in column 14).
/// </summary>
public class AIRulesTest : CampaignFightTest
{
	[Fact]
	public void AFoeInReachIsAttackedAndAFarOneIsWalkedTowardAroundTheRocks()
	{
		EnterFight(() =>
		{
			Place("EnemyUnit_01", 1, 4);              // beside the player's skeletons at (0,4)
			Rocks((13, 3), (13, 4), (13, 5));         // a wall in front of the second band at (14,4)
		});
		SkipToEnemy();
		Assert.Same(Unit("EnemyUnit_01"), Current);
		// The band strikes from where it stands (a hit or a miss, by its luck).
		string strike = RunUntilTurnOf("EnemyUnit_02");
		Assert.Contains("PlayerUnit_01 hit with", strike);
		Assert.Equal(new Vector2(1f, 4f), Unit("EnemyUnit_01").Properties.BoardPosition);

		// The straight way is blocked: the path goes round the wall, two cells along the column.
		RunUntilTurnOf("EnemyMage");
		Vector2 at = Unit("EnemyUnit_02").Properties.BoardPosition;
		Assert.Equal(14f, at.x);
		Assert.Equal(2f, Mathf.Abs(at.y - 4f));
	}

	[Fact]
	public void AWalledInUnitIsStuckAndSkipsItsTurn()
	{
		EnterFight(() => Rocks((13, 2), (14, 1), (14, 3)));
		SkipToEnemy();
		Assert.Same(Unit("EnemyUnit_01"), Current);

		string output = RunUntilTurnOf("EnemyUnit_02");
		Assert.Contains("Warning: EnemyUnit_01 is stuck.", output);
		Assert.Equal(new Vector2(14f, 2f), Unit("EnemyUnit_01").Properties.BoardPosition);
	}

	[Fact]
	public void TheMageHealsAThreatenedBadlyHurtAlly()
	{
		EnterFight(() =>
		{
			Place("PlayerUnit_01", 11, 4);            // the skeletons threaten the band at (14,4)...
			Rocks((13, 4), (14, 3), (14, 5));         // ...which cannot get away,
			Unit("EnemyUnit_02").performHit(33);      // down to 3 HP of one skeleton's 12
		}, spells: new[] { "Fireball", "Heal" });
		EnemyMage mage = (EnemyMage)Unit("EnemyMage");
		BoardEntity hurt = Unit("EnemyUnit_02");

		SkipToEnemy();
		RunUntilTurnOf("EnemyMage");
		Assert.Equal(3, hurt.Properties.HP);
		RunUntilTurnOf("PlayerUnit_02");
		Assert.IsType<MageSupportGoal>(mage.AiGoal);
		Assert.True(hurt.Properties.HP > 3, "the hurt band was not healed");
		Assert.Equal(10 - 4, mage.MageProperties.MP);
	}

	[Fact]
	public void TheMageThreatenedByAGroupDefendsItselfAgainstIt()
	{
		EnterFight(() => Place("PlayerUnit_01", 12, 10), spells: new[] { "Fireball", "Heal" });
		EnemyMage mage = (EnemyMage)Unit("EnemyMage");
		BoardEntity skeletons = Unit("PlayerUnit_01");
		BoardEntity ghosts = Unit("PlayerUnit_02");
		int ghostsHp = ghosts.Properties.HP;

		SkipToEnemy();
		RunUntilTurnOf("EnemyMage");
		int hp = skeletons.Properties.HP;
		RunUntilTurnOf("PlayerUnit_02");
		Assert.IsType<MageSelfdefendGoal>(mage.AiGoal);
		Assert.True(skeletons.Properties.HP < hp, "the threatening skeletons were not hit");
		Assert.Equal(ghostsHp, ghosts.Properties.HP);
		Assert.Equal(10 - 5, mage.MageProperties.MP);
	}

	[Fact]
	public void TheMagesSupportingEffectIsASelfTargetedBuffNeverADamageSpell()
	{
		EnterFight(spells: new[] { "Fireball", "Shield" });
		EnemyMage mage = (EnemyMage)Unit("EnemyMage");
		for (int seed = 0; seed < 8; seed++)
		{
			Random.seed = seed;
			EntityEffect support = EffectsDatabase.Instance.getSupportingEffect(mage.Cards, mage.Spells, mage.MageProperties.MP);
			Assert.Equal("Shield", ((Spell)support).Name);
		}
	}
}
