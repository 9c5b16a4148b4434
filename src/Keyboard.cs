/*
 * Reads Unity's Horizontal and Vertical input axes as a 2D move value while activated and returns
 * zero otherwise; sensitivity is fixed at 1 and its setter ignores values.
 */
using UnityEngine;

public class Keyboard : IActive, IBlockable, IControl
{
    bool activated = false;

    public Vector2 InputValue
    {
        get
        {
            // This gate means a deactivated keyboard yields no movement even while keys are held.
            if (activated)
                return new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

            return Vector2.zero;
        }
    }


    public void Activate()
    {
        this.activated = true;
    }

    public void Deactivate()
    {
        this.activated = false;
    }

    public void EnableInputOnly()
    {
    }

    public void DisableInputOnly()
    {
    }

    public bool IsBlocked()
    {
        return activated;
    }

    public float Sensitivity
    {
        get
        {
            return 1;
        }
        set
        {
        }
    }

    public bool IsActive
    {
        get
        {
            return this.activated;
        }
    }
}
