/*
 * On entry, moves the player to a set transform, calls SetAnnPositionToPlayer, discards the last
 * input, then turns the trigger off.
 */
using UnityEngine;

public class TeleportPlayerTrigger : MapTrigger
{
    [SerializeField]
    private Transform teleportPosition;
    /// <summary>
    /// This field is not serialized and is never changed in this class, so it stays true.
    /// </summary>
    private bool disableAfter = true;

    protected override void playerEntered(GameObject _player)
    {
        GameMaster.Instance.Player.TransformTo(teleportPosition);
        GameMaster.Instance.Player.SetAnnPositionToPlayer();
        GameMaster.Instance.Player.GetComponent<PlayerControllerAttribute>().DiscardLastInput();

        if (disableAfter)
        {
            this.collider.enabled = false;
            this.gameObject.SetActive(false);
        }
    }
}
