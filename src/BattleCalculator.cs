using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Common code for battle calculations goes here.
/// </summary>
public class BattleCalculator : MonoBehaviour
{
    /// <summary>
    /// Receives the hit type ("NORMAL", "CRITICAL", "WEAK" or "MISS") and the transform where the
    /// popup text should appear.
    /// </summary>
    public delegate void OnHitMessageType(string type, Transform targetPosition);
    public static OnHitMessageType onHitMessageType;
    /// <summary>
    /// Gets the hit hp for entity. 
    /// Random hit hp for attacker against defender.
    /// Used for direct attack
    /// </summary>
    /// <returns>The hit hp for entity.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static int GetHitHpForEntity(UnitProperties _attacker, UnitProperties _defender)
    {
        // Both luck rolls below draw from this settings range, so luck values only make sense on
        // the same scale.
        float preventLuckFromMovingOutOfBounds = (float)UnitSettings.Instance.MinLuckToCalculation;
        float preventLuckFromMovingToOutOfBounds = (float)UnitSettings.Instance.MaxLuckToCalculation;

        // Attack minus defence, times stack size, before the random spread is applied.
        float currentHit = (float)GetBaseHit(_attacker, _defender);

        //Chance for critical hits, etc...
        float luckRandomBonus = GetLuckRandom(_attacker);
        string typeOfHit = "NORMAL";
        // The damage spread is applied to every outcome, so a normal hit already varies by up to
        // DamageVariation percent.
        currentHit *= luckRandomBonus;
        bool isCover = IsDefenderBehindObstacle(_attacker, _defender);
        float attackerLuck = _attacker.LuckPoints;

        // Effective luck is raw luck plus the luck difference bonus and the mage level bonus, so
        // it can go past the roll range.
        attackerLuck += GetLuckBonus(_attacker, _defender);

        // A first roll at or below luck, with no cover, gives a chance of a critical hit. A
        // covered defender can never take a critical.
        if (Random.Range(preventLuckFromMovingOutOfBounds, preventLuckFromMovingToOutOfBounds) <= attackerLuck && !isCover)
        {
            // Luck is capped at the top of the range before it is scaled by CriticalChanse, so a
            // critical can never be certain just from high luck.
            if (Random.Range(preventLuckFromMovingOutOfBounds, preventLuckFromMovingToOutOfBounds) <= Mathf.Min(attackerLuck, preventLuckFromMovingToOutOfBounds) * DamageTypeSettings.Instance.CriticalChanse)
            {
                currentHit *= DamageTypeSettings.Instance.CriticalMultiplier;
                typeOfHit = "CRITICAL";
            }
            else
            {
                typeOfHit = "NORMAL";
            }

        }
        else if (Random.Range(preventLuckFromMovingOutOfBounds, preventLuckFromMovingToOutOfBounds) <= attackerLuck)
        {
            // A weak hit happens when this roll goes above luck plus the avoid boost. Cover always
            // forces a weak hit here.
            if (Random.Range(preventLuckFromMovingOutOfBounds, preventLuckFromMovingToOutOfBounds) > (attackerLuck + DamageTypeSettings.Instance.WeakAvoidChanseBoost) || isCover) // If in cover, no matter how good was your luck, the hit is weak
            {
                currentHit *= DamageTypeSettings.Instance.WeakMultiplier;
                typeOfHit = "WEAK";
            }
            else
            {
                typeOfHit = "NORMAL";
            }
        }
        else if (Random.Range(preventLuckFromMovingOutOfBounds, preventLuckFromMovingToOutOfBounds) > (attackerLuck + DamageTypeSettings.Instance.MissAvoidChanseBoost) || isCover)
        {
            currentHit = 0;
            typeOfHit = "MISS";
        }
        else
        {
            typeOfHit = "NORMAL";
        }

        // A miss pops its text over the defender. Every other hit type pops over the attacker.
        if (onHitMessageType != null)
        {
            if (typeOfHit == "MISS")
            {
                onHitMessageType(typeOfHit, _defender.Owner.TextPopPosition);
            }
            else
            {
                onHitMessageType(typeOfHit, _attacker.Owner.TextPopPosition);
            }
        }

        // Boosters run after the hit type is decided, so they see 0 on a miss and the already
        // multiplied value on a critical or weak hit.
        List<IBoostAttack> boosters = _attacker.GetQTEAttackBoosts();
        foreach (IBoostAttack booster in boosters)
        {
            booster.ApplyHPBonus(ref currentHit);
        }

        // The cast truncates toward zero, so a result such as 7.9 becomes 7.
        return (int)currentHit;
    }

