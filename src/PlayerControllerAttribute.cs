/*
 * Drives the owner from an IControl each frame, but only while the game is on the world map and
 * the owner allows movement. activate and deactivate switch both the input and the owner on or
 * off.
 */
using UnityEngine;

public class PlayerControllerAttribute : Attribute {

    // so we can use other sources of input
    protected IControl input;

    public IControl ControlInput
    {
        get { return input; }
        set { input = value; }
    }

    public void updateController()
    {
        // Replaces any existing input with a new TapControl and activates it immediately.
        input = new TapControl();
        input.Activate();
    }

    public void DiscardLastInput()
    {
        ((TapControl)input).discardLastInput();
    }

    void Update()
    {
        if(owner != null && input != null && owner.IsMovementEnabled() && 
           GameMaster.Instance.CurrentGameState == GameMaster.GameState.WORLD_MAP)
        {
            Vector2 direction = input.InputValue;
            // Input x and y map to world x and z. Since Entity.Move normalizes the vector, only
            // the direction matters, not the input's magnitude.
            owner.Move(new Vector3(direction.x, 0.0f, direction.y));
        }
    }

    public override void activate()
    {
        if(input != null)
        {
            input.Activate();
        }

        if(owner != null)
        {
            owner.Enable();
        }
    }

    public override void deactivate()
    {
        if(input != null)
        {
            input.Deactivate();
        }

        if(owner != null)
        {
            owner.Disable(false);
        }
    }
}
