/*
 * Board entity with two area attacks run as coroutines. A normal attack also damages enemies
 * beside the target and beside the troll after the hit delay, with a rising and sinking
 * ground-shake effect. PerformGroundWave raises tiles along a charge path and hits enemies as the
 * wave reaches them. It then hides the field, disables skipping and ends by queuing a SKIP action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Troll : BoardEntity
{
    #region members

    [SerializeField]
    private GameObject groundEffect;

    [SerializeField]
    private GameObject groundTileEffect;

    /// <summary>
    /// The damage multiplier passed to attackEnemy for each side enemy.
    /// </summary>
    [SerializeField]
    private float sideUnitsDamageMultiplier = 0.8f;

    [SerializeField]
    private float groundWaveAttackTimeDelay = 0.5f;

    #endregion

    public Troll()
    {
    }

    public override void performAttack(BoardEntity _entity)
    {
        base.performAttack(_entity);
        // This is null when the two positions share no direction, and attackSideEnemies then exits
        // at once.
        BoardDirection? attackDirection = BoardHelper.TryGetDirectionBetweenNodes(this.properties.BoardPosition, _entity.Properties.BoardPosition);
        StartCoroutine(attackSideEnemies(attackDirection, _entity));
    }

    public void PerformGroundWave(BoardDirection direction, int length)
    {
        StartCoroutine(groundWave(direction, length));
    }

    protected override bool CreateSpecialAttack()
    {
        special = new TrolSpecialAttack();
        return true;
    }

    private IEnumerator groundWave(BoardDirection _direction, int _length)
    {
        yield return null; // Time for SpecialAttack.Prepare() to end
        List<BoardNode> path = BoardField.Instance.ShowChargePathForDirection(_direction, this, _length);
        GameGUIController.Instance.BattleGUI.disableSkip();

        AddTemporaryEffect(SpecialsSettings.Instance.connectQTE.ParticleEffect, 0f);

        Vector2 directionVector = BoardHelper.TryGetVectorFromDirection(_direction).Value;
        BoardField.Instance.HideWholeField();
        List<GameObject> groundTiles = new List<GameObject>();
        Quaternion tileRotation = Quaternion.Euler(0f, BoardHelper.DirectionToAngle(_direction), 0f);
        // One tile per step, placed i+1 steps out and sunk to y -0.5. From (2,2) with the vector
        // (1,0) and a length of 3, tiles go to (3,2), (4,2) and (5,2).
        for (int i = 0; i < _length; ++i)
        {
            groundTiles.Add((GameObject)Instantiate(groundTileEffect));
            Vector3 _position = BoardHelper.GridToWorldPosition(this.properties.BoardPosition + directionVector * (i + 1));
            _position.y = -0.5f;
            groundTiles[i].transform.rotation = tileRotation;
            groundTiles[i].transform.position = _position;
        }

        List<BoardEntity> enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(this);
        for (int i = 0; i < enemies.Count; ++i)
        {
            // Only enemies standing on path nodes stay in the list. i is decremented after each
            // removal so the next element isn't skipped.
            if (!path.Contains(BoardField.Instance.GetNodeAt(enemies[i].Properties.BoardPosition)))
            {
                enemies.RemoveAt(i);
                --i;
            }
        }

        if (enemies.Count > 0)
        {
			// Nearest first, because the wave loop only ever checks enemies[0].
			enemies.Sort(new System.Comparison<BoardEntity>(
			   (BoardEntity e1, BoardEntity e2) => Vector3.Distance(transform.position, e1.transform.position).CompareTo(Vector3.Distance(transform.position, e2.transform.position))));
        }

        yield return new WaitForSeconds(groundWaveAttackTimeDelay);

        GameObject waveHelper = new GameObject("waveHelper");
        waveHelper.transform.position = transform.position;

        BoardField.Instance.SetNodeAsSpecial(path[0]);

        Vector3 dirToFirstTile = path[0].VisualRepresentation.transform.position - transform.position;
        
        Vector3 moveVector = dirToFirstTile.normalized;
        List<GameObject> poppedTiles = new List<GameObject>();
        Destroy(path[0].VisualRepresentation);
        
        // The helper travels at 6 units/s toward the first tile until it is 7 units from the
        // troll, which takes about 1.17 s.
        while (Vector3.Magnitude(waveHelper.transform.position - transform.position) < 7f)
        {
            waveHelper.transform.Translate(moveVector * Time.deltaTime * 6f);
            
            // A tile pops once the helper has gone farther from the troll than that tile, so tiles
            // pop in order of distance.
            if (groundTiles.Count > 0 && Vector3.Magnitude(groundTiles[0].transform.position - transform.position) < Vector3.Magnitude(waveHelper.transform.position - transform.position))
            {
                groundTiles[0].transform.position += Vector3.up * SpecialsSettings.Instance.TrollWaveHeightMultiplier;
                // Only the nearest remaining enemy is tested, and it is hit when it stands within
                // 0.5 units of the tile just raised.
                if (enemies.Count > 0 && Vector3.Magnitude(groundTiles[0].transform.position - enemies[0].transform.position) < 0.5f)
                {
                    // Damage falls by 10% per unit of distance: at 3 units it is the multiplier
                    // times 0.7, and at 10 units or more it is zero or below.
                    float hpValueMultiplier = SpecialsSettings.Instance.TrollGroundWaveHpMultiplier * (1f - Vector3.Magnitude(this.transform.position - enemies[0].transform.position) * 0.1f); 
                    
                    float damageMultiplier = hpValueMultiplier; 
                    StartCoroutine(attackEnemy(enemies[0], 0f, damageMultiplier));
                    enemies.RemoveAt(0);
                }
                poppedTiles.Add(groundTiles[0]);
                groundTiles.RemoveAt(0);
            }
            for (int i = 0; i < poppedTiles.Count; ++i)
            {
                // Popped tiles sink at 0.5 units/s and stop once they are at or below -0.5.
                if (poppedTiles[i].transform.position.y > -0.5f)
                {
                    poppedTiles[i].transform.position -= Vector3.up * Time.deltaTime * 0.5f;
                }
            }
            yield return null;
        }

        // The SKIP action is queued with a 1 s delay, which ends the troll's action.
        BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 1f);

        // Both lists together hold at most _length tiles, so one index over both destroys every
        // tile.
        for (int i = 0; i < _length; ++i)
        {
            if (i < groundTiles.Count)
            {
                Destroy(groundTiles[i]);
            }
            if (i < poppedTiles.Count)
            {
                Destroy(poppedTiles[i]);
            }
        }

        poppedTiles = null;
        groundTiles = null;
        Destroy(waveHelper);
    }

    private IEnumerator attackSideEnemies(BoardDirection? _attackDirection, BoardEntity _entity)
    {
        if (_attackDirection == null)
            yield break;
        
        List<Vector2> sideNodes = BoardHelper.GetSidePositions(_attackDirection.Value, _entity.Properties.BoardPosition);
        // Side positions around both the target and the troll count as splash cells.
        sideNodes.AddRange(BoardHelper.GetSidePositions(_attackDirection.Value, this.Properties.BoardPosition));
        
        List<BoardEntity> enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(this);
        for(int i = 0; i < enemies.Count; ++i)
        {
            if (!sideNodes.Contains(enemies[i].Properties.BoardPosition))
            {
                enemies.RemoveAt(i);
                --i;
            }
        }

        // The wait lets side damage land together with the main hit.
        yield return new WaitForSeconds(animationController.AnimationTimes.AttackHitTimeDelay);

        for (int i = 0; i < enemies.Count; ++i)
        {
            float damageMultiplier = sideUnitsDamageMultiplier; 
            StartCoroutine(attackEnemy(enemies[i], 0f, damageMultiplier));
        }

        CameraManager.Instance.performMinorShake();
        GameObject groundShake = (GameObject)Instantiate(groundEffect);
        // Parented to the troll, so the effect stays under it.
        groundShake.transform.parent = transform;
        groundShake.transform.localPosition = new Vector3(0f, -0.5f, 0f);
        groundShake.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        float timer = 0f;
        // The effect rises from -0.5 to 0 in 0.25 s (4x speed), holds for 1 s, and then sinks back
        // over 1 s before it is destroyed.
        while (timer <= 1f)
        {
            timer += Time.deltaTime * 4f;
            groundShake.transform.localPosition = new Vector3(0f, Mathf.Lerp(-0.5f, 0f, timer), 0f);
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        timer = 0f;
        while (timer <= 1f)
        {
            timer += Time.deltaTime;
            groundShake.transform.localPosition = new Vector3(0f, Mathf.Lerp(0f, -0.5f, timer), 0f);
            yield return null;
        }

        Destroy(groundShake);
    }
}