    /// <summary>
    /// Gets if Defender is behind an obstacle. 
    /// Test hit with raycast.
    /// </summary>
    /// <returns><c>true</c>, if defender was behind obstacle, <c>false</c> otherwise.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static bool IsDefenderBehindObstacle(UnitProperties _attacker, UnitProperties _defender)
    {
        bool isCover = false;
        // A unit with no scene owner can never be in cover.
        if (_attacker.Owner == null || _defender.Owner == null)
        {
            return isCover;
        }
        // Only crossbow units test for cover. Every other attacker returns false here.
        if (_attacker.Type != BoardEntityType.Crossbowman && _attacker.Type != BoardEntityType.ElfCrossbowman)
        {
            return isCover;
        }
        Vector3 origin = _attacker.Owner.TextPopPosition.position;
        Vector3 target;
        // The aim point is raised half a unit above the defender's pivot so the ray does not run
        // along the ground.
        target = _defender.Owner.gameObject.transform.position + new Vector3(0, 0.5f, 0);

        Vector3 direction = target - origin;
        direction.Normalize();

        // The ray is cast 10% longer than the real distance so it still reaches colliders at the
        // far edge of the defender.
        RaycastHit[] hits = Physics.RaycastAll(origin, direction, (target - origin).magnitude * 1.1f);

        // Starts at the attacker. If no shield is hit, the distance measured below is the full
        // attacker to target distance.
        Vector3 shorthestDistance = origin;
        GameObject defenderCollider = null;
        for (int i = 0; i < hits.Length; ++i)
        {
            if (defenderCollider == null && hits[i].collider.gameObject == _defender.Owner.gameObject)
            {
                defenderCollider = hits[i].collider.gameObject;
            }
        }

        // Keeps the "CoverShield" hit point that lies closest to the defender, not the one closest
        // to the attacker.
        for (int i = 0; i < hits.Length; ++i)
        {
            if (hits[i].collider.transform.tag == "CoverShield")
            {
                if ((hits[i].point - defenderCollider.transform.position).magnitude
                   < (shorthestDistance - defenderCollider.transform.position).magnitude)
                {
                    shorthestDistance = hits[i].point;
                }
            }
        }

        float distanceToShield = (target - shorthestDistance).magnitude;
        // Cover only counts when the nearest shield is within MaxDistanceToObstacle of the
        // defender. A shield near the attacker does not count.
        if (shorthestDistance != origin && distanceToShield < DamageTypeSettings.Instance.MaxDistanceToObstacle)
        {
            isCover = true;
        }
        return isCover;
    }

    /// <summary>
    /// Luck bonus for Mage. (Must move to proper class.)
    /// </summary>
    /// <returns>The luck bonus.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static float GetLuckBonus(UnitProperties _attacker, UnitProperties _defender)
    {
        // Example: luck 5 against 3 with multiplier 0.5 gives 1, and a level 3 mage adds 0.3, for
        // a total of 1.3. A luckier defender makes the result negative.
        float fullLuckBonus = 0;
        float mageLuckBonus = 0;
        if (_attacker.Owner != null)
        {
            Mage mage = _attacker.Owner.GetMageOfEntity();
            if (mage != null)
            {
                mageLuckBonus = mage.Level * 0.1f;
            }
        }
        fullLuckBonus = _attacker.LuckPoints - _defender.LuckPoints;
        fullLuckBonus *= UnitSettings.Instance.LuckAttackBonusMultiplier;
        return mageLuckBonus + fullLuckBonus;
    }

