/*
 * When the player enters, plays the configured animation once through the player's animation
 * controller after the set delay.
 */
using UnityEngine;

public class PlayAnimationTrigger : MapTrigger
{
    [SerializeField]
    private float delay;

    [SerializeField]
    private EntityAnimation animToPlay = EntityAnimation.ATTACK;

    protected override void playerEntered(GameObject _player)
    {
        _player.GetComponent<PlayerEntity>().AnimationController.playAnimationOnce(animToPlay, delay);
    }
}
