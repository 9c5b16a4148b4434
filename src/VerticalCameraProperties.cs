/*
 * Custom camera model that holds the camera over the pivot point at a fixed height above the
 * player, always looking at the player. After the properties are applied, it blends from the
 * previous camera position along the switch curve over the switch time.
 */
using UnityEngine;

[System.Serializable]
public class VerticalCameraProperties : CameraProperties
{
	[Header("Dla VerticalCameraProperties tylko ustawienia wymienione PONIZEJ sa stosowane!")]
	[SerializeField][Header("Ustawienia wymienione powyzej sa ignorowane!")]
	private float relativeToPlayerCameraHeight = 5.0f;
	
	[SerializeField]
	private Transform pivotPoint;
	
	[SerializeField]
	private float cameraPositionSwitchTime;
	
	[SerializeField]
	private AnimationCurve cameraPositionSwitchCurve;
	
	private Vector3 oldCameraPosition;
	
	private float timeSincepropertiesSet;
	
	public Transform PivotPoint
	{
		get
		{
			return pivotPoint;
		}
		
		set
		{
			pivotPoint = value;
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
		Transform playersTransform = GameMaster.Instance.Player.MeshModel.transform;
		
		Vector3 cameraPosition = pivotPoint.position;
		
		cameraPosition.y = playersTransform.position.y + relativeToPlayerCameraHeight;
		
		
		// Feeds the fraction of switch time elapsed through the curve; 1 s into a 2 s switch
		// evaluates it at 0.5. With a switch time of 0, the test fails at once and the camera
		// snaps into place.
		if(timeSincepropertiesSet<cameraPositionSwitchTime)
		{
			float time = cameraPositionSwitchCurve.Evaluate(timeSincepropertiesSet/cameraPositionSwitchTime);
			
			cameraPosition = Vector3.Lerp(oldCameraPosition, cameraPosition, time);
			
			timeSincepropertiesSet+=Time.smoothDeltaTime;
		}
		
		cameraObjectTransform.position = cameraPosition;
		cameraObjectTransform.LookAt(playersTransform);
	}
	
	public override void NotyfyPropertiesSet(Transform cameraObjectTransform)
	{
		oldCameraPosition = cameraObjectTransform.position;
		timeSincepropertiesSet = 0.0f; 
		
	}
}