    /// <summary>
    /// Gets the base hit for entity. 
    /// Base value of attack reduced by the defense.
    /// </summary>
    /// <returns>The base hit.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static int GetBaseHit(UnitProperties _attacker, UnitProperties _defender)
    {
        float attack = _attacker.AttackPoints;
        float basicAttackHitBonus = attack * _attacker.BasicBonusPoints * 0.1f;
        float preDefenseAttack = attack + basicAttackHitBonus;
        // This reduces to 0.75 times defence, clamped to between 0 and 95% of the raw attack, so a
        // hit never drops below 5% of attack. Example: attack 10, bonus points 2 gives 12 before
        // defence. Defence 8 takes off 6, leaving 6. Defence 20 would take off 15, but the clamp
        // limits it to 9.5, leaving 2.5.
        float defense = -Mathf.Clamp(preDefenseAttack - (preDefenseAttack - _defender.DefensePoints * 0.75f), 0, attack * 0.95f);

        // Damage grows in a straight line with the number of stacked units.
        float currentHit = (preDefenseAttack + defense) * _attacker.getCurrentStackedUnits();
        return (int)currentHit;
    }

    /// <summary>
    /// Gets the minimum hit.
    /// Used for displaying low bound values.
    /// </summary>
    /// <returns>The minimum hit value.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static int GetMinHit(UnitProperties _attacker, UnitProperties _defender)
    {
        float currentHit = (float)GetBaseHit(_attacker, _defender);

        float variationPercentage = UnitSettings.Instance.DamageVariation;
        // Example: DamageVariation 20 gives a factor of 0.8. This matches the lowest spread
        // GetLuckRandom can roll.
        float lowBoundVariation = 1 + -(variationPercentage / 100f);
        currentHit *= lowBoundVariation;

        List<IBoostAttack> boosters = _attacker.GetQTEAttackBoosts();
        foreach (IBoostAttack booster in boosters)
        {
            booster.ApplyHPBonus(ref currentHit);
        }
        return (int)currentHit;
    }

    /// <summary>
    /// Gets the maximum hit.
    /// Used for displaying upper bound values.
    /// </summary>
    /// <returns>The max hit.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_defender">Defender.</param>
    public static int GetMaxHit(UnitProperties _attacker, UnitProperties _defender)
    {
        float currentHit = (float)GetBaseHit(_attacker, _defender);

        float variationPercentage = UnitSettings.Instance.DamageVariation;
        float upBoundVariation = 1 + (variationPercentage / 100f);
        // Example: DamageVariation 20 gives a factor of 1.2.
        currentHit *= upBoundVariation;

        List<IBoostAttack> boosters = _attacker.GetQTEAttackBoosts();
        foreach (IBoostAttack booster in boosters)
        {
            booster.ApplyHPBonus(ref currentHit);
        }

        return (int)currentHit;
    }

    /// <summary>
    /// This range is always the base hit to 1.3 times the base hit. It does not use DamageVariation
    /// and applies no boosters.
    /// </summary>
    public static void GetHitHpRangeForEntity(UnitProperties _attacker, UnitProperties _defender, out int _minHp, out int _maxHp)
    {
        float hit = GetBaseHit(_attacker, _defender);

        float minHit = hit;
        float maxHit = hit * 1.3f;
        _minHp = (int)minHit;
        _maxHp = (int)maxHit;
    }

    /// <summary>
    ///  Rolls between minium damage and maximum damage. In excel it's generally min + (max - min) * rand or min + max * rand - min * rand
    /// </summary>
    ///  <param name="_attacker">Attacker.</param>
    /// <returns>The variation of the attack.</returns>
    private static float GetLuckRandom(UnitProperties _attacker)
    {
        // Starting at 0 means the first roll always wins. With one try the result is just that
        // roll.
        float bestHit = 0;
        int luckTries = 1; //previously used for Thrud unit, each unit should have 1
        float variationPercentage = UnitSettings.Instance.DamageVariation;

        float def = 0;
        for (int i = 0; i < luckTries; i++)
        {
            // Example: a variation of 20 gives a factor between 0.8 and 1.2.
            def = 1 + Random.Range(-variationPercentage, variationPercentage) / 100f;
            bestHit = Mathf.Max(bestHit, def);
        }
        return bestHit;
    }

