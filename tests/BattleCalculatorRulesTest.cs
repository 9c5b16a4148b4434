// The rules of BattleCalculator: base hit, spread, luck outcomes, cover, boosters, bounds, spells.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleCalculatorRulesTest : RuleTest
{
	private readonly DamageTypeSettings damage;
	private string hitType;
	private Transform hitPopAt;

	public BattleCalculatorRulesTest()
	{
		RuleTestSupport.AddSingleton<UnitSettings>(("damageVariation", 0f), ("luckAttackBonusMultiplier", 0.5f));
		damage = RuleTestSupport.AddSingleton<DamageTypeSettings>(
			("criticalMultiplier", 2f), ("weakMultiplier", 0.5f), ("criticalChanse", 1f));
		BattleCalculator.onHitMessageType += (type, at) => { hitType = type; hitPopAt = at; };
	}

	// A unit as BoardEntity.updateEntityProperties and the battle set it up: fight stats, the mage
	// bonus, the stack size and its owner on the board.
	private static UnitProperties Unit(BoardEntityType type, float attack, float defense, float luck,
		int stack = 1, float mageAttackBonus = 0, BoardEntity owner = null)
	{
		var unit = new UnitProperties();
		RuleTestSupport.SetField(unit, "type", type);
		unit.setFightProperties(new UnitFightProperties { HP = 10, Damage = attack, DefensePoints = defense, LuckPoints = luck });
		unit.applyBonusMageProperties(new MageProperties { BonusUnitsAttackPoints = mageAttackBonus });
		unit.setStackedUnits(stack);
		if (owner != null)
		{
			unit.setOwner(owner);
		}
		return unit;
	}

	// An owner that never wakes (its object stays inactive): enough for positions and text pops.
	private static T Idle<T>(string name, Vector3 position) where T : BoardEntity
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	// A woken unit on the board with a collider the cover raycast can hit.
	private static T Standing<T>(string name, Vector3 position) where T : BoardEntity
	{
		var go = new GameObject(name);
		go.transform.position = position;
		new GameObject("Mesh").transform.parent = go.transform;
		go.AddComponent<EntityAnimationController>();
		go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		return go.AddComponent<T>();
	}

	private static void Shield(Vector3 position)
	{
		var go = new GameObject("Shield");
		go.tag = "CoverShield";
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
	}

	// A crossbowman at the origin shooting a defender 10 units along x, a shield at shieldX.
	private static (UnitProperties attacker, UnitProperties defender) CoverScene(BoardEntityType attackerType,
		float shieldX, bool withOwners, float luck)
	{
		BoardEntity shooter = Idle<Crossbowman>("Shooter", Vector3.zero);
		BoardEntity target = Standing<Templar>("Target", new Vector3(10, 0, 0));
		Shield(new Vector3(shieldX, 0.5f, 0));
		return (Unit(attackerType, 100, 0, luck, owner: withOwners ? shooter : null),
			Unit(BoardEntityType.Templar, 10, 0, luck, owner: withOwners ? target : null));
	}

	private (UnitProperties attacker, UnitProperties defender) Duel(float attackerLuck, float defenderLuck)
	{
		return (Unit(BoardEntityType.Templar, 100, 0, attackerLuck, owner: Idle<Templar>("Attacker", Vector3.zero)),
			Unit(BoardEntityType.Pesant, 10, 0, defenderLuck, owner: Idle<Pesant>("Defender", Vector3.right)));
	}

	private List<string> HitTypes(UnitProperties attacker, UnitProperties defender, int attacks)
	{
		var types = new List<string>();
		for (int i = 0; i < attacks; i++)
		{
			BattleCalculator.GetHitHpForEntity(attacker, defender);
			types.Add(hitType);
		}
		return types;
	}

	[Theory]
	[InlineData(10, 2, 8, 2, 12)]   // (10 + 10*2*0.1 - 0.75*8) * 2
	[InlineData(10, 2, 20, 1, 2)]   // defence takes at most 95% of the raw attack: 12 - 9.5
	[InlineData(10, 0, -4, 1, 10)]  // negative defence adds nothing
	public void BaseHitIsAttackPlusBonusMinusClampedDefenceTimesStack(float attack, float bonus, float defense, int stack, int expected)
	{
		var attacker = Unit(BoardEntityType.Pesant, attack, 0, 0, stack, bonus);
		var defender = Unit(BoardEntityType.Pesant, 1, defense, 0);

		Assert.Equal(expected, BattleCalculator.GetBaseHit(attacker, defender));
	}

	[Theory]
	[InlineData(10, 10, 1, 3, "CRITICAL", 200)]   // luck reaches the top of the range, critical roll passes
	[InlineData(10, 10, 0, 3, "NORMAL", 100)]     // first roll passes, critical roll fails
	[InlineData(-20, -20, 1, 3, "MISS", 0)]       // every roll fails and the miss roll beats luck + boost
	[InlineData(-20, -20, 1, 100, "NORMAL", 100)] // the miss avoid boost saves the hit
	[InlineData(-20, -80, 1, 3, "CRITICAL", 200)] // the luck bonus (+60 * 0.5) lifts luck to 10
	public void LuckRollsDecideTheHitType(float attackerLuck, float defenderLuck, float criticalChance, float missBoost, string type, int hp)
	{
		RuleTestSupport.SetField(damage, "criticalChanse", criticalChance);
		RuleTestSupport.SetField(damage, "missAvoidChanseBoost", missBoost);
		var (attacker, defender) = Duel(attackerLuck, defenderLuck);

		Assert.Equal(hp, BattleCalculator.GetHitHpForEntity(attacker, defender));
		Assert.Equal(type, hitType);
		Assert.Same((type == "MISS" ? defender : attacker).Owner.TextPopPosition, hitPopAt);
	}

	[Fact]
	public void LuckAboveTheRangeDoesNotMakeACriticalCertain()
	{
		RuleTestSupport.SetField(damage, "criticalChanse", 0.5f);
		var (attacker, defender) = Duel(100, 100);

		List<string> types = HitTypes(attacker, defender, 60);

		Assert.Contains("CRITICAL", types);
		Assert.Contains("NORMAL", types);
	}

	[Theory]
	[InlineData(-100f, true)]  // any weak roll beats luck + boost
	[InlineData(100f, false)]  // no weak roll can beat luck + boost
	public void WeakHitNeedsTheWeakRollAboveLuckPlusBoost(float weakBoost, bool weakSeen)
	{
		RuleTestSupport.SetField(damage, "weakAvoidChanseBoost", weakBoost);
		var (attacker, defender) = Duel(5, 5);

		List<string> types = HitTypes(attacker, defender, 200);

		Assert.Equal(weakSeen, types.Contains("WEAK"));
	}

	[Theory]
	[InlineData(BoardEntityType.Crossbowman, 9f, true, true)]
	[InlineData(BoardEntityType.Templar, 9f, true, false)]      // only crossbows look for cover
	[InlineData(BoardEntityType.Crossbowman, 3f, true, false)]  // shield nearer the shooter than MaxDistanceToObstacle to the target
	[InlineData(BoardEntityType.Crossbowman, 9f, false, false)] // no owners on the board, no cover
	public void CoverIsAShieldNearTheDefenderOfACrossbowShot(BoardEntityType attackerType, float shieldX, bool withOwners, bool covered)
	{
		var (attacker, defender) = CoverScene(attackerType, shieldX, withOwners, 0);

		Assert.Equal(covered, BattleCalculator.IsDefenderBehindObstacle(attacker, defender));
	}

	[Fact]
	public void AShortShotWithNoShieldOnTheWayHasNoCover()
	{
		UnitProperties attacker = Unit(BoardEntityType.Crossbowman, 100, 0, 0, owner: Idle<Crossbowman>("Shooter", Vector3.zero));
		UnitProperties defender = Unit(BoardEntityType.Templar, 10, 0, 0, owner: Standing<Templar>("Target", Vector3.right));

		Assert.False(BattleCalculator.IsDefenderBehindObstacle(attacker, defender));
	}

	[Theory]
	[InlineData(10, 3, "WEAK", 50)]    // open, this luck gives a certain critical
	[InlineData(-20, 100, "MISS", 0)]  // open, this miss boost gives a certain normal hit
	public void CoverTurnsAHitWeakOrMissed(float luck, float missBoost, string type, int hp)
	{
		RuleTestSupport.SetField(damage, "missAvoidChanseBoost", missBoost);
		var (attacker, defender) = CoverScene(BoardEntityType.Crossbowman, 9f, true, luck);

		Assert.Equal(hp, BattleCalculator.GetHitHpForEntity(attacker, defender));
		Assert.Equal(type, hitType);
	}

	[Fact]
	public void DamageVariationSpreadsTheHitAroundTheBase()
	{
		RuleTestSupport.SetField(UnitSettings.Instance, "damageVariation", 20f);
		RuleTestSupport.SetField(damage, "missAvoidChanseBoost", 100f);
		var (attacker, defender) = Duel(-20, -20);

		var hits = new List<int>();
		for (int i = 0; i < 100; i++)
		{
			hits.Add(BattleCalculator.GetHitHpForEntity(attacker, defender));
		}

		Assert.All(hits, hp => Assert.InRange(hp, 80, 120));
		Assert.Contains(hits, hp => hp < 90);
		Assert.Contains(hits, hp => hp > 110);
	}

	[Fact]
	public void QteBoosterRaisesTheFinalHit()
	{
		RuleTestSupport.SetField(damage, "missAvoidChanseBoost", 100f);
		var (attacker, defender) = Duel(-20, -20);
		attacker.PushQTEBonus(new PercentageQTEResult(0.5f));

		Assert.Equal(150, BattleCalculator.GetHitHpForEntity(attacker, defender));
	}

	[Fact]
	public void MinAndMaxHitAreTheBaseOffByDamageVariationThenBoosted()
	{
		RuleTestSupport.SetField(UnitSettings.Instance, "damageVariation", 20f);
		var attacker = Unit(BoardEntityType.Pesant, 100, 0, 0);
		var defender = Unit(BoardEntityType.Pesant, 10, 0, 0);
		attacker.PushQTEBonus(new PercentageQTEResult(0.5f));

		Assert.Equal(120, BattleCalculator.GetMinHit(attacker, defender));
		Assert.Equal(180, BattleCalculator.GetMaxHit(attacker, defender));
	}

	[Fact]
	public void ShownHitRangeIsTheBaseToThirtyPercentMore()
	{
		RuleTestSupport.SetField(UnitSettings.Instance, "damageVariation", 50f);
		var attacker = Unit(BoardEntityType.Pesant, 100, 0, 0);
		var defender = Unit(BoardEntityType.Pesant, 10, 0, 0);

		BattleCalculator.GetHitHpRangeForEntity(attacker, defender, out int min, out int max);

		Assert.Equal((100, 130), (min, max));
	}

	[Fact]
	public void LuckBonusIsTheLuckDifferenceTimesTheMultiplier()
	{
		var attacker = Unit(BoardEntityType.Pesant, 10, 0, 5);
		var defender = Unit(BoardEntityType.Pesant, 10, 0, 3);

		Assert.Equal(1f, BattleCalculator.GetLuckBonus(attacker, defender), 4);
	}

	private static Mage Caster(float spellpower, float castSpeed)
	{
		Mage mage = Idle<Mage>("Mage", Vector3.zero);
		mage.updateEntityProperties(new MageProperties { Spellpower = spellpower, CastSpeedBonus = castSpeed });
		mage.Properties.PushQTEBonus(new PercentageQTEResult(1f));
		return mage;
	}

	[Theory]
	[InlineData(2f, 1f, 3, 18)]   // 2 * (1 + 0.5) * 3, doubled by the booster
	[InlineData(0.1f, 0f, 1, 2)]  // 0.1 is raised to 1 before the booster doubles it
	public void SpellHitIsSpellpowerTimesCastSpeedTimesPowerAtLeastOneThenBoosted(float spellpower, float castSpeed, int power, int expected)
	{
		Mage mage = Caster(spellpower, castSpeed);

		Assert.Equal(expected, BattleCalculator.GetHitHpForSpell(mage, power, Unit(BoardEntityType.Pesant, 10, 0, 0)));
	}

	[Theory]
	[InlineData(2f, 1f, 3, 9)]    // 2 * (1 + 0.5) * 3; boosters do not heal
	[InlineData(0.1f, 0f, 1, 1)]  // 0.1 truncates to 0, raised to 1
	public void SpellHealIsSpellpowerTimesCastSpeedTimesPointsAtLeastOne(float spellpower, float castSpeed, int points, int expected)
	{
		Mage mage = Caster(spellpower, castSpeed);

		Assert.Equal(expected, BattleCalculator.GetHealHpForSpell(mage, points, Unit(BoardEntityType.Pesant, 10, 0, 0)));
	}
}
