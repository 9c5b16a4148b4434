/*
 * Scene singleton, assigned in Awake, that exposes movement properties for the player and world
 * skeleton entities plus two distance tolerances to other scripts; Instance is null before Awake
 * runs.
 */
using UnityEngine;

public class MovementSettings : MonoBehaviour
{
	private static MovementSettings _instance = null;
	public static MovementSettings Instance { get {return _instance;} }
    public float NoMovementError { get { return noMovementError; } }

	[SerializeField]
	public EntityMovementProperties playerEntity = new EntityMovementProperties();
	[SerializeField]
	public EntityMovementProperties worldSkeleton = new EntityMovementProperties();

	[SerializeField]
	private float noMovementError = 0.01f;
	[SerializeField]
	private float annDistanceFromPlayer = 1.2f;

	void Awake()
	{
		_instance = this;
	}

    public float AnnDistanceFromPlayer { get { return annDistanceFromPlayer; } }
}