    public static int GetHitHpForSpell(Mage _attacker, int _spellAttackPower, UnitProperties _defender)
    {
        float currentHit = 1;
        currentHit = _attacker.MageProperties.Spellpower * (1 + _attacker.MageProperties.CastSpeedBonus) * _spellAttackPower;
        // The floor of 1 is applied before boosters, so boosters may still change the final value.
        if (currentHit < 1)
        {
            currentHit = 1;
        }

        List<IBoostAttack> boosters = _attacker.Properties.GetQTEAttackBoosts();
        foreach (IBoostAttack booster in boosters)
        {
            booster.ApplyHPBonus(ref currentHit);
        }

        return (int)currentHit;
    }

    /// <summary>
    /// Gets the heal hp for spell.
    /// </summary>
    /// <returns>The heal hp for spell.</returns>
    /// <param name="_attacker">Attacker.</param>
    /// <param name="_target">Target.</param>
    /// <param name="_spellHealPoints">Spell health point.</param>
    public static int GetHealHpForSpell(Mage _attacker, int _spellHealPoints, UnitProperties _target)
    {
        int currentHit = 1;
        // Truncated to int before the floor is applied, so anything under 1 becomes 1.
        currentHit = (int)(_attacker.MageProperties.Spellpower * (1 + _attacker.MageProperties.CastSpeedBonus) * _spellHealPoints);
        if (currentHit < 1)
        {
            currentHit = 1;
        }
        return currentHit;
    }

    /// <summary>
    /// Gets all foes within reach.
    /// </summary>
    /// <returns>All foes within reach.</returns>
    /// <param name="_entity">Entity.</param>
    /// <param name="_walkableArea">Walkable area.</param>
    public static List<BoardEntity> GetAllFoesWithinReach(BoardEntity _entity, List<BoardNode> _walkableArea)
    {
        List<BoardEntity> enemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(_entity);
        List<BoardEntity> enemiesInReach = new List<BoardEntity>();
        for (int i = 0; i < enemies.Count; ++i)
        {
            // This is a cheap filter using attack range plus move points. Only enemies that pass
            // it get the per-tile check.
            if (IsEnemyWithinDirectRangeToAttack(_entity, enemies[i]))
            {
                // One reachable tile that allows a direct attack is enough. The break stops each
                // enemy from being added twice.
                for (int j = 0; j < _walkableArea.Count; ++j)
                {
                    if (CanEnemyBeAttackedDirectly(new Vector2(_walkableArea[j].X, _walkableArea[j].Y), _entity.Properties.BoardSize,
                                                    enemies[i].Properties.BoardPosition, enemies[i].Properties.BoardSize, _entity.Properties.AttackRange))
                    {
                        enemiesInReach.Add(enemies[i]);
                        break;
                    }
                }
            }
        }
        return enemiesInReach;
    }

