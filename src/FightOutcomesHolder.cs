using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fight outcomes holder.
/// Collects all object components which has outcomes and process them if any battle was won
/// </summary>
public class FightOutcomesHolder : MonoBehaviour 
{
	[SerializeField]
	private List <FightOutcomeBase> fightOutcomes = new List<FightOutcomeBase>();

	/// <summary>
	/// Processes the outcomes.
	/// </summary>
	/// <param name="battleWon">If set to <c>true</c> battle was won.</param>
	public void ProcessOutcomes(bool battleWon)
	{
		// process only outcomes which don't wait anything
		foreach(FightOutcomeBase outcome in fightOutcomes)
		{
			if(!outcome.WaitForReturningToWorldMap)
			{
				outcome.ProcessOutcome(battleWon);
			}
		}

		// On a loss the enemy pauses patrol for the trigger's hold time, giving the player time to
		// get away.
		if (!battleWon) 
		{
			DynamicEnemyAttribute dynamicEnemyAttribute = GetComponent<DynamicEnemyAttribute>();
			FightTrigger fightTrigger = GetComponent<FightTrigger>();

			if (dynamicEnemyAttribute != null && fightTrigger != null) 
			{
				dynamicEnemyAttribute.Wait(fightTrigger.TimeToHoldPatroling);
			}
		}
	}

	/// <summary>
	/// Call after the return to the world map so popups and dialogues show there.
	/// </summary>
	public void LateProcessOutcomes(bool battleWon)
	{
		// process only outcomes which wait for returning to world map
		foreach(FightOutcomeBase outcome in fightOutcomes)
		{
			if(outcome.WaitForReturningToWorldMap)
			{
				outcome.ProcessOutcome(battleWon);
			}
		}
	}
		

	/// <summary>
	/// Gets all outcomes in this holder
	/// </summary>
	/// <returns>The outcomes.</returns>
	public FightOutcomeBase[] GetOutcomes()
	{
		return fightOutcomes.ToArray();
	}

	/// <summary>
	/// Determines whether this instance has dialogue outcome.
	/// </summary>
	/// <returns><c>true</c> if this instance has dialogue outcome; otherwise, <c>false</c>.</returns>
	public bool HasDialogueOutcome()
	{
		foreach (FightOutcomeBase fightOutcome in fightOutcomes) 
		{
			if (fightOutcome is DialogueFightOutcome) 
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Add an outcome to this holder.
	/// </summary>
	public void Add(FightOutcomeBase newOutcome)
	{
		fightOutcomes.Add(newOutcome);
	}

	/// <summary>
	/// Remove an outcome from this holder
	/// </summary>
	public void Remove(int index)
	{
		// Throws if the index is out of range.
		fightOutcomes.RemoveAt(index);
	}
}
