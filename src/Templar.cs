/*
 * Board entity that uses a special attack type and deals dash damage to listed enemies as it
 * passes within reach of them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Templar : BoardEntity
{
	public Templar()
    {
	}

    protected override bool CreateSpecialAttack()
    {
        special = new TemplarSpecialAttack();
        return true;
    }

    public void PerformDash(List<BoardEntity> enemies, List<int> enemiesHitHP)
    {
        StartCoroutine(HitNearbyEnemies(enemies, enemiesHitHP));
    }

    private IEnumerator HitNearbyEnemies(List<BoardEntity> enemies, List<int> enemiesHitHP)
    {
        // Only the first enemy is checked each frame, so hits land strictly in list order. The two
        // lists are parallel and are emptied in place, which also changes the caller's lists.
        while(enemies.Count > 0)
        {
            if(Vector3.Distance(transform.position, enemies[0].transform.position) < 1.5f)
            {
                enemies[0].performHit(enemiesHitHP[0]);
                enemies.RemoveAt(0);
                enemiesHitHP.RemoveAt(0);
            }

            yield return null;
        }
    }
}