    /// <summary>
    /// Finds the closest tile to.
    /// </summary>
    /// <returns>The closest tile to.</returns>
    /// <param name="_availableArea">Available area.</param>
    /// <param name="_tile">Tile.</param>
    public static Vector2 FindClosestTileTo(List<BoardNode> _availableArea, Vector2 _tile, int attackRange = 1)
    {
        if (_availableArea.Count == 0)
        { // if no tiles, means that enemy is inside of you
            // (-1,-1) is the same "no tile" marker that MoveEntityCloseTo treats as "not
            // predefined".
            return -Vector2.one;
        }
        Vector3 targetTile = BoardHelper.GridToWorldPosition(_tile);
        Vector2 closestTile = new Vector2(_availableArea[0].X, _availableArea[0].Y);
        float distance = (targetTile - _availableArea[0].WorldPosition).magnitude;
        // If the first tile is closer than attack range, its distance is set above range so any
        // valid tile replaces it. Without a valid tile, it is still returned.
        if (distance < attackRange)
        {
            distance = attackRange + 2;
        }

        for (int i = 1; i < _availableArea.Count; ++i)
        {
            float potentialDistance = (targetTile - _availableArea[i].WorldPosition).magnitude;
            // A candidate tile must be at least attack range away, strictly closer than the
            // current best, and FREE. The first tile is never checked for FREE.
            if (potentialDistance < distance && potentialDistance >= attackRange
                && _availableArea[i].NodeState == BoardNodeState.FREE)
            {
                distance = potentialDistance;
                closestTile = new Vector2(_availableArea[i].X, _availableArea[i].Y);
            }
        }
        return closestTile;
    }

