/*
 * Enemy attribute that follows a target directly, or uses autoTarget when the target is null. With
 * a StepsMover assigned, it first follows the mover's transform and steps it through its points,
 * then switches to the real target. A Player-tagged collider entering its trigger stops all
 * following when stopNearFinalTarget is on.
 */
using UnityEngine;
using System.Collections;

public class PlayerFollowingAttribute : DynamicEnemyAttribute {

    [SerializeField]
    bool disablePlayerControllsWhenEnter;

    [SerializeField]
    StepsMover stepsMover;

    GameObject baseTarget;

    [SerializeField]
    GameObject autoTarget;

    [SerializeField]
    bool stopNearFinalTarget = true;

    public override void SetTarget(GameObject _target)
    {
        if (disablePlayerControllsWhenEnter)
        {
            GameMaster.Instance.Player.Disable(false);
        }

        if (stepsMover == null)
        {
            _target = _target ?? autoTarget;
            base.SetTarget(_target);
        }
        else
        {
            baseTarget = _target;
            StartCoroutine(performMoveSteps());
            base.SetTarget(stepsMover.MoverTransform.gameObject);
        }
    }

    public override void ClearTarget(GameObject go)
    {
        base.ClearTarget(go);
        StopAllCoroutines();
        baseTarget = null;
    }

    void OnTriggerEnter(Collider _collider)
    {
        if(stopNearFinalTarget && _collider.tag == "Player")
        {
            StopAllCoroutines();
            ClearTarget(null);
            deactivate();
        }
    }

    IEnumerator performMoveSteps()
    {
        stepsMover.begin();

        // Runs when the mover has no points left. It stops this coroutine, turns off the attention
        // trigger's collider, and then follows the saved target or clears targeting.
        stepsMover.OnMovementFinished += delegate
        {
            StopAllCoroutines();
            if (attentionTrigger != null)
            {
                attentionTrigger.collider.enabled = false;
            }
            if (baseTarget != null)
            {
                base.SetTarget(baseTarget);
            }
            else
            {
                base.ClearTarget(null);
            }
        };

        while(true)
        {
            // The mover moves on only once this object is within 1 unit of it, so the owner is led
            // from point to point.
            if(Vector3.Magnitude(transform.position - stepsMover.MoverTransform.position) < 1f)
            {
                stepsMover.nextStep();
            }

            yield return null;
        }
    }
}
