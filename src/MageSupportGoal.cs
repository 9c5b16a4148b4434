/*
 * Mage goal that supports allies before falling back to the inherited behaviour. It queues a heal
 * for the most wounded ally that the primary group threatens, or sometimes a buff on the most
 * valuable ally. It then calls the base mage action unless a heal was queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class MageSupportGoal : MageAttackGoal 
{
	/// <summary>
	/// Copy of the ally list without the owner, so the mage never picks itself.
	/// </summary>
	List<BoardEntity> allies;
	public MageSupportGoal(BoardEntity owner, ObjectiveGroup primary, List<BoardEntity> _allies) : base(owner, primary)
	{
		allies = new List<BoardEntity>();
		allies.AddRange(_allies);		
		allies.Remove(owner);		
	}
	
	public override void performMageAction ()
	{
		List<BoardEntity> alliesUnderThreat = new List<BoardEntity>();
		EnemyMage currentEntity = owner as EnemyMage;
		
		for(int i = 0; i < allies.Count; ++i)
		{
			if(primaryGroup.isThreatFor(allies[i]))
			{
				alliesUnderThreat.Add(allies[i]);	
			}
		}
		
		EntityEffect healingSpell = EffectsDatabase.Instance.getHealingEffect(currentEntity.Cards, currentEntity.Spells, currentEntity.MageProperties.MP);
		if(healingSpell != null)
		{
			bool canCast = false;
			float healPercentage = 1f;
			int bestAllyIndex = 0;
			for(int i = 0; i < alliesUnderThreat.Count; ++i)
			{
				// This is the remaining HP fraction. Only allies under 30% qualify, and the lowest
				// wins. Example: 20/100 beats 25/100, while 40/100 is ignored.
				float healthLost = (float)alliesUnderThreat[i].Properties.HP/(float)alliesUnderThreat[i].Properties.BaseHP;
				if(healthLost < 0.3f && healthLost < healPercentage && healingSpell.isEntityValidAsReciver(alliesUnderThreat[i]))
				{
					canCast = true;
					bestAllyIndex = i;
					healPercentage = healthLost;
				}
			}
			
			if(canCast)
			{
				ActionsQueuer.Instance.addAction(new MageAction(owner, alliesUnderThreat[bestAllyIndex], healingSpell));
				return;
			}
			
			// Random.Range with ints excludes the upper bound, so this gives 0..4 and the buff is
			// tried one time in five.
			int supportingBonus = Random.Range(0, 5);
			if(supportingBonus > 3 && allies.Count > 0)
			{
				int bestAllyIndexForBonus = 0;
				int maxUnitsValue = 0;
				for(int i = 0; i < allies.Count; ++i)
				{
					// The value is stacked units times UnitValue; if every ally scores 0, the
					// first ally is used.
					int newValue = allies[i].Properties.getCurrentStackedUnits()*allies[i].Properties.UnitValue;
					if(maxUnitsValue < newValue)
					{
						maxUnitsValue = newValue;
						bestAllyIndexForBonus = i;
					}
				}
				EntityEffect supportingEffect = EffectsDatabase.Instance.getSupportingEffect(currentEntity.Cards, currentEntity.Spells, currentEntity.MageProperties.MP);
				if(supportingEffect != null && bestAllyIndexForBonus >= 0 && bestAllyIndexForBonus < allies.Count && supportingEffect.isEntityValidAsReciver(allies[bestAllyIndexForBonus]))
				{
					ActionsQueuer.Instance.addAction(new MageAction(owner, allies[bestAllyIndexForBonus], supportingEffect));
				}
			}
		}
		base.performMageAction();
	}
}
