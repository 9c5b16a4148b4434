/*
 * Picks which foe an AI-controlled entity should aim at. Candidates are narrowed to the goal's
 * objective group, and the winner is the one that BattleCalculator says loses the most HP to the
 * owner's hit. Subclasses can override the pick, and can override the mage step, which does
 * nothing here.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AIGoal : IGoal
{	
	protected ObjectiveGroup primaryGroup;
	protected BoardEntity owner;
	
	public AIGoal(BoardEntity _owner, ObjectiveGroup primary)
	{
		owner = _owner;
		primaryGroup = primary;
	}
	
	/// <summary>
	/// With no group, the result is a random entry of the list. With a one-member group, that
	/// member is returned when the list is null, empty or holds it; otherwise the passed list is
	/// scored. Ties keep the earlier entity, and if every score is 0, index 0 wins.
	/// </summary>
	public virtual BoardEntity getBestEntityForGoal(List<BoardEntity> entities)
	{
		List<BoardEntity> primaryEntities = new List<BoardEntity>();
		
		if(primaryGroup == null)
		{
			return entities[Random.Range(0, entities.Count)];
		}
		
		if(primaryGroup.GroupEntities.Count == 1)
		{
			if(entities == null || entities.Count == 0 || entities.Contains(primaryGroup.GroupEntities[0]))
			{
				return primaryGroup.GroupEntities[0];
			}
		}else
		{
			for(int i = 0; i < primaryGroup.GroupEntities.Count; i++)
			{
				if(entities.Contains(primaryGroup.GroupEntities[i]))
				{
					primaryEntities.Add(primaryGroup.GroupEntities[i]);
				}
			}
			// If no group member is in the passed list, the whole group is scored instead, so the
			// result may lie outside the reachable list.
			if(primaryEntities.Count != 0)
			{
				entities = primaryEntities;
			}else
			{
				entities = primaryGroup.GroupEntities;
			}
		}
		
		int maxHitHp = 0;
		int bestEntityIndex = 0;
		for(int i = 0; i < entities.Count; i++)
		{					
			int hitHp = BattleCalculator.GetHitHpForEntity(owner.Properties, entities[i].Properties);
			if(hitHp > maxHitHp)
			{
				maxHitHp = hitHp;
				bestEntityIndex = i;
			}
		}
		return entities[bestEntityIndex];
	}
	
	public virtual void performMageAction()
	{
	}
}
