using UnityEngine;

/// <summary>
/// Wraps a Joy; every member except IsActive returns a neutral value while no Joy is set.
/// </summary>
public class Joystick : ABlockableControl, IActive, IBlockable, IControl
{
    protected Joy joy = null; //for contextual menu game object full of settings, needs to be accessable as a joystick

    //sets up joy
    public void setJoy(Joy _joy)
    {
        joy = _joy;
    }

    //IControl methods
    public float Sensitivity
    {
        get { if (joy != null) return joy.Sensitivity; return 0f; }
        set { if (joy != null) joy.Sensitivity = value; }
    }

    public Vector2 InputValue
    {
        get { if (joy != null)  return joy.getInput(); return Vector2.zero; }
    }

    public void EnableInputOnly()
    {
    }

    public void DisableInputOnly()
    {
    }

    public void Activate()
    {
        if (joy != null)
            joy.activate();
    }

    public void Deactivate()
    {
        if (joy != null)
            joy.deactivate();
    }

    //IActive - methods
    override public bool IsActive
    {
        // Unlike the other members this needs a Joy and throws when none is set.
        get { return joy.isActive(); }
    }

}
