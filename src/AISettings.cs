/*
 * Holds tuning values for the AI as public inspector fields, reachable through Instance once Awake
 * has run. Before that Instance is null, and if a second object runs Awake it replaces the first.
 */
using UnityEngine;

public class AISettings : MonoBehaviour
{
    public static AISettings Instance
    {
        get
        {
            return _instance;
        }
    }


    private static AISettings _instance = null;


    public bool visualizeMaps = true;
    public float decay = 0.1f;

    
    public int mageSpellpowerMultiplier = 200;  
    public int mageHpMultiplier = 10;

    public int unitMovePointsMultiplier = 20;   
    public int flyingUnitBonus = 100;
    public int unitAttackPointsMultiplier = 25;

    public float pathMultiplier = 3;
    public float penaltyMapMultiplier = 1;


    void Awake()
    {
        _instance = this;
    }
}
