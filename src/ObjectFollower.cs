/*
 * Steers an owner without moving it. A coroutine updates MoveDirection, a unit vector or zero, and
 * other code reads that value. SetOwner records the home position and must come before SetTarget,
 * which starts the coroutine only when it isn't already running. After the target is cleared, the
 * follower pauses and heads home. The coroutine ends within 1 unit of its current goal.
 */
using UnityEngine;
using System.Collections;

public class ObjectFollower : MonoBehaviour
{

    Vector3 moveDirection;
    public Vector3 MoveDirection { get { return moveDirection; } }

    Transform owner;
    Transform currentTarget;
    Vector3 direction;
    Vector3 origin;
    bool moving = false;
    float timeWhenFollowWillContinue;


    /// <summary>
    /// Stored as an absolute time so that the remaining wait shrinks as level time passes. For
    /// example, setting 3 at time 10 leaves 2 at time 11, and the value is negative after 13.
    /// </summary>
    float TimeToWaitWithFollow
    {
        get
        {
            return timeWhenFollowWillContinue - Time.timeSinceLevelLoad;
        }
        set
        {
            timeWhenFollowWillContinue = Time.timeSinceLevelLoad + value;
        }
    }

    bool ShouldWaitWithFollow
    {
        get
        {
            return float.Epsilon <= TimeToWaitWithFollow;
        }
    }

    public void SetOwner(Transform _owner)
    {
        owner = _owner;
        origin = _owner.position;
    }

    public bool IsFollowing()
    {
        if(currentTarget != null)
        {
            return true;
        }

        return false;
    }

    public void Stop()
    {
        StopAllCoroutines();
        currentTarget = null;
        moveDirection = Vector3.zero;
        moving = false;
    }

    public void ClearTarget()
    {
        currentTarget = null;
    }

    public void SetTarget(Transform _target)
    {
        currentTarget = _target;

        if(!moving)
        {
            StartCoroutine(FollowTarget());
        }
    }

    public void WaitWithFollowFor(float minHoldTime)
    {
        TimeToWaitWithFollow = minHoldTime;
    }

    IEnumerator FollowTarget()
    {
        moving = true;

        if(currentTarget != null)
        {
            direction = currentTarget.position - owner.position;
        }
        else
        {
            direction = origin - owner.position;
        }
        moveDirection = direction.normalized;

        yield return null;

        bool switchingTarget = false;

        // After a wait, the distance check uses the last direction computed before that wait.
        while(direction.magnitude > 1f)
        {
            if (ShouldWaitWithFollow)
            {
                moveDirection = Vector3.zero;
                yield return new WaitForSeconds(TimeToWaitWithFollow);
            }
            else
            {
                if (currentTarget != null)
                {
                    direction = currentTarget.position - owner.position;
                }
                else
                {
                    // The random 0.5 to 2 second pause happens only on the first pass without a
                    // target, not on every frame of the trip home.
                    if (!switchingTarget) // Goes back to home
                    {
                        moveDirection = Vector3.zero;
                        yield return new WaitForSeconds(Random.Range(0.5f, 2f));
                        switchingTarget = true;
                    }
                    direction = origin - owner.position;
                }
                moveDirection = direction.normalized;

                yield return null;
            }
        }

        moveDirection = Vector3.zero;
        moving = false;
    }
}
