/*
 * An Entity that takes its movement settings from its unit type and registers itself in a static
 * list, so AllFreezePosition and AllUnFreezePosition can disable or enable every live instance.
 * initialize sets movement before base initialization, and OnDestroy unregisters the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldEntity : Entity
{
	[SerializeField]
	private BoardEntityType _unitType;

	private static List<WorldEntity> _WorldEntities = new List<WorldEntity>();

	private BoardEntityType UnitType {
		get {
			return _unitType;
		}
	}

	protected override void initialize() {
		SetWalkingSpeed ();
		base.initialize();

		_WorldEntities.Add(this);
	}

	private void OnDestroy()
	{
		_WorldEntities.Remove(this);
	}

	public static void AllFreezePosition()
	{
		foreach(var item in _WorldEntities) {
			item.Disable(false);
		}
	}

	public static void AllUnFreezePosition()
	{
		foreach(var item in _WorldEntities) {
			item.Enable();
		}
	}

	private void SetWalkingSpeed()
	{
		// Undefined uses the worldSkeleton defaults; any other type looks up UnitSettings by the
		// enum name.
		if (UnitType == BoardEntityType.Undefined) {
			movementProperties = MovementSettings.Instance.worldSkeleton;
		} else {
			UnitProperties unitProperties = new UnitProperties(UnitSettings.Instance.getUnitProperties(UnitType.ToString()));
			movementProperties = unitProperties.MovementProperties;
		}
	}
}
