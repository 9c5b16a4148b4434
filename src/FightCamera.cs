/*
 * Positions the battle camera each LateUpdate as a damped follow camera behind properties.Target,
 * shifted by a drag offset and scaled by a zoom ratio, and looking toward a point that leans
 * toward a smoothed entity position. beginActionCamera and closeUpTo snapshot the properties and
 * position. endActionCamera and restoreFromCloseUp rebuild from the CameraSettings fight preset
 * and return to that position, while customStaticCamera pauses the follow loop. Enabling resets to
 * the arena-centre defaults and subscribes to preset changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FightCamera : MonoBehaviour, ICamera {
	
	[SerializeField]
	private CameraProperties properties = new CameraProperties();
	[SerializeField]
	private float minCameraZPosition = -70.5f;
	[SerializeField]
	private float battlegroundZPosition = 10.5f;
	
	private CameraProperties lastCameraProperties;
	private Vector3 lastMoveOffset;
	/// <summary>
	/// Drag offset added to the follow position and look point. Drags clamp x and z to the limits
	/// from CalculateSideCameraOffsets; y is 1 during an action shot and 0 after the defaults.
	/// </summary>
	private Vector3 moveOffset = new Vector3(0.0f, 1.0f, 0.0f);
	private float offsetDistanceRatio = 1.0f;
	private float lastOffsetRatio = 1.0f;
	private float fightHorizontalCameraOffset;
	private float fightVerticalCameraOffset;

	private Transform entityTarget;
	private Transform lastTarget;
	/// <summary>
	/// Smoothed entityTarget position, closing 1.5 × deltaTime of the remaining gap each frame; the
	/// look point leans toward it.
	/// </summary>
	private Vector3 blendTarget;
	private bool inActionCamera = false;
	private Vector3 lastCameraPosition;
	private float lastHeight;

	private float targetOffsetRatio = 0.0f;
	private bool closeUp = false;
	
	private bool isCustomStaticCam = false;
	public bool IsCustomCam
	{
		get
		{
			return isCustomStaticCam;	
		}
	}

	private GameObject camHelper;
	private bool isGroupCloseUp = false;
			
	public void beginActionCamera(GameObject _target, GameObject _actionCam)
	{
		// Ends the static mode so the follow loop resumes. The snapshot is taken only when none
		// exists, so after a close-up or an earlier shot the oldest pose is kept to return to.
		endCustomStaticCam();
				
		// zapisz obecne ustawienia kamery żeby później je przywrócić
		if (lastCameraProperties == null)
		{
			lastCameraProperties = new CameraProperties(properties);
			lastCameraPosition = transform.position;
		}
				
		inActionCamera = true;
		lastMoveOffset = moveOffset;
		moveOffset = new Vector3(0.0f, 1.0f, 0.0f);
		lastOffsetRatio = offsetDistanceRatio;
		offsetDistanceRatio = 1.0f;
				
		// wyzeruj początkowe właściwości kamery
		properties = new CameraProperties();
				
		// ustaw parametry kamery na podstawie prefaba
		properties.Target = _target.transform;
		// Derived from the prefab's offset: localPosition (0, 2, -4) gives Height 3 and Distance
		// √20 ≈ 4.47, and the yaw comes from its world rotation.
		properties.Height = 1.0f + _actionCam.transform.localPosition.y;
		properties.Distance = _actionCam.transform.localPosition.magnitude;
		properties.FixedAngle = _actionCam.transform.eulerAngles.y;
				
		// ustaw obecną pozycję kamery
		transform.position = properties.Target.position - Vector3.down;
		// This placement only covers the first frame. From the next LateUpdate the follow loop,
		// with fixed rotation on by default, applies FixedAngle, Distance and Height.
		transform.position -= properties.FixedAngle * Vector3.forward * properties.Distance;
		transform.position = new Vector3(transform.position.x, properties.Height, transform.position.z);	
		transform.LookAt(properties.Target);
	}
			
	public void endActionCamera()
	{
		// Restores only after an action shot that has a snapshot. resetCameraToDefault runs in
		// every case, so the preset properties and target are replaced at once by the arena
		// defaults, and only the restored position carries over.
		if (inActionCamera && lastCameraProperties != null)
		{
			properties = new CameraProperties(CameraSettings.Instance.FightCamera);
			properties.Target = lastCameraProperties.Target; // zresetuj ustawienia ale zachowaj target				
			lastCameraProperties = null; // jeśli istnieje (bo jest sens w łapaniu tutaj tylko jeżeli kamera jest w trybie fight camera action, a nie np dialogowa, etc...
			offsetDistanceRatio = lastOffsetRatio;
			transform.position = lastCameraPosition;
		}
		resetCameraToDefault();
		inActionCamera = false;
	}

	public void customStaticCamera(Transform _target, Vector3 _offset)
	{
		isCustomStaticCam = true;
		transform.position = _target.position + _offset;
		// If the offset puts the camera below minCameraZPosition, a fixed fallback offset is used
		// with no second check: target z -68 plus offset z -5 gives -73, which is below -70.5, so
		// the fallback applies.
		if (transform.position.z < minCameraZPosition)
			transform.position = _target.position + new Vector3(-1.37446f, 4.288032f, -3.05681f);

		transform.LookAt(_target);
	}
			
	public void endCustomStaticCam()
	{
		isCustomStaticCam = false;
	}
			
	public void closeUpTo(Transform _entity , float height = 5 , float minDistanceRatio  = 1f)
	{ 
		endCustomStaticCam();
		// save original camera properties only if not done already or
		if (lastCameraProperties == null)
		{
			lastCameraProperties = new CameraProperties(properties);
			lastCameraPosition = transform.position;
		}
		lastTarget = entityTarget;
		// Target and entityTarget both become the entity, so blendTarget starts sliding toward it.
		// The snapshot is a copy because Height is edited in place on properties.
		properties.Target = _entity;	
		entityTarget = _entity;
		lastHeight = properties.Height;
		properties.Height = height;		
		
		lastOffsetRatio = offsetDistanceRatio;
		targetOffsetRatio = minDistanceRatio;

		closeUp = true;
	}
	
	public void restoreFromCloseUp()
	{
		// Rebuilds from the preset, reusing only the snapshot's target. moveOffset comes back from
		// lastMoveOffset, which only beginActionCamera records; closeUp and entityTarget are left
		// as they are.
		if (closeUp && lastCameraProperties != null)
		{
			properties = new CameraProperties(CameraSettings.Instance.FightCamera);
			properties.Target = lastCameraProperties.Target; // restore original target
			moveOffset = lastMoveOffset;
			lastCameraProperties = null; // its a little bit buggy (cause entity can be changed before restoring any previous state) but probably will work
			offsetDistanceRatio = lastOffsetRatio;
			transform.position = lastCameraPosition;
		}
	}

	public void ForceCamToFieldDefault()
	{
		currentUnitChanged(null);
	}
	
	/// <summary>
	/// The entity argument is ignored. entityTarget goes back to properties.Target, so the look
	/// point drifts back with blendTarget.
	/// </summary>
	private void currentUnitChanged(BoardEntity entity)
	{
		entityTarget = properties.Target;
	}
	
	private void OnDisable()
	{
		CameraSettings.Instance.OnFightCameraPropertiesChanged -= propertiesChanged;
	}
	
	private void OnEnable()
	{
		CameraSettings.Instance.OnFightCameraPropertiesChanged += propertiesChanged;
		SetDefaultCameraSettings();
	}

	private void OnDestroy()
	{
		CameraSettings.Instance.OnFightCameraPropertiesChanged -= propertiesChanged;
	}

	/// <summary>
	/// Keeps the broadcast object itself, not a copy, so later zoom changes write into it.
	/// </summary>
	private void propertiesChanged(CameraProperties _newProperties)
	{
		properties = _newProperties;		
	}
		
	private void LateUpdate()
	{	
		if (isCustomStaticCam || !properties.hasTarget() || entityTarget == null || CameraManager.Instance.isShaking())
			return;
			
		float wantedRotationAngle = properties.Target.eulerAngles.y;
		// Example: target y 0, Height 10 and ratio 0.95 give 0 + 1 + 9.5 = 10.5.
		float	wantedHeight = properties.Target.position.y + 1.0f + properties.Height * offsetDistanceRatio;
		float	currentRotationAngle = transform.eulerAngles.y;
		float	currentHeight = transform.position.y;
					
		// Damp the rotation around the y-axis
		if (properties.isRotationYFixed())
		{
			// force fixed angle
			wantedRotationAngle = properties.FixedAngle;
						
			// force instant movement
			currentRotationAngle = properties.FixedAngle;
		}
				
		if (currentRotationAngle != wantedRotationAngle)
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, properties.RotationDamping * Time.deltaTime);

					
		// dampChangeHeight the height
		if (currentHeight != wantedHeight)
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, properties.HeightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane
		transform.position = properties.Target.position;
		transform.position += moveOffset;
		transform.position -= currentRotation * Vector3.forward * properties.Distance * offsetDistanceRatio;
		
		if (blendTarget != entityTarget.position)
		{
			blendTarget = Vector3.Lerp(blendTarget, entityTarget.position, 1.5f * Time.deltaTime);
		}
			
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);				
		
		// The look point leans toward blendTarget by 1 - ratio. At 0.95 it sits 5% of the way from
		// the target to blendTarget; at ratio 1 it ignores blendTarget.
		transform.LookAt(properties.Target.position + (blendTarget - properties.Target.position) * (1.0f - offsetDistanceRatio) + moveOffset);
		
	}
	private void OnPinch(PinchGesture gesture)
	{
		zoomCamera(-gesture.Delta * properties.PinchZoomSpeed);
	}
			
	private void OnDrag(DragGesture gesture)
	{
		if (GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT || inActionCamera || isCustomStaticCam)
			return;

		if (BattleMaster.Instance == null || BattleMaster.Instance.UnitsController.getCurrentUnit() == null ||
		    BattleMaster.Instance.UnitsController.getCurrentUnit().isEnemySide())
		{
			return;
		}

		if (gesture.Phase == ContinuousGesturePhase.Updated)
		{
			moveCamera(-gesture.DeltaMove);
		}
	}
			
	private void zoomCamera(float _delta)
	{
		if (GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT || inActionCamera || isCustomStaticCam)
			return;
			
		if (BattleMaster.Instance == null || BattleMaster.Instance.UnitsController.getCurrentUnit() == null 
					|| BattleMaster.Instance.UnitsController.getCurrentUnit().isEnemySide())
		{
			return;
		}
			
		// Moves the camera at once along its current yaw rather than waiting for the follow loop,
		// then recomputes the drag limits for the new ratio; for example, ratio 0.95 with delta
		// -0.1 becomes 0.85.
		if (properties.AllowPlayerZoom)
		{
			properties.CurrentDistanceRatio += _delta;
			properties.CurrentDistanceRatio = Mathf.Clamp(properties.CurrentDistanceRatio, properties.MinDistanceRatio, properties.MaxDistanceRatio);
					
			if (properties.CurrentDistanceRatio >= properties.MinDistanceRatio && properties.CurrentDistanceRatio <= properties.MaxDistanceRatio)
			{
				float _distanceTick = properties.Distance * properties.CurrentDistanceRatio;
				offsetDistanceRatio = properties.CurrentDistanceRatio;
				float	wantedHeight = properties.Target.position.y + 1.0f + properties.Height * offsetDistanceRatio;
					
				transform.position = properties.Target.position;
				transform.position -= Quaternion.Euler(0, transform.eulerAngles.y, 0) * Vector3.forward * _distanceTick;
				transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);		
				transform.LookAt(properties.Target.position + new Vector3(0.0f, 1.0f, 0.0f) + moveOffset);
					
				CalculateSideCameraOffsets();
			}
		}
				
	}
			
	private void moveCamera(Vector2 _delta)
	{
		if (inActionCamera)
			return;
				
		float _offsetX = moveOffset.x + _delta.x * CameraSettings.Instance.FightCameraDragSpeedXMultiplier;
		float _offsetZ = moveOffset.z + _delta.y * CameraSettings.Instance.FightCameraDragSpeedYMultiplier;
				
		_offsetX = Mathf.Clamp(_offsetX, -fightHorizontalCameraOffset, fightHorizontalCameraOffset);
		_offsetZ = Mathf.Clamp(_offsetZ, -fightVerticalCameraOffset, fightVerticalCameraOffset);
				
		Vector3 newOffset = new Vector3(_offsetX, moveOffset.y, _offsetZ);
		moveOffset = newOffset;
	}
			
	/// <summary>
	/// The limit used is min + (max - min) × (1 - offsetDistanceRatio), so zooming in widens the
	/// drag range: ratio 0.95 with min 2 and max 6 gives 2 + 4 × 0.05 = 2.2.
	/// </summary>
	private void CalculateSideCameraOffsets()
	{
		float _diff = offsetDistanceRatio - properties.MinDistanceRatio;
		_diff = (_diff / (properties.MaxDistanceRatio - properties.MinDistanceRatio));
		_diff = 1.0f - offsetDistanceRatio;
		float minHorizontal = CameraSettings.Instance.FightCameraMinHorizontalOffset;
		float minVertical = CameraSettings.Instance.FightCameraMinVerticalOffset;
		float _diffHorizontal = CameraSettings.Instance.FightCameraMaxHorizontalOffset - CameraSettings.Instance.FightCameraMinHorizontalOffset;
		float _diffVertical = CameraSettings.Instance.FightCameraMaxVerticalOffset - CameraSettings.Instance.FightCameraMinVerticalOffset;
					
		_diffHorizontal = _diffHorizontal * _diff;
		_diffVertical = _diffVertical * _diff;
		fightHorizontalCameraOffset = minHorizontal + _diffHorizontal;
		fightVerticalCameraOffset = minVertical + _diffVertical;
	}
			
	public void resetCameraToDefault()
	{
		SetDefaultCameraSettings();
	}
	
	public void setDefaultCameraMoveOffset()
	{
		moveOffset = Vector3.zero;
		
		// Each of the three checks, when true, sets moveOffset to (0, 0, vertical limit), so
		// CalculateSideCameraOffsets must run first. An empty unit list leaves _flag true, so the
		// offset is applied.
		if (BattleMaster.Instance.UnitsController.getPlayerUnits().Count == 1)
			moveOffset = new Vector3(0.0f, 0.0f, fightVerticalCameraOffset);
			
		List<BoardEntity> _enemyUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();
		if (_enemyUnits.Count == 1 && _enemyUnits[0].isEnemyUnitMage())
			moveOffset = new Vector3(0.0f, 0.0f, fightVerticalCameraOffset);
			
		List<BoardEntity> _allUnits = BattleMaster.Instance.UnitsController.getAllUnits();
		bool _flag = true;
		float _rowNumber = CameraSettings.Instance.BoardRowNumberThatAppointYCenter;
		
		foreach (BoardEntity entity in _allUnits)
		{
			if (entity.Properties.BoardPosition.y < _rowNumber)
				_flag = false;
		}
		
		if (_flag)
			moveOffset = new Vector3(0.0f, 0.0f, fightVerticalCameraOffset);
	}
			
	public void SetDefaultCameraSettings()
	{
		properties = new CameraProperties(CameraSettings.Instance.FightCamera);
		offsetDistanceRatio = properties.CurrentDistanceRatio = 0.95f;
		// Order matters: the limits use the new ratio, and setDefaultCameraMoveOffset reads the
		// vertical limit. The cast below needs the arena centre's collider to be a BoxCollider.
		CalculateSideCameraOffsets();
				
		properties.Target = BattleArenaLevelHelper.Instance.Arena.BattleArenaCenter;
		properties.Target.localPosition = new Vector3(properties.Target.localPosition.x, properties.Target.localPosition.y, battlegroundZPosition);
		((BoxCollider)properties.Target.collider).center = new Vector3(0.0f, 0.0f, 0.18f); // przesun cel nieco do przodu, wyrownanie boiska pod poziom gracza
		
		// Adds a handler on every reset with no matching removal. The handler only copies
		// properties.Target, so repeated calls end the same way.
		BattleMaster.Instance.UnitsController.OnUnitChanged += currentUnitChanged;
		blendTarget = properties.Target.position;
		
		entityTarget = properties.Target;
		setDefaultCameraMoveOffset();
	}
			
	public CameraProperties Properties
	{
		set
		{
			properties = value;
		}
		get
		{
			return properties;
		}
	}
}
