/*
 * Makes the owner entity follow the player like AnnControllerAttribute. The differences are that
 * the spot lies diagonally behind the player, there is no re-pick on large distance, and the
 * entity stops when close to its target. A static field tracks one instance so other code can
 * teleport, show or hide it without a reference. SetPositionToPlayer places it behind the player
 * on layer 13 ground and seeds newPosition for the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FollowingCharacterAttribute : Attribute 
{
	[SerializeField][Tooltip("W jakiej odleglosci ma postac podazac")]
    private float followOffset = 3.5f;

    [Tooltip("parametr do tego jak bardzo postac ma byc z naszej prawej strony - radiany")]
    [SerializeField]
    private float followOffsetRadiansDelta = 1.0f;

    [Tooltip("parametr do tego jak bardzo postac ma byc z naszej prawej strony - przesuniecie")]
    [SerializeField]
    private float followOffsetRotationMagnitudeDelta = 1.0f;

    [SerializeField] private float maxVelocity = 0.045f;
    private Vector3 newPosition =  Vector3.zero;
    /// <summary>
    /// Only one instance is tracked: each Awake overwrites it and OnDestroy sets it to null.
    /// </summary>
    private static FollowingCharacterAttribute cedricInstance = null;

    public float FollowOffset
    {
        get { return followOffset; }
    }

    float ForceUpdateMoveOffset
    {
        // With the default offset 3.5, the teleport distance is 3.5 * 1.25 = 4.375 units behind
        // the player.
        get { return followOffset * 1.25f; }
    }

    float MaxVelocity
    {
        get { return maxVelocity; }
    }

    public static void SetFollowersPositionToPlayer()
    {
        if(cedricInstance != null) cedricInstance.SetPositionToPlayer();
    }

    public static void ShowCedric()
    {
        // Only the mesh is toggled; the entity and its follow coroutine keep running.
        if(cedricInstance != null) cedricInstance.gameObject.GetComponent<Entity>().MeshModel.SetActive(true);
    }

    public static void HideCedric()
    {
        if(cedricInstance != null) cedricInstance.gameObject.GetComponent<Entity>().MeshModel.SetActive(false);
    }

    public void SetCurrentPositionToNew()
    {
        newPosition = transform.position;
    }

    protected override void Awake()
    {
        base.Awake();

        cedricInstance = this;
    }

    protected virtual void OnDestroy()
    {
        cedricInstance = null;
    }

    IEnumerator FollowerUpdater() 
    {
        while(GameMaster.Instance.Player == null)
        {
            yield return null;
        }

        Transform _player = GameMaster.Instance.Player.MeshModel.transform;

        newPosition = Vector3.zero;

        Vector3 _lastPosition = _player.position;

        owner.MovementProperties.MaxVelocity = MaxVelocity;

        while(true)
        {
            bool  playerHasWalkFromLastHisPosition = Vector3.Magnitude(_lastPosition - _player.position) > 0.05f;
            // Evaluated before the re-pick below, so on a frame where the first spot is chosen
            // this is still true and the entity does not move until the next frame.
            bool  targetPositionIsNotSet           = newPosition == Vector3.zero;
            bool  distanceToTargetPositionIsSmall  = Vector3.Magnitude(newPosition - transform.position) < 1.5f;

            if(targetPositionIsNotSet || playerHasWalkFromLastHisPosition || distanceToTargetPositionIsSmall)
            {
                newPosition = PickNewSpot(_player);
            }
            
            _lastPosition   = _player.position;
            bool isCurrentlyFightState    = GameMaster.Instance.CurrentGameState == GameMaster.GameState.FIGHT;
            bool isCurrentlyWorldMapState = GameMaster.Instance.CurrentGameState==GameMaster.GameState.FIGHT_POPUP || 
                                            GameMaster.Instance.CurrentGameState==GameMaster.GameState.WORLD_MAP;
            // The entity walks only on the map states, with a target set, and more than 0.2 units
            // from it. Otherwise, when close to the target in any non-fight state, Move(zero)
            // stops it and sets idle animation.
            bool isTooCloseToTarget = Vector3.Magnitude(transform.position - newPosition) < 0.2f;
            if(isCurrentlyWorldMapState && !targetPositionIsNotSet &&  !isTooCloseToTarget)
            {
                owner.Move(newPosition - transform.position);
                owner.MeshModel.transform.rotation = Quaternion.Euler(0.0f, owner.MeshModel.transform.rotation.eulerAngles.y, 0.0f);
            }
            else if(isCurrentlyFightState)
            {
                // Fight placement is a fixed offset of 2.5 units back on x and 0.75 back on z,
                // facing 120 degrees.
                transform.position = _player.position + new Vector3(-2.5f, 0.0f, -0.75f);

                owner.MeshModel.transform.rotation = Quaternion.Euler(0.0f, 120.0f, 0.0f);
                owner.Move(Vector3.zero);
            }
            else if(isTooCloseToTarget)
            {
                owner.Move(Vector3.zero);
            }

            yield return null;
        }
    }

    private Vector3 PickNewSpot(Transform _player) 
    {
        // RotateTowards turns forward toward right by up to 1 radian, and the unit length is kept.
        // Negating it points back and to the player's left. Example with defaults: cos(1)*3.5 ≈
        // 1.89 units behind and sin(1)*3.5 ≈ 2.95 units left of the player.
        Vector3 targetPosition = _player.position - Vector3.RotateTowards(_player.forward, 
                                _player.right, followOffsetRadiansDelta, followOffsetRotationMagnitudeDelta) * followOffset;
		
		Vector3 leftPosition = targetPosition + _player.right * 0.5f;
		Vector3 rightPosition = targetPosition - _player.right * 0.5f;
		
		int layerMask = ((1 << 8) | (1 << 10));
		RaycastHit hit;

		// Same acceptance test as AnnControllerAttribute: clear within 1 unit on layers 8 and 10,
		// and a 0.5-radius sweep from here to the candidate hits nothing.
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

		return targetPosition;
    }

    private void SetPositionToPlayer()
    {
        // Uses the player's root transform, while the follow loop uses the player's mesh
        // transform.
        Vector3 positionToSet = GameMaster.Instance.Player.transform.position 
                                - GameMaster.Instance.Player.transform.forward * ForceUpdateMoveOffset;
        int _raycastLayers = 1 << 13;
        RaycastHit hit;
        // Casts down from 5 units above the spot for up to 10 units against layer 13 only. A hit
        // places the entity 0.1 above the ground point; a miss keeps the computed spot raised 0.3.
        if(Physics.SphereCast(positionToSet + Vector3.up * 5.0f, 0.6f, Vector3.down, out hit, 10.0f, _raycastLayers))
        {
            transform.position = hit.point + Vector3.up * 0.1f;
        }
        else
        {
            positionToSet += Vector3.up * 0.3f;
            transform.position = positionToSet;
        }

        // Setting the target to the current position makes its distance 0, which is under 1.5, so
        // the coroutine picks a fresh spot next frame.
        SetCurrentPositionToNew();
        owner.Move(Vector3.zero);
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
