/*
 * Chooses an offensive spell for an enemy mage and queues it against the primary group, or queues
 * a skip. Hidden entities are dropped first. A single-unit spell goes to the valid target that
 * would take the most damage. Any other spell is aimed at the group's centre-most entity.
 */
using System.Collections.Generic;

public class MageAttackGoal : AIGoal
{
	
	public MageAttackGoal(BoardEntity _owner, ObjectiveGroup _primary) : base(_owner, _primary)
	{
	}
	
    public override void performMageAction()
    {
        int cmax = 0;
        int victim = 0;
        EnemyMage emage = owner as EnemyMage;
        EntityEffect selectedEffect = EffectsDatabase.Instance.getBestOffensiveEffect(emage.Cards, emage.Spells, emage.MageProperties.MP, primaryGroup.GroupEntities.Count);
        List<BoardEntity> targets = primaryGroup.GroupEntities;
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].IsHidding())
            {
                targets.Remove(targets[i]);
                // Step back so the entry that shifted into slot i is checked next. For example,
                // removing index 2 of five entries moves the old index 3 down to 2.
                i--;
            }
        }

        // With no usable spell or no visible target, the owner queues a skip.
        if (selectedEffect == null || targets.Count == 0)
        {
            ActionsQueuer.Instance.addAction(new NextStateAfterAction(owner, Action.SKIP));
        }
        else
        {
            if (selectedEffect.Properties.isForSingleUnit())
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    int cur = BattleCalculator.GetHitHpForSpell(emage, selectedEffect.Properties.DamagePoints, targets[i].Properties);
                    // The strict comparison keeps the earliest target on ties. Invalid receivers
                    // are passed over even when they would take more damage.
                    if (cur > cmax && selectedEffect.isEntityValidAsReciver(targets[i]))
                    {
                        cmax = cur;
                        victim = i;
                    }
                }
                ActionsQueuer.Instance.addAction(new MageAction(owner, targets[victim], selectedEffect));

            }
            else
            {
                // An area spell is aimed at the group's centre, not at a filtered target.
                ActionsQueuer.Instance.addAction(new MageAction(owner, primaryGroup.getCenterMostEntity(), selectedEffect));
            }
        }
    }
}
