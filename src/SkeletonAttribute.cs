/*
 * Enemy attribute that can start buried, with Start lowering the model 2.5 units and turning off
 * the collider. The first target set starts LeaveGround, which plays the rise animation and
 * particles and raises the model after 0.5 seconds. At risingAnimationLength it turns the collider
 * back on and applies the latest target, then stops the particles 1.5 seconds later. Targets set
 * during the rise are only stored.
 */
using UnityEngine;
using System.Collections;

public class SkeletonAttribute : DynamicEnemyAttribute
{
    [SerializeField]
    private bool startUnderground = true;

    [SerializeField]
    private float risingAnimationLength = 2.2f;

    [SerializeField]
    private Transform modelToTransform;

    [SerializeField]
    private bool disablePlayerControllsWhenEnter;

    [SerializeField]
    private ParticleSystem risingParticle;

    private bool isUnderground = true;
    private bool rising;
    private GameObject lastTarget;
    private bool stopAfterRise;

    public override void SetTarget(GameObject _target)
    {
        if (disablePlayerControllsWhenEnter)
        {
            GameMaster.Instance.Player.Disable(false);
        }

        lastTarget = _target;

        if (!rising)
        {
            if (startUnderground && isUnderground)
            {
                // Reset here so that only a clear received during this rise makes the coroutine
                // clear the target afterwards.
                stopAfterRise = false;
                StartCoroutine(LeaveGround());
            }
            else
            {
                base.SetTarget(lastTarget);
            }
        }
    }

    public override void ClearTarget(GameObject _target)
    {
        base.ClearTarget(null);
        stopAfterRise = true;
    }

    private void Start()
    {
        if (startUnderground)
        {
            modelToTransform.localPosition -= Vector3.up * 2.5f;
            this.collider.enabled = false;
        }
    }

    IEnumerator LeaveGround()
    {
        rising = true;

        owner.AnimationController.playAnimationOnce(EntityAnimation.RISE);
        risingParticle.Play();

        yield return new WaitForSeconds(0.5f);

        modelToTransform.localPosition += Vector3.up * 2.5f;

        // With the default 2.2, this waits 1.7 seconds, so the collider returns 2.2 seconds after
        // the rise began.
        yield return new WaitForSeconds(risingAnimationLength - 0.5f);

        this.collider.enabled = true;

        isUnderground = false;
        rising = false;

        SetTarget(lastTarget);

        yield return new WaitForSeconds(1.5f);

        risingParticle.Stop();

        if (stopAfterRise)
        {
            lastTarget = null;
            ClearTarget(null);
        }
    }
}
