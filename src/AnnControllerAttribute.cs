/*
 * Keeps the owner entity trailing the player. activate enables the owner and starts
 * FollowerUpdater, which waits for a player to exist and then runs once per frame. Each frame it
 * re-picks a target spot behind the player when needed, and walks toward it on the world map or
 * fight popup. During a fight it instead snaps to a fixed offset next to the player. newPosition
 * is shared with SetCurrentPositionToNew, with Vector3.zero meaning no target. deactivate disables
 * the owner and stops all coroutines, which ends the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnnControllerAttribute : Attribute
{
    [SerializeField] private float maxVelocity = 0.03f;
    /// <summary>
    /// Vector3.zero doubles as the "no target" marker, so a target exactly at the world origin
    /// would be treated as unset and picked again.
    /// </summary>
    private Vector3 newPosition =  Vector3.zero;

    float MaxVelocity
    {
        get { return maxVelocity; }
    }

    public void SetCurrentPositionToNew()
    {
        newPosition = transform.position;
    }

    IEnumerator FollowerUpdater() 
    {
        while(GameMaster.Instance.Player == null)
        {
            yield return null;
        }

        Transform _player = GameMaster.Instance.Player.MeshModel.transform;

        GameMaster.Instance.Player.SetAnnPositionToPlayer();

        newPosition = Vector3.zero;

        Vector3 _lastPosition = _player.position;

        // Entity.Move normalizes the direction and scales it by this cap, so the cap sets the
        // walking speed regardless of how far away the target is.
        owner.MovementProperties.MaxVelocity = MaxVelocity;

        while(true)
        {
            // A new spot is picked if the player moved more than 0.05 units since last frame, is
            // over 3 units away, there is no target, or the target is within 1.5 units. The last
            // case means a reached target is constantly replaced while the player stands still.
            bool  playerHasWalkFromLastHisPosition = Vector3.Magnitude(_lastPosition - _player.position) > 0.05f;
            bool  distanceToPlayerIsLarge          = Vector3.Magnitude(_player.position - transform.position) > 3.0f;
            bool  targetPositionIsNotSet           = newPosition == Vector3.zero;
            bool  distanceToTargetPositionIsSmall  = Vector3.Magnitude(newPosition - transform.position) < 1.5f;

            if(targetPositionIsNotSet || playerHasWalkFromLastHisPosition || distanceToPlayerIsLarge || distanceToTargetPositionIsSmall)
            {
                newPosition = PickNewSpot(_player);
            }
            
            // Stored after the check, so the movement test always compares against the previous
            // frame's position.
            _lastPosition   = _player.position;
            bool isCurrentlyFightState    = GameMaster.Instance.CurrentGameState == GameMaster.GameState.FIGHT;
            bool isCurrentlyWorldMapState = GameMaster.Instance.CurrentGameState==GameMaster.GameState.FIGHT_POPUP || 
                                            GameMaster.Instance.CurrentGameState==GameMaster.GameState.WORLD_MAP;

            if(isCurrentlyWorldMapState && newPosition != Vector3.zero)
            {
                Vector3 movementDestination = newPosition - transform.position;

                // Inside 0.2 units the direction becomes zero. Move then stops the entity instead
                // of normalizing a tiny vector into a full-speed step that would overshoot back
                // and forth.
                if(movementDestination.magnitude < 0.2f)
                {
                    movementDestination = Vector3.zero;
                }
            
                owner.Move(movementDestination);
                // Keeps only the yaw, so any pitch from LookRotation on a sloped move delta does
                // not tilt the model.
                owner.MeshModel.transform.rotation = Quaternion.Euler(0.0f, owner.MeshModel.transform.rotation.eulerAngles.y, 0.0f);
            }
            else if(isCurrentlyFightState)
            {
                // Snaps rather than walks: 2 units back on x and z from the player, facing a fixed
                // 120 degrees. Move(zero) sets the animation to idle.
                transform.position = _player.position + new Vector3(-2.0f, 0.0f, -2.0f);

                owner.MeshModel.transform.rotation = Quaternion.Euler(0.0f, 120.0f, 0.0f);
                owner.Move(Vector3.zero);
            }

            yield return null;
        }
    }

    private Vector3 PickNewSpot(Transform _player)
    {
        // The base spot is AnnDistanceFromPlayer units behind the player and 0.15 units against
        // the player's right vector.
        Vector3 targetPosition = _player.position - _player.forward * MovementSettings.Instance.AnnDistanceFromPlayer - _player.right * 0.15f;

        Vector3 leftPosition = targetPosition + _player.right * 0.5f;
        Vector3 rightPosition = targetPosition - _player.right * 0.5f;
        
        // Only colliders on layers 8 and 10 count as blocking in both checks.
        int layerMask = ((1 << 8) | (1 << 10));
        RaycastHit hit;

        // A candidate is taken only if nothing on those layers lies within 1 unit of it, and a
        // 0.5-radius sweep from the current position to it hits nothing. leftPosition is tried
        // before rightPosition.
        if(!Physics.CheckSphere(leftPosition, 1.0f, layerMask) && !Physics.SphereCast(transform.position, 0.5f, leftPosition - transform.position, out hit,
                   Vector3.Magnitude(leftPosition - transform.position), layerMask))
        {
            return leftPosition;
        }
        else if(!Physics.CheckSphere(rightPosition, 1.0f, layerMask) && !Physics.SphereCast(transform.position, 0.5f, rightPosition - transform.position, out hit,
                        Vector3.Magnitude(rightPosition - transform.position), layerMask))
        {
            return rightPosition;
        }

        // If both side candidates are blocked, the base spot is returned without any check.
        return targetPosition;
    }

    public override void activate()
    {
        if(owner != null)
        {
            owner.Enable();
        }

        StartCoroutine(FollowerUpdater());
    }

    public override void deactivate()
    {
        if(owner != null)
        {
            owner.Disable(false);
        }

        StopAllCoroutines();
    }
}
