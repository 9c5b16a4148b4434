/*
 * Serializable movement settings for an entity: a movement type, a maximum velocity defaulting to
 * 0.01 and a rotation rate defaulting to 5, all readable and writable.
 */
using UnityEngine;
using System;

[Serializable]
public class EntityMovementProperties
{
	[SerializeField]
	private EntityMovementType movementType;

	[SerializeField]
	private float maxVelocity = 0.01f;

	[SerializeField]
	private float rotationRate = 5f;

	public float MaxVelocity
	{
		get
		{
			return maxVelocity;
		}
		set
		{
			maxVelocity = value;
		}
	}

	public float RotationRate
	{
		get
		{
			return rotationRate;
		}
		set
		{
			rotationRate = value;
		}
	}

	public EntityMovementType MovementType
	{
		get
		{
			return movementType;
		}
		set
		{
			movementType = value;
		}
	}
}
