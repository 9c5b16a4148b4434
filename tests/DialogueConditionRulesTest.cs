// The rules of dialogue conditions: ALL_VALID / AT_LEAST_ONE, and each condition kind against PlayerData.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test gets a fresh profile from the constructor: 50 gold, level 3, a stack of 5 Pesant and
/// a Fireball card. Each case sits just on or just past one of these numbers.
/// </summary>
public class DialogueConditionRulesTest : RuleTest
{
	/// <summary>
	/// IfTrue and IfFalse are distinct element indices, so the returned index shows which branch
	/// was picked.
	/// </summary>
	private const int IfTrue = 1;
	private const int IfFalse = 2;

	public DialogueConditionRulesTest()
	{
		// The PlayerData is added to a new GameObject, and the lines below fill the profile
		// through PlayerData.Instance.
		new GameObject("GameMaster").AddComponent<PlayerData>();
		PlayerData.Instance.Stats.Gold = 50;
		PlayerData.Instance.Stats.Level = 3;
		PlayerData.Instance.addUnit("Pesant", 5);
		PlayerData.Instance.addCard("Fireball");
	}

	private static PlayerGoldCondition Gold(int min)
	{
		var condition = ScriptableObject.CreateInstance<PlayerGoldCondition>();
		condition.MinGold = min;
		return condition;
	}

	[Theory]
	[InlineData(DialogueConditionsOperator.ALL_VALID, true, true, IfTrue)]
	[InlineData(DialogueConditionsOperator.ALL_VALID, true, false, IfFalse)]
	[InlineData(DialogueConditionsOperator.AT_LEAST_ONE, false, true, IfTrue)]
	[InlineData(DialogueConditionsOperator.AT_LEAST_ONE, false, false, IfFalse)]
	public void OperatorPicksTheNextElement(DialogueConditionsOperator op, bool first, bool second, int next)
	{
		// A 50-gold minimum passes against the profile's 50 gold and a 51-gold minimum fails by
		// one. ALL_VALID with true and false gives IfFalse; AT_LEAST_ONE with false and true gives
		// IfTrue.
		var conditions = new DialogueConditions { CheckType = op, NextElementIfTrue = IfTrue, NextElementIfFalse = IfFalse };
		conditions.Elements.Add(Gold(first ? 50 : 51));
		conditions.Elements.Add(Gold(second ? 50 : 51));

		Assert.Equal(next, conditions.getTotalConditionsOutcome());
	}

	[Theory]
	[InlineData(50, true)]
	[InlineData(51, false)]
	public void GoldConditionNeedsAtLeastMinGold(int minGold, bool expected)
	{
		// 50 is the exact boundary and passes, which shows the comparison is "at least", not "more
		// than".
		Assert.Equal(expected, Gold(minGold).getConditionOutcome());
	}

	[Theory]
	[InlineData(3, true)]
	[InlineData(4, false)]
	public void LevelConditionNeedsAtLeastMinLevel(int minLevel, bool expected)
	{
		var condition = ScriptableObject.CreateInstance<PlayerLevelCondition>();
		condition.MinLevel = minLevel;

		// Level 3 meets a minimum of 3 but not 4.
		Assert.Equal(expected, condition.getConditionOutcome());
	}

	[Theory]
	[InlineData(BoardEntityType.Pesant, 5, true)]
	[InlineData(BoardEntityType.Pesant, 6, false)]      // too few in the stack
	[InlineData(BoardEntityType.Crossbowman, 1, false)] // no stack of that type
	public void ArmyConditionNeedsAStackOfTheTypeWithMinUnits(BoardEntityType type, int minUnits, bool expected)
	{
		var condition = ScriptableObject.CreateInstance<PlayerArmyCondition>();
		condition.UnitType = type;
		condition.MinUnits = minUnits;

		// The check needs one stack of the given type that holds at least MinUnits: 5 Pesant meet
		// 5 but not 6.
		Assert.Equal(expected, condition.getConditionOutcome());
	}

	[Theory]
	[InlineData("Fireball", true)]
	[InlineData("Heal", false)]
	public void CardConditionNeedsTheCardInThePlayersHand(string card, bool expected)
	{
		var condition = ScriptableObject.CreateInstance<PlayerCardCondition>();
		condition.CardType = card;

		// Only cards in the hand count: Fireball was added in the constructor, Heal never was.
		Assert.Equal(expected, condition.getConditionOutcome());
	}
}
