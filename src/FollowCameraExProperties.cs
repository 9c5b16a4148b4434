/*
 * Custom camera model that keeps the camera behind the player's mesh at a set distance and height.
 * Each frame, the current offset from the player is rotated and stretched toward the desired
 * offset by limited amounts, and then the camera looks at the player. When the properties are
 * applied, the camera first jumps to a fixed world-space offset.
 */
using UnityEngine;


[System.Serializable]
public class FollowCameraExProperties : CameraProperties
{
	[Header("Dla FollowCameraExProperties tylko ustawienia wymienione PONIZEJ sa stosowane!")]
	[SerializeField][Header("Ustawienia wymienione powyzej sa ignorowane!")]
	private Vector2 relativeToPlayerCameraTargetOffset = new Vector2(8.0f,2.5f);
	
	[SerializeField]
	private float maxRotationSpeed = 15.0f;
	
	[SerializeField]
	private float maxMagnitudeSpeed = 15.0f;
	
	
	
	[SerializeField]
	private float cameraPositionSwitchTime;
	
	[SerializeField]
	private AnimationCurve cameraPositionSwitchCurve;
	
	private Vector3 oldCameraPosition;
	
	private float timeSincepropertiesSet;
	
	
	
	private Transform playersTransform;
	private Transform PlayersTransform
	{
		get
		{
			if(playersTransform == null)
			{
				playersTransform = GameMaster.Instance.Player.MeshModel.transform;
			}
			
			return playersTransform;
		}
	}
	
	private float MaxRotation
	{
		get
		{
			// Converts degrees per second to radians per frame: 15 at 60 fps gives 0.25 degrees,
			// about 0.0044 radians.
			return (Mathf.PI/180.0f)*maxRotationSpeed*Time.deltaTime;
		}
	}
	
	private float MaxMagnitude
	{
		get
		{
			return maxMagnitudeSpeed * Time.deltaTime;
		}
	}
	
	private Vector3 DesiredLocalCameraOffset3
	{
		get
		{
			// Builds a world-space offset: the setting's x becomes distance along world z and its
			// y becomes height. For example, (8, 2.5) gives (0, 2.5, 8), whatever way the player
			// faces.
			return new Vector3(0,relativeToPlayerCameraTargetOffset.y, relativeToPlayerCameraTargetOffset.x);
		}
	}
	
	private Vector3 DesiredCameraWorldPosition
	{
		get
		{
			return PlayersTransform.position + DesiredLocalCameraOffset3;
		}
	}
	
	private Vector3 DesiredRelativeToPlayerCameraOffset3
	{
		get
		{
			// Points behind the player: opposite its forward, times the distance, plus world up
			// times the height.
			Vector3 forward = -PlayersTransform.forward;
			Vector3 up = Vector3.up;
			
			forward = forward * relativeToPlayerCameraTargetOffset.x;
			up = up * relativeToPlayerCameraTargetOffset.y;
			
			return forward + up;
		}
	}
	
	public override CameraModelType CameraModel
	{
		get
		{
			return CameraModelType.CUSTOM;
		}
	}
	
	public override void ProcessCustomCameraModel(Transform cameraObjectTransform)
	{
		Vector3 desiredP = cameraObjectTransform.position - PlayersTransform.position;
		
		desiredP = Vector3.RotateTowards(desiredP, DesiredRelativeToPlayerCameraOffset3,MaxRotation,MaxMagnitude);
		
		cameraObjectTransform.position = desiredP + PlayersTransform.position;
		cameraObjectTransform.LookAt(PlayersTransform);
	}
	
	public override void NotyfyPropertiesSet(Transform cameraObjectTransform)
	{
		oldCameraPosition = cameraObjectTransform.position;
		timeSincepropertiesSet = 0.0f; 
		
		cameraObjectTransform.position = DesiredCameraWorldPosition;
	}
}
