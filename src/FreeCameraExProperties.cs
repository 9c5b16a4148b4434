/*
 * Custom camera model that places the camera at the input facade's target offset from the player's
 * anchor point and pulls it in when obstacles are in the way. Two opposite raycasts find colliders
 * the camera would sit inside, and a short sphere cast keeps clearance around the camera. When the
 * distance falls to the minimum, the camera switches to a close view at the player. Otherwise the
 * adjusted offset is checked again recursively, up to the facade's per-frame iteration limit.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class FreeCameraExProperties : CameraProperties
{
	[Header("Dla FreeCameraExProperties tylko ustawienia wymienione PONIZEJ sa stosowane!")]
	[SerializeField]
	[Header("Ustawienia wymienione powyzej sa ignorowane!")]
	private float collisionRadius = 0.5f;
	
	[SerializeField]
	private float collisionCheckStep = 0.6f;
	
	[SerializeField]
	private int maxChecksPerFrame = 10;
	
	
	[SerializeField]
	private float pinchZoomSpeedStandalone = 0.05f;

	[SerializeField]
	private float pinchZoomSpeedMobile = 0.025f;
	
	
	
	private float cameraPositionSwitchTime;
	private Vector3 oldCameraPosition;
	private float timeSincepropertiesSet;
	
	private Transform playersTransform;
	private Transform PlayersTransform
	{
		get
		{
			// Re-fetched whenever the cached reference reads as null, which in Unity includes a
			// destroyed transform.
			if(playersTransform == null)
			{
				playersTransform = GameMaster.Instance.Player.CameraAnchorPoint;
			}
			
			return playersTransform;
		}
	}
	
	
	private Vector3 DesiredLocalCameraOffset3
	{
		get
		{
			return FreeCameraInputFacade.Instance.TargetOffset;
		}
	}
	
	
	private Vector3 DesiredCameraWorldPosition
	{
		get
		{
			return PlayersTransform.position + DesiredLocalCameraOffset3;
		}
	}
	
	private float CollisionSphereRadius
	{
		get
		{
			return collisionRadius;
		}
	}
	
	private float CollisionSphereCheckSteps
	{
		get
		{
			return collisionCheckStep;
		}
	}
	
	private float AdditionalColliderOffset
	{
		get
		{
			return FreeCameraInputFacade.Instance.CameraMoveStepIfInCollider;
		}
	}
	
	public override CameraModelType CameraModel
	{
		get
		{
			return CameraModelType.CUSTOM;
		}
	}
	
	/// <summary>
	/// Comes from the accelerometer input singleton, so that object must have run Start before
	/// zooming.
	/// </summary>
	public override float PinchZoomSpeed{
		get{
			return FreeCameraAccelerometerInput.Instance.ZoomSpeed;
		}
	}
		
		
	
	public override void ProcessCustomCameraModel(Transform cameraObjectTransform)
	{
		WersjaZDwustronnymiRaycastami(cameraObjectTransform, DesiredLocalCameraOffset3);
	}
	
	private void WersjaZDwustronnymiRaycastami(Transform cameraObjectTransform, Vector3 desiredCameraOffset, int iteration = 0)
	{
		bool iterate = false;
		bool wasInCollider = false;
		
		Vector3 DesiredLocalCameraOffset3 = desiredCameraOffset;
		
		RaycastHit[] hitsInCamera = new RaycastHit[0];
		RaycastHit[] hitsOutside = new RaycastHit[0];
		
		// Raycasts do not report colliders that contain their origin. So the outward ray misses a
		// collider the player stands in, and the backward ray misses one the camera sits in. A
		// count mismatch means some collider is seen from one side only.
		hitsInCamera = Physics.RaycastAll(PlayersTransform.position, DesiredLocalCameraOffset3, DesiredLocalCameraOffset3.magnitude,(int)(FreeCameraInputFacade.Instance.CameraObstacleLayers));
		
		hitsOutside = Physics.RaycastAll(PlayersTransform.position + DesiredLocalCameraOffset3, -DesiredLocalCameraOffset3, DesiredLocalCameraOffset3.magnitude,(int)(FreeCameraInputFacade.Instance.CameraObstacleLayers));
		
		
		if(hitsInCamera.Length>0 && hitsOutside.Length!=hitsInCamera.Length)
		{
			List<Collider> outsideColliders = new List<Collider>(hitsOutside.Length);
			
			
			foreach(RaycastHit outHit in hitsOutside)
			{
				outsideColliders.Add(outHit.collider);
			}
			
			
			
			// Keeps the nearest hit that the backward ray did not see, falling back to the last
			// hit if there is none.
			RaycastHit closestHit = hitsInCamera[hitsInCamera.Length-1];
			bool foundClosest = false;
			for(int i=0; i<hitsInCamera.Length; i++)
			{
                Collider c = hitsInCamera[i].collider;
				
				if(!outsideColliders.Contains(c) && (!foundClosest || closestHit.distance> hitsInCamera[i].distance))
				{
					closestHit = hitsInCamera[i];
					foundClosest = true;
				}
			}
			
			// For example, a closest hit at 4 with a move step of 0.3 puts the camera at 3.7,
			// unless that is below MinDistance.
			float newDistance = closestHit.distance - AdditionalColliderOffset;
			
			if(newDistance<FreeCameraInputFacade.Instance.MinDistance)
			{
				newDistance = FreeCameraInputFacade.Instance.MinDistance;
				wasInCollider  = true;
			}
			
			
			DesiredLocalCameraOffset3 = DesiredLocalCameraOffset3.normalized;
			DesiredLocalCameraOffset3 *= newDistance;
			
			iterate = true;
		}
		
		
		
		
		float MinDistanceBehindPlayer = FreeCameraInputFacade.Instance.MinDistanceBehindCamera;
		
		RaycastHit[] hitsBehindPlayer;
		
		// Sweeps a sphere of radius MinDistanceBehindCamera from the camera position 0.1 along the
		// offset. The first returned hit shortens the offset by the radius minus its distance;
		// radius 0.5 and hit distance 0.1 take 4 down to 3.6.
		hitsBehindPlayer = Physics.SphereCastAll(PlayersTransform.position + DesiredLocalCameraOffset3, MinDistanceBehindPlayer, DesiredLocalCameraOffset3, 0.1f, (int)(FreeCameraInputFacade.Instance.CameraObstacleLayers));
		
		if(hitsBehindPlayer.Length>0)
		{
			float distance = MinDistanceBehindPlayer - hitsBehindPlayer[0].distance;
			
			float camDistance = DesiredLocalCameraOffset3.magnitude;
			
			camDistance-=distance;
			
			if(camDistance<FreeCameraInputFacade.Instance.MinDistance)
			{
				camDistance = FreeCameraInputFacade.Instance.MinDistance;
				wasInCollider  = true;
			}
			
			DesiredLocalCameraOffset3 = DesiredLocalCameraOffset3.normalized;
			DesiredLocalCameraOffset3 *=camDistance;
			
			iterate = true;
		}
	
	
	
		// Close view: takes the flattened offset direction with FpsLookAtHeight as y. The camera
		// goes 0.5 from the player on the side opposite the offset and looks 2 units further that
		// way.
		if(wasInCollider)
		{
			Vector3 fps = DesiredLocalCameraOffset3;
			
			fps.y = 0;
			fps = fps.normalized;
			fps.y = FreeCameraInputFacade.Instance.FpsLookAtHeight;
			
			cameraObjectTransform.position = (PlayersTransform.position  - (fps.normalized * 0.5f));
			
			cameraObjectTransform.LookAt(PlayersTransform.position - fps.normalized * 2.0f);
		}
		else
		{
			cameraObjectTransform.position = PlayersTransform.position + DesiredLocalCameraOffset3;
			cameraObjectTransform.LookAt(PlayersTransform);
			
			if(iterate && iteration < FreeCameraInputFacade.Instance.MaxIterationsPerFrame)
			{
				// The pre-increment passes iteration plus one. Recursion stops once
				// MaxIterationsPerFrame is reached or a pass adjusts nothing.
				WersjaZDwustronnymiRaycastami(cameraObjectTransform, DesiredLocalCameraOffset3, ++iteration);
			}
		}
	}
	
	public override void NotyfyPropertiesSet(Transform cameraObjectTransform)
	{
		oldCameraPosition = cameraObjectTransform.position;
		timeSincepropertiesSet = 0.0f; 
		
		// Jumps straight to the unadjusted target offset; obstacle checks only run in the next
		// ProcessCustomCameraModel.
		cameraObjectTransform.position = DesiredCameraWorldPosition;
	}
}
