/*
 * Drives movement by following a target. Construction creates a child GameObject that holds an
 * ObjectFollower owned by the given object. InputValue turns the follower's MoveDirection into a
 * 2D stick value. Follow only takes effect after Activate, and Deactivate clears the flag and
 * stops the follower. Unfollow and Stop pass straight to the follower whatever the flag is.
 */
using UnityEngine;

public class FollowControl : IActive, IBlockable, IControl
{
    Transform owner;

    public FollowControl(GameObject _owner)
    {
        this.owner = _owner.transform;

        initialize();
    }

    ObjectFollower follower;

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

    public Vector2 InputValue
    {
        get
        {
            // Projects the 3D direction onto the ground plane: x stays x, z becomes the second
            // axis, and y is dropped.
            return new Vector2(follower.MoveDirection.x, follower.MoveDirection.z);
        }
    }

    public bool IsActive
    {
        get
        {
            return activated;
        }
    }

    bool activated = false;

    public void Follow(GameObject _target)
    {
        if (activated)
            follower.SetTarget(_target.transform);
    }

    public void Unfollow(GameObject _target = null)
    {
        follower.ClearTarget();
    }

    public void Stop()
    {
        follower.Stop();
    }

    public void Activate()
    {
        this.activated = true;
    }

    public void Deactivate()
    {
        this.activated = false;
        follower.Stop();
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

    public void WaitWithFollowFor(float minHoldTime)
    {
        follower.WaitWithFollowFor(minHoldTime);
    }

    void initialize()
    {
        // The follower lives on its own object parented under the owner, so it moves with the
        // owner and is destroyed along with it.
        var _controlObject = new GameObject("FollowControl");
        _controlObject.tag = "Settings";
        _controlObject.layer = 2;

        follower = _controlObject.AddComponent<ObjectFollower>();
        _controlObject.transform.parent = owner;
        follower.SetOwner(owner);
    }
}
