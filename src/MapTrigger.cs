/*
 * Base for map triggers. Unity trigger callbacks for colliders tagged "Player" go to the virtual
 * playerEntered and playerExited hooks, whose default bodies raise the public PlayerEntered and
 * PlayerExited actions. A subclass override skips those actions unless it calls the base.
 * ShiftBackPlayer pushes the player out of the trigger, grounds them with a downward sphere cast,
 * and keeps them disabled until the game returns to WORLD_MAP. Awake can force this component and
 * its collider on or off, and Start makes any collider a trigger.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class MapTrigger : MonoBehaviour, IMapTrigger
{
    /// <summary>
    /// Set only by activate and deactivate, and read by isReporting. The enter and exit hooks do
    /// not check it.
    /// </summary>
    protected bool enableReporting = false;

    [SerializeField]
    private ForcedState ForceOnAwake = ForcedState.NotForced;

    /// <summary> Called when a player enters this trigger. </summary>
    public Action<GameObject> PlayerEntered;

    /// <summary> Called when a player exits this trigger. </summary>
    public Action<GameObject> PlayerExited;

    /// <summary>
    /// Fixed moves the player shiftBackDistance along the ground plane. Adaptive moves them just
    /// far enough to clear a sphere collider, and AdaptivePlusFixed adds shiftBackDistance to that.
    /// DontPush only discards input.
    /// </summary>
    private enum PushPlayerType
    {
        DontPush,
        Fixed,
        Adaptive,
        AdaptivePlusFixed
    }

    [SerializeField]
    private bool doShiftBackPlayer = true;

    [SerializeField]
    private PushPlayerType pushPlayerBackType = PushPlayerType.Adaptive;

    [SerializeField]
    private float shiftBackDistance = 1f;

    /// <summary>
    /// Added to the sphere radius so that the adaptive push clears the player's body and not only
    /// the player's centre.
    /// </summary>
    private float estimatedPlayerRadius = 0.6f;

    protected virtual void playerEntered(GameObject _player)
    {
        NotifyPlayerEnter(_player);
    }

    protected virtual void playerExited(GameObject _player)
    {
        NotifyPlayerExit(_player);
    }
    
    public void ShiftBackPlayer(GameObject _player = null)
    {
        GameMaster.Instance.Player.GetComponent<PlayerControllerAttribute>().DiscardLastInput();
        if (doShiftBackPlayer && pushPlayerBackType != PushPlayerType.DontPush)
        {
            Vector3 newPos = GameMaster.Instance.Player.transform.position;
            SphereCollider sphereCollider = this.gameObject.collider as SphereCollider;
            bool adaptiveShiftDone = false;
            if (pushPlayerBackType == PushPlayerType.Adaptive || pushPlayerBackType == PushPlayerType.AdaptivePlusFixed)
            {
                if (null != sphereCollider)
                {
                    // Example: with sphere radius 2 and the player 1.5 units from the centre, the
                    // push is 2 + 0.6 - 1.5 = 1.1 units away from the centre, or 2.1 with
                    // AdaptivePlusFixed and a shiftBackDistance of 1. At 2.6 units or more the
                    // adaptive part is clamped to 0. Unlike the fallback, this direction keeps its
                    // vertical part.
                    float distance = sphereCollider.radius + estimatedPlayerRadius;
                    Vector3 direction = GameMaster.Instance.Player.transform.position - this.transform.position;

                    distance -= direction.magnitude;
                    distance = Mathf.Max(0, distance);

                    direction.Normalize();

                    if (pushPlayerBackType == PushPlayerType.AdaptivePlusFixed)
                    {
                        distance += shiftBackDistance;
                    }

                    direction *= distance;
                    newPos += direction;
                    adaptiveShiftDone = true;
                }
            }
            // This fallback for non-sphere colliders or Fixed mode moves the player away from the
            // trigger by shiftBackDistance on the ground plane.
            if (!adaptiveShiftDone)
            {
                Vector3 direction = GameMaster.Instance.Player.transform.position - this.transform.position;
                direction.y = 0;
                direction.Normalize();
                direction *= shiftBackDistance;
                newPos = GameMaster.Instance.Player.transform.position + direction;
            }

            RaycastHit hit;
            var pc = GameMaster.Instance.Player.gameObject.GetComponent<CharacterController>();

            // Casts a sphere of radius 0.6 from 5 units above the target down 10 units, against
            // layer 13 only, and places the player 0.1 above the hit point. With no hit, the
            // unsnapped target is only raised by 0.1.
            if (Physics.SphereCast(newPos + Vector3.up * 5f, 0.6f, Vector3.down, out hit, 10f, (1 << 13)))
            {
                // A CharacterController is moved with Move so that its collision handling applies,
                // instead of setting the transform directly.
                if (null != pc)
                {
                    pc.Move((hit.point + Vector3.up * 0.1f) - GameMaster.Instance.Player.transform.position);
                }
                else
                {
                    GameMaster.Instance.Player.transform.position = hit.point + Vector3.up * 0.1f;
                }
            }
            else
            {
                newPos += Vector3.up * 0.1f;
                if (null != pc)
                {
                    pc.Move(newPos - GameMaster.Instance.Player.transform.position);
                }
                else
                {
                    GameMaster.Instance.Player.transform.position = newPos;
                }
            }

            GameMaster.Instance.Player.SetAnnPositionToPlayer();

            StartCoroutine(holdPlayer());
        }
    }

    /// <summary>
    /// Waits one frame before disabling the player, then polls every frame until the state is
    /// WORLD_MAP. A dialogue or fight started on the same entry therefore keeps the player disabled
    /// until it ends.
    /// </summary>
    IEnumerator holdPlayer()
    {
        yield return null;

        GameMaster.Instance.Player.Disable(false);

        while(GameMaster.Instance.CurrentGameState != GameMaster.GameState.WORLD_MAP)
        {
            yield return null;
        }

        GameMaster.Instance.Player.Enable();
    }

    void OnTriggerEnter(Collider _collider)
    {
        if (_collider.tag == "Player")
        {
            playerEntered(_collider.gameObject);
        }
    }

    void OnTriggerExit(Collider _collider)
    {
        if (_collider.tag == "Player")
        {
            playerExited(_collider.gameObject);
        }
    }

    void Start()
    {
        if(collider != null)
        {
            this.collider.isTrigger = true;
        }
    }

    void NotifyPlayerEnter(GameObject _player)
    {
        if (PlayerEntered != null)
        {
            PlayerEntered(_player);
        }
    }

    void NotifyPlayerExit(GameObject _player)
    {
        if (PlayerExited != null)
        {
            PlayerExited(_player);
        }
    }

    private enum ForcedState
    {
        NotForced,
        Active,
        NotActive
    }

    /// <summary>
    /// NotForced matches no case, so the component and collider keep their scene settings.
    /// </summary>
    void Awake()
    {
        switch (ForceOnAwake)
        {
            case ForcedState.Active:
                this.enabled = true;
                this.collider.enabled = true;
                break;

            case ForcedState.NotActive:
                this.enabled = false;
                this.collider.enabled = false;
                break;
        }
    }

    public void activate()
    {
        enableReporting = true;
        this.gameObject.collider.enabled = true;
    }

    public void deactivate()
    {
        enableReporting = false;
        this.gameObject.collider.enabled = false;
    }

    public bool isReporting()
    {
        return enableReporting;
    }

}
