/*
 * Holds the follow-camera tuning that FightCamera reads: height, distance, damping, a fixed yaw,
 * zoom ratio limits and the target, serialized for the Inspector. The copy constructor duplicates
 * every serialized field and the target, but not currentDistanceRatio, which starts again at 1.
 * The base class reports the OLD model and leaves its hooks empty. FixedCameraExProperties reports
 * CUSTOM and uses the hooks to place the camera at a fixed offset from the player's mesh.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraProperties
{		
	public enum CameraModelType {OLD, CUSTOM};
			
	[SerializeField]
	private float height = 10.0f;
	[SerializeField]
	private float distance = 5.0f;
	[SerializeField]
	private float heightDamping = 2.0f;
	[SerializeField]
	private float rotationDamping = 3.0f;	
	/// <summary>
	/// Yaw in degrees. While fixedRotation is true, FightCamera snaps to it each frame instead of
	/// following the target's yaw.
	/// </summary>
	[SerializeField]
	private float fixedAngle;	
	[SerializeField]
	private bool fixedRotation = true;
	[SerializeField]
	private float minDistanceRatio = 0.1f;
	[SerializeField]
	private float maxDistanceRatio = 1.0f;
	/// <summary>
	/// FightCamera negates the pinch delta before scaling, so a delta of 2 with the default 0.05
	/// lowers the distance ratio by 0.1.
	/// </summary>
	[SerializeField]
	private float pinchZoomSpeed = 0.05f;
	[SerializeField]
	private bool allowPlayerZoom = false;
	private Transform target;
	private float currentDistanceRatio = 1.0f;
			
	public CameraProperties()
	{
	}
			
	public CameraProperties(CameraProperties _other)
	{
		height = _other.height;
		distance = _other.distance;
		heightDamping = _other.heightDamping;
		rotationDamping = _other.rotationDamping;
		fixedAngle = _other.fixedAngle;
		fixedRotation = _other.fixedRotation;
		allowPlayerZoom = _other.allowPlayerZoom;
		minDistanceRatio = _other.minDistanceRatio;
		maxDistanceRatio = _other.maxDistanceRatio;
		pinchZoomSpeed = _other.pinchZoomSpeed;
		target = _other.target;
	}
			
	public virtual float Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}
			
	public virtual float Distance
	{
		get
		{
			return distance;
		}
		set
		{
			distance = value;
		}
	}

	public virtual float HeightDamping
	{
		get
		{
			return heightDamping;
		}
		set
		{
			heightDamping = value;
		}
	}
			
	public virtual float RotationDamping
	{
		get
		{
			return rotationDamping;
		}
		set
		{
			rotationDamping = value;
		}
	}
			
	public virtual float FixedAngle
	{
		get
		{
			return fixedAngle;
		}
		set
		{
			fixedAngle = value;
		}
	}
			
	public virtual Transform Target
	{
		get
		{
			return target;
		}
		set
		{
			target = value;
		}
	}
			
	public virtual float MinDistanceRatio
	{
		get
		{
			return minDistanceRatio;
		}
		set
		{
			minDistanceRatio = value;
		}
	}
			
	public virtual float MaxDistanceRatio
	{
		get
		{
			return maxDistanceRatio;
		}
		set
		{
			maxDistanceRatio = value;
		}
	}
			
	public virtual float CurrentDistanceRatio
	{
		get
		{
			return currentDistanceRatio;
		}
		set
		{
			currentDistanceRatio = value;
		}
	}
			
	public virtual bool AllowPlayerZoom
	{
		get
		{
			return allowPlayerZoom;
		}
		set
		{
			allowPlayerZoom = value;
		}
	}
			
	public virtual float PinchZoomSpeed
	{
		get
		{
			return pinchZoomSpeed;
		}
		set
		{
			pinchZoomSpeed = value;
		}
	}
	public virtual CameraModelType CameraModel
	{
		get
		{
			return CameraModelType.OLD;
		}
	}


	public virtual bool isRotationYFixed()
	{
		return fixedRotation;
	}

	public virtual void setFixedRotationY()
	{
		fixedRotation = true;
	}

	/// <summary>
	/// Unity's overloaded == means a destroyed target Transform also counts as no target.
	/// </summary>
	public virtual bool hasTarget()
	{
		if (target == null) {
			return false;
		}
		return true;
	}

	public virtual void ProcessCustomCameraModel (Transform cameraObjectTransform)
	{
		
	}

	public virtual void NotyfyPropertiesSet (Transform cameraObjectTransform)
	{
		
	}
}

[Serializable]
public class FixedCameraExProperties : CameraProperties
{
	[SerializeField]
	private float cameraPositionSwitchTime;	
	[SerializeField]
	private AnimationCurve cameraPositionSwitchCurve;
	[Header("Ustawienia wymienione powyzej sa ignorowane!")]
	[Header("Dla FixedCameraExProperties tylko ustawienia wymienione PONIZEJ sa stosowane!")]
	[SerializeField]
	private Vector3 relativeToPlayerCameraTargetOffset = new Vector3(1.5f, 8.0f, 2.5f);

	private Vector3 oldCameraPosition;
	private float  timeSincepropertiesSet = 0.0f;
	private Transform playersTransform = null;
	

	public FixedCameraExProperties ()
	{
	}

	private Transform PlayersTransform {
		get {
			// Fetched lazily and cached; a destroyed mesh compares equal to null, so it is fetched
			// again.
			if (playersTransform == null) {
				playersTransform = GameMaster.Instance.Player.MeshModel.transform;
			}
			return playersTransform;
		}
	}

	public override CameraProperties.CameraModelType CameraModel
	{
		get
		{
			return CameraModelType.CUSTOM;
		}
	}

	/// <summary>
	/// Snaps the camera each call, with no damping, then aims it at the player mesh.
	/// </summary>
	public override void ProcessCustomCameraModel (Transform cameraObjectTransform)
	{
		cameraObjectTransform.position = DesiredCameraPosition();
		cameraObjectTransform.LookAt(PlayersTransform);
	}

	public override void NotyfyPropertiesSet (Transform cameraObjectTransform)
	{	
		oldCameraPosition = cameraObjectTransform.position;
		timeSincepropertiesSet = 0.0f;
	}

	private Vector3 DesiredCameraPosition ()
	{
		Vector3 result = PlayersTransform.position + relativeToPlayerCameraTargetOffset;
		
		return result;
	}
}
