/*
 * Exposes offset bounds and force multipliers for accelerometer input as read-only properties on a
 * scene singleton. Instance stays null until Awake runs, and the values can only be set in the
 * inspector, not from code.
 */
using UnityEngine;

public class AccelerometerSettings : MonoBehaviour {

    private static AccelerometerSettings instance = null;

    public static AccelerometerSettings Instance
    {
        get { return instance; }
    }

    public float MinXOffset
    {
        get { return minXOffset; }
    }

    public float MaxXOffset
    {
        get { return maxXOffset; }
    }

    public float MinYOffset
    {
        get { return minYOffset; }
    }

    public float MaxYOffset
    {
        get { return maxYOffset; }
    }

    public float XForceMultiplier
    {
        get { return xForceMultiplier; }
    }

    public float YForceMultiplier
    {
        get { return yForceMultiplier; }
    }

    /// <summary>
    /// The default bounds are symmetric on X (-20 to 20) but not on Y (-3 to 1.5).
    /// </summary>
    [SerializeField]
    private float minXOffset = - 20.0f;
    [SerializeField]
    private float maxXOffset = 20.0f;
    [SerializeField]
    private float minYOffset = -3.0f;
    [SerializeField]
    private float maxYOffset = 1.5f;
    [SerializeField]
    private float xForceMultiplier = 4.0f;
    [SerializeField]
    private float yForceMultiplier = 4.0f;


    void Awake()
    {
        instance = this;
    }
}
