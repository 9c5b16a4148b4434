/*
 * Assigns AI goals to enemy units as a Unity coroutine that yields one frame between stages.
 * Player units are wrapped in ObjectiveGroups, which are merged until no pair can merge and then
 * sorted by strength. Enemy units threatened by a group get a self-defence or attack goal against
 * that group. The remaining enemy units are spread round-robin over the threatening groups, or
 * over all player groups if none threaten. The method then clears its lists, forces garbage
 * collection, unloads unused assets and raises OnDataRefreshed, so listeners know the goals are in
 * place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AIStrategic
{
    public AIStrategic()
    {

    }

    public delegate void DataRefresh();

    /// <summary>
    /// Raised only at the very end of refreshData, after goals are set and cleanup has run.
    /// </summary>
    public event DataRefresh OnDataRefreshed;

    /// <summary>
    /// Each yield return null pauses until the next frame when this is started with StartCoroutine,
    /// so the grouping, threat and assignment stages run on separate frames.
    /// </summary>
    public IEnumerator refreshData()
    {
        yield return null;

        float totalPlayerStrength = 0.0f;

        //all players are "enemies" for AI
        List<BoardEntity> playerUnits = BattleMaster.Instance.UnitsController.getPlayerUnits();
        List<BoardEntity> enemyUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();

        List<ObjectiveGroup> playerGroups = new List<ObjectiveGroup>();

        for (int i = 0; i < playerUnits.Count; i++)
        {
            // A unit with IsPlayer true that CanBeAttacked rejects is dropped and not grouped, but
            // only while the list still holds more than one unit, so a lone such unit is kept. The
            // i-- re-checks the unit that shifted into slot i.
            if (playerUnits[i].IsPlayer() == true && ((Mage)playerUnits[i]).CanBeAttacked() == false && playerUnits.Count > 1)
            {
                playerUnits.RemoveAt(i);
                i--;
                continue;
            }
            totalPlayerStrength += playerUnits[i].getAiStrength();
            // Each kept unit starts as a one-unit group; merging below combines them.
            playerGroups.Add(new ObjectiveGroup(playerUnits[i]));
        }



        playerUnits.Clear();
        playerUnits = null;

        yield return null;

        if (playerGroups.Count > 1)
        {
            bool groupsMerged = false;
            // A group that has just grown may become mergeable with a group the pass already
            // skipped, so full passes repeat until one merges nothing. The j-- re-checks the group
            // that shifted into slot j.
            do
            {
                groupsMerged = false;
                for (int i = 0; i < playerGroups.Count - 1; i++)
                {
                    for (int j = i + 1; j < playerGroups.Count; j++)
                    {
                        if (playerGroups.Count <= 1)
                        {
                            continue;
                        }
                        if (playerGroups[i].canBeMerged(playerGroups[j]) == true)
                        {
                            playerGroups[i].merge(playerGroups[j]);
                            groupsMerged = true;
                            playerGroups.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
            while (groupsMerged == true);

            // Ascending TotalStrength, so the weakest group sits at index 0 and the strongest at
            // the last index.
            playerGroups.Sort(delegate(ObjectiveGroup c1, ObjectiveGroup c2) { return c1.TotalStrength.CompareTo(c2.TotalStrength); });
        }

        yield return null;

        List<ObjectiveGroup> threatfullGroups = new List<ObjectiveGroup>();
        List<BoardEntity> endangeredUnits = new List<BoardEntity>();

        for (int i = 0; i < playerGroups.Count; i++)
        {
            for (int j = 0; j < enemyUnits.Count; j++)
            {
                // An enemy unit takes its goal from the first group, in ascending strength order,
                // that threatens it. Later groups that also threaten it are still listed as
                // threatful but don't replace that goal.
                if (playerGroups[i].isThreatFor(enemyUnits[j]))
                {
                    if (threatfullGroups.Contains(playerGroups[i]) == false)
                    {
                        threatfullGroups.Add(playerGroups[i]);
                    }
                    if (endangeredUnits.Contains(enemyUnits[j]) == false)
                    {
                        endangeredUnits.Add(enemyUnits[j]);
                        // Threatened mages get a self-defence goal; other threatened units attack
                        // the group that threatens them.
                        if (enemyUnits[j].isEnemyUnitMage())
                        {
                            enemyUnits[j].AiGoal = new MageSelfdefendGoal(enemyUnits[j], playerGroups[i]);
                        }
                        else
                        {
                            enemyUnits[j].AiGoal = new AttackGoal(enemyUnits[j], playerGroups[i]);
                        }
                    }
                }
            }
        }

        // Sorted ascending again, so the last index points to the strongest threatening group.
        threatfullGroups.Sort(delegate(ObjectiveGroup c1, ObjectiveGroup c2) { return c1.TotalStrength.CompareTo(c2.TotalStrength); });

        yield return null;

        if (threatfullGroups.Count > 0)
        {
            // Units that aren't threatened are dealt out strongest group first, wrapping around.
            // With three threatful groups, five such units get indices 2, 1, 0, 2, 1.
            int groupIdx = (threatfullGroups.Count - 1);
            for (int i = 0; i < enemyUnits.Count; i++)
            {
                if (endangeredUnits.Contains(enemyUnits[i]) == false)
                {
                    if (enemyUnits[i].isEnemyUnitMage())
                    {
                        // Unthreatened mages support the rest of the army against the group, which
                        // is why they also receive the full enemy unit list.
                        enemyUnits[i].AiGoal = new MageSupportGoal(enemyUnits[i], threatfullGroups[groupIdx], enemyUnits);
                    }
                    else
                    {
                        enemyUnits[i].AiGoal = new AttackGoal(enemyUnits[i], threatfullGroups[groupIdx]);
                    }

                    groupIdx--;
                    if (groupIdx < 0)
                    {
                        groupIdx = (threatfullGroups.Count - 1);
                    }
                }
            }
        }
        else
        {
            // With no threatening group, every player group is a target and is dealt out in the
            // same strongest-first round-robin. With no player groups at all, no goals are
            // assigned here.
            int groupIdx = (playerGroups.Count - 1);
            if (groupIdx >= 0)
            {
                for (int i = 0; i < enemyUnits.Count; i++)
                {
                    if (enemyUnits[i].isEnemyUnitMage())
                    {
                        enemyUnits[i].AiGoal = new MageAttackGoal(enemyUnits[i], playerGroups[groupIdx]);
                    }
                    else
                    {
                        enemyUnits[i].AiGoal = new AttackGoal(enemyUnits[i], playerGroups[groupIdx]);
                    }

                    groupIdx--;
                    if (groupIdx < 0)
                    {
                        groupIdx = (playerGroups.Count - 1);
                    }
                }
            }
        }
        yield return null;


        enemyUnits.Clear();
        threatfullGroups.Clear();
        endangeredUnits.Clear();
        playerGroups.Clear();

        yield return null;

        // Cleanup runs before the event, so listeners are notified only after it has finished.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        notifyDataRefresh();
    }

    private void notifyDataRefresh()
    {
        if (OnDataRefreshed != null)
        {
            OnDataRefreshed();
        }
    }
}