    /// <summary>
    /// Determines whether Enemy is Within Direct Range for unit to attack.
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy within direct range to attack the specified _entity _enemy; otherwise, <c>false</c>.</returns>
    /// <param name="_entity">Entity.</param>
    /// <param name="_enemy">Enemy.</param>
    public static bool IsEnemyWithinDirectRangeToAttack(BoardEntity _entity, BoardEntity _enemy)
    {
        int minimalDistance = GetDistanceBetweenEntities(_entity.Properties.BoardPosition, _entity.Properties.BoardSize,
                                                          _enemy.Properties.BoardPosition, _enemy.Properties.BoardSize);

        // Unlike the other range checks, no 1 is added here, so this is one tile more lenient than
        // IsEnemyWithinRangeToAttack.
        if (minimalDistance > _entity.Properties.AttackRange + _entity.Properties.MovePoints)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Determines if current entity can attack another
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy within distance to attack the specified _entity; otherwise, <c>false</c>.</returns>
    /// <param name="_currentUnitProperties">Attacker's unit properties</param>
    /// <param name="_entity">what does attacker trying to attack</param>
    /// <param name="_entitySize">entity size on a node field</param>
    public static bool IsEnemyWithinRangeToAttack(UnitProperties _currentUnitProperties, Vector2 _entity, Vector2 _entitySize)
    {
        int minimalDistance = GetDistanceBetweenEntities(_currentUnitProperties.BoardPosition, _currentUnitProperties.BoardSize,
                                                          _entity, _entitySize) + 1;

        if (minimalDistance > _currentUnitProperties.AttackRange + _currentUnitProperties.MovePoints)
        {
            return false;
        }
        return true;
    }

    public static bool CanEnemyBeAttackedDirectly(Vector2 _from, Vector2 _fromSize, Vector2 _to, Vector2 _toSize, int _attackRange)
    {
        // Adding 1 turns the gap count into a range, so touching units (gap 0) are in range 1.
        int minimalDistance = GetDistanceBetweenEntities(_from, _fromSize, _to, _toSize) + 1;
        if (minimalDistance > _attackRange)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Determines if current target within attack range
    /// </summary>
    /// <returns><c>true</c> if this instance is enemy within distance to attack the specified _entity; otherwise, <c>false</c>.</returns>
    /// <param name="_currentUnitProperties">Attacker's unit properties</param>
    /// <param name="_entity">what does attacker trying to attack</param>
    /// <param name="_entitySize">entity size on a node field</param>
    public static bool CanEnemyBeAttackedDirectly(UnitProperties _currentUnitProperties, Vector2 _entity, Vector2 _entitySize)
    {
        int minimalDistance = GetDistanceBetweenEntities(_currentUnitProperties.BoardPosition, _currentUnitProperties.BoardSize,
                                                          _entity, _entitySize) + 1;

        if (minimalDistance > _currentUnitProperties.AttackRange)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Gets the distance between entities.
    /// </summary>
    /// <returns>The distance between entities.</returns>
    /// <param name="_current">_current entity position.</param>
    /// <param name="_size">_size of the entity.</param>
    /// <param name="_entity">_entity position.</param>
    /// <param name="_entitySize">_entitySize.</param>
    public static int GetDistanceBetweenEntities(Vector2 _current, Vector2 _size, Vector2 _entity, Vector2 _entitySize)
    {
        // The size offset comes from the unit that lies on the lower side on each axis. The result
        // counts empty tiles between the two units along X and Y combined.
        int currentX = (int)_size.x - 1;
        int currentY = (int)_size.y - 1;
        if (_entity.x < _current.x)
        {
            currentX = (int)_entitySize.x - 1;
        }
        if (_entity.y < _current.y)
        {
            currentY = (int)_entitySize.y - 1;
        }
        // Example: two 1x1 units at (0,0) and (2,0) give 2 - 0 + 0 - 0 - 1 = 1 tile between them.
        // Side by side they give 0. Diagonal neighbours give 1.
        int distance = Mathf.Abs((int)(_entity.x - _current.x))
                        - currentX + Mathf.Abs((int)(_entity.y - _current.y))
                        - currentY - 1;

        return distance;
    }

    /// <summary>
    /// Determines whether specified node is within given nodes area.
    /// </summary>
    /// <returns><c>true</c> if this instance is node within nodes area the specified _testNode _nodes; otherwise, <c>false</c>.</returns>
    /// <param name="_testNode">_test node.</param>
    /// <param name="_nodes">_nodes.</param>
    public static bool IsNodeWithinNodesArea(BoardNode _testNode, List<BoardNode> _nodes)
    {
        for (int i = 0; i < _nodes.Count; ++i)
        {
            if (_nodes[i].isTheSameNode(_testNode))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the ally entities within square area.
    /// </summary>
    /// <returns>The ally entities within area.</returns>
    /// <param name="_entity">_entity position.</param>
    /// <param name="_area">_area of the actions.</param>
    public static List<BoardEntity> FindAllyEntitiesWithinArea(BoardEntity _entity, Vector2 _area)
    {
        List<BoardEntity> allies = new List<BoardEntity>();

        // Player and enemy units are both tested, so despite the name this returns units from
        // either side that are inside the area.
        List<BoardEntity> units = BattleMaster.Instance.UnitsController.getPlayerUnits();
        units.AddRange(BattleMaster.Instance.UnitsController.getEnemyUnits());
        //add the current unit since it's certainly in the area
        allies.Add(_entity);

        for (int i = 0; i < units.Count; ++i)
        {
            // Mages that cannot be attacked are never included in area effects.
            if (units[i] == _entity || (units[i] is Mage && !(units[i] as Mage).CanBeAttacked()))
            {
                continue;
            }
            if (IsEntityWithinField(units[i], _entity.Properties.BoardPosition, _area))
            {
                allies.Add(units[i]);
            }
        }
        return allies;
    }

    /// <summary>
    /// Determines whether specified entity is within entity field centered at the selected position.
    /// </summary>
    /// <returns><c>true</c> if this instance is entity within field the specified _entity _center _area; otherwise, <c>false</c>.</returns>
    /// <param name="_entity">_entity position.</param>
    /// <param name="_center">_center of the spell.</param>
    /// <param name="_area">_area of the action.</param>
    public static bool IsEntityWithinField(BoardEntity _entity, Vector2 _center, Vector2 _area)
    {
        Vector2 distance = _center - _entity.Properties.BoardPosition;
        distance.x = Mathf.Abs(distance.x);
        distance.y = Mathf.Abs(distance.y);
        // Half sizes use integer division. Example: a 3x3 area with a 1x1 unit accepts offsets up
        // to 1 on each axis.
        distance.x -= (int)(_area.x / 2) - (int)(_entity.Properties.BoardSize.x / 2);
        distance.y -= (int)(_area.y / 2) - (int)(_entity.Properties.BoardSize.y / 2);
        if (distance.x <= 0 && distance.y <= 0)
        {
            return true;
        }
        return false;
    }
}
