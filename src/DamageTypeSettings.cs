/*
 * Holds damage tuning values as inspector fields: critical and weak multipliers, obstacle
 * distance, avoid-chance boosts and critical chance. They are exposed read-only through a
 * singleton set in Awake.
 */
using UnityEngine;

public class DamageTypeSettings : MonoBehaviour
{

    /// <summary>
    /// criticalMultiplier and weakMultiplier have no default here, so they are 0 unless set in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private float criticalMultiplier;

    [SerializeField]
    private float weakMultiplier;

    [SerializeField]
    private float maxDistanceToObstacle = 2;

    [SerializeField]
    private float weakAvoidChanseBoost = 1.5f;

    [SerializeField]
    private  float missAvoidChanseBoost = 3.0f;

    [SerializeField]
    private  float criticalChanse = 0.5f;

    private static DamageTypeSettings _instance = null;



    public static DamageTypeSettings Instance
    {
        get
        {
            return _instance;
        }
    }

    public float CriticalMultiplier
    {
        get
        {
            return criticalMultiplier;
        }
    }

    public float WeakMultiplier
    {
        get
        {
            return weakMultiplier;
        }
    }

    public float MaxDistanceToObstacle
    {
        get
        {
            return maxDistanceToObstacle;
        }
    }

    public float WeakAvoidChanseBoost
    {
        get { return weakAvoidChanseBoost; }
    }

    public float MissAvoidChanseBoost
    {
        get { return missAvoidChanseBoost; }
    }

    public float CriticalChanse
    {
        get { return criticalChanse; }
    }

    void Awake()
    {
        _instance = this;
    }
}
