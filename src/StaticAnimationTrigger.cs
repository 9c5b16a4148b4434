/*
 * Sets the Animator bool PlayerNear true when the player enters the trigger and false when it
 * leaves. With no animator assigned, only the base trigger handling runs.
 */
using UnityEngine;

public class StaticAnimationTrigger : MapTrigger
{
    [SerializeField] Animator animator = null;
    readonly string playerNearKey = "PlayerNear";

    protected override void playerEntered(GameObject _player)
    {
        base.playerEntered(_player);
        if(null != animator)
        {
            animator.SetBool(playerNearKey, true);
        }
    }

    protected override void playerExited(GameObject _player)
    {
        base.playerExited(_player);

        if(null != animator)
        {
            animator.SetBool(playerNearKey, false);
        }
    }
}
