using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityExtentions;

/*
	Klasa bazowa dla wszystkich postaci - zawiera wszystko potrzebne do poruszania po planszy i zajmuje obszar
*/
public abstract class Entity : MonoBehaviour, IEntity
{
    public delegate void ActionEvent(object sender);

    public event ActionEvent WhenBeginMoving;
    public event ActionEvent WhenEndMoving;

    protected bool player;
	[SerializeField] protected GameObject mesh;
    protected Quaternion meshRotation;
    protected CharacterController characterController;
    protected EntityAnimationController animationController;
	protected Vector3 moveDelta = Vector3.zero;
    protected EntityMovementProperties movementProperties = new EntityMovementProperties();
    protected bool canMove = true;
	private List<GameObject> tempEffects = new List<GameObject>();
	[SerializeField] private bool plantWhenMove = true;

	public GameObject  MeshModel
	{
		get { return mesh; }
	}

    public EntityAnimationController  AnimationController
    {
        get{ return animationController; }
    }

    public EntityMovementProperties MovementProperties
    {
        get { return movementProperties; }
    }

	protected float FallingBoundary
	{
		get { return 100.0f; } 
	}

	/// <summary>
	/// The mesh turns only while moveDelta is non-zero. An identity meshRotation is treated as
	/// unset and is first read from the mesh, so turning starts from its real facing.
	/// </summary>
	protected virtual void updateMesh()
	{
		if(moveDelta!=Vector3.zero)
		{
            if(meshRotation == Quaternion.identity)
            {
                meshRotation = mesh.transform.rotation;
            }

            // The Lerp factor grows with RotationRate and frame time, so higher rates turn faster
            // toward the move direction.
            meshRotation = Quaternion.Lerp(meshRotation, 
                                            Quaternion.LookRotation(moveDelta),
                                            Time.deltaTime * movementProperties.RotationRate);

			mesh.transform.rotation = meshRotation;
		}
	}

    protected virtual void updateMovementSettings() {}

    protected Entity()
	{
	}

	/*
		Zamiast konstruktora, bo jestesmy MonoBehaviour
	*/
	protected virtual void initialize()
	{
		if(mesh == null)
		{
			// With no mesh assigned, the first child is used. The object must have at least one
			// child, or GetChild throws.
			mesh = gameObject.transform.GetChild(0).gameObject;
		}
		
		if(characterController == null)
		{
			characterController = gameObject.GetComponent<CharacterController>();
		}

        if(animationController == null)
        {
            animationController = GetComponent<EntityAnimationController>();
        }

        updateMovementSettings();
	}

    /*
        Ta korutyna usuwa efekt wizualny po jakims czasie
    */
    IEnumerator DestroyEffectAfter(GameObject _effect, float _delay)
    {
        yield return new WaitForSeconds(_delay);

        tempEffects.Remove(_effect);
        Destroy(_effect);
    }

    protected virtual void Awake()
	{
		initialize();
	}

    public bool IsMovementEnabled()
    {
        return canMove;
    }

	public virtual void Enable()
	{
        EnableMoving();

        if(characterController != null)
        {
            characterController.enabled = true;
        }
	}

	/// <summary>
	/// This relies on animationController being found in initialize. It is not null-checked here,
	/// unlike characterController in Enable.
	/// </summary>
	public virtual void Disable(bool leaveBoardNodesAlone = false)
	{
        DisableMoving();

        animationController.setMovementVelocity(0.0f);
	}

    public void EnableMoving()
    {
        canMove = true;
    }

    public void DisableMoving()
    {
        canMove = false;
    }

	public bool IsPlayer()
	{
		return player;
	}

	public void ResetTransform()
	{
		meshRotation = Quaternion.identity;
		mesh.transform.rotation = meshRotation;
		transform.position = Vector3.zero;
	}

	public bool IsMoving()
	{
		if(moveDelta.magnitude != 0.0f)
		{
			return true;
		}

		return false;
	}

	/*
		_moveDelta - kierunek ruchu postaci
	*/
	public virtual void Move( Vector3 _moveDelta )
	{
        // don't allow to move if need to
        if(!IsMovementEnabled())
        {
            return;
        }
        
		// don't allow to move if risk of floating in a space is true
		if(IsInRiskOfInfiniteFall())
        {
			return;
		}

		characterController.enabled = true;
		// The input is normalized and then scaled, so speed is always MaxVelocity whatever the
		// input length. A zero vector stays zero. SimpleMove also applies gravity.
		_moveDelta.Normalize();
        _moveDelta *= movementProperties.MaxVelocity;

		characterController.SimpleMove(_moveDelta);

		float currentVelocity = characterController.velocity.magnitude;
		animationController.setMovementVelocity(currentVelocity);

		// Planting runs 0.01 s later, after the move has been applied, to snap the character down
		// onto the ground.
		this.Delay(PlantEntity, 0.01f);

		moveDelta = _moveDelta;
		updateMesh();
	}

    /// Function used to run movement animation even if the character didn't actually move.
    /// Useful for example for creating cutscenes in which the character should run forward.
    /// Simply call this function to start the animation, and call StopFakeMovementAnimation when the cutscene ends.
    public void FakeMovementAnimation()
    {
        // Movement is disabled, so Move returns early and cannot reset the animation velocity of 2
        // during the fake run.
        DisableMoving();
        animationController.setMovementVelocity(2.0f);
    }

    public void StopFakeMovementAnimation()
    {
        EnableMoving();
        animationController.setMovementVelocity(0.0f);
    }

    public virtual void TransformTo(Transform _newTransform)
    {
        if(_newTransform != null)
        {
            gameObject.transform.position = _newTransform.position;
            meshRotation = _newTransform.rotation;
            if(mesh != null)
            {
                mesh.transform.rotation = meshRotation;
            }
        }
    }

    public void AddTemporaryEffect(GameObject _effect, float _duration = 0.0f)
    {
        if(_effect == null)
        {
            return;
        }

        GameObject tempEffect = Instantiate(_effect) as GameObject;
        tempEffect.transform.parent = this.transform;
        tempEffect.transform.localPosition = Vector3.zero;

        // A duration of 0 means the effect lasts for its child ParticleSystem's duration plus 0.1
        // s. In that case the effect must contain a ParticleSystem.
        if(_duration == 0.0f)
        {
            ParticleSystem system = tempEffect.GetComponentInChildren<ParticleSystem>();
            _duration = system.duration + 0.1f;        
        }
        tempEffects.Add(tempEffect);
        StartCoroutine(DestroyEffectAfter(tempEffect, _duration));
    }

	/*
		funkcja powoduje ze postac plantuje
	*/
	private void PlantEntity()
	{
		// we don't plant only if we are on edge
		if(!characterController.isGrounded && !IsInRiskOfInfiniteFall())
		{ 
			// The 100-unit drop is clipped by CharacterController collision. The character lands
			// on the first surface below it.
			characterController.Move(Vector3.down * 100);
		}
	}

	/*
		Funkcja sprawdza, czy pod postacia brakuje podloza
	*/
	public virtual bool IsInRiskOfInfiniteFall()
    {
		// The ray starts 1 above the pivot and reaches 100 down. If no collider is hit within that
		// range, Move and PlantEntity are both refused.
		bool result = !Physics.Raycast(transform.position + Vector3.up, Vector3.down, FallingBoundary);

		// if we detect the fall - return true
		return result;
    }

    public void NotifyThatIsBeingMoving()
    {
        if(WhenBeginMoving != null)
            WhenBeginMoving(this);
    }

    public void NotifyThatIsEndMoving()
    {
        if(WhenEndMoving != null)
            WhenEndMoving(this);
    }
}
