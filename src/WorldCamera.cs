/*
 * Positions the world camera each LateUpdate, either by its own damped follow behind the target or
 * by handing the transform to the current properties' custom model. While enabled, it listens to
 * CameraSettings for property changes. Zooming moves a distance ratio, clamped between the
 * properties' minimum and maximum, that scales distance and height. Pinch and twist gestures feed
 * zoom and angle changes.
 */
using UnityEngine;

public class WorldCamera : MonoBehaviour, ICamera
{
	private CameraProperties properties = new CameraProperties();
	
	private string[] obstacleLayersNames = new string[] { "Terrain", "Collision","Default" };
	
	public string[] ObstacleLayersNames
	{
		get
		{
			return this.obstacleLayersNames;
		}
	}
	
	public int[] ObstacleLayersIndexes
	{
		get
		{
			return this.obstacleLayersIndexes;
		}
		
		private set
		{
			this.obstacleLayersIndexes = value;
		}
	}
	
	private float rotationDampingTemp = 1.0f;
	private float heightDampingTemp = 1.0f;
	private int[] obstacleLayersIndexes;
	private float distanceTemp;
	private float offsetRatio;
	
	private Camera cameraComponent;
	private Camera CameraComponent
	{
		get
		{
			return cameraComponent;
		}
		
		set
		{
			this.cameraComponent = value;
		}
	}
	
	
	private void Awake()
	{
		this.CameraComponent = this.GetComponent<Camera>();
	}
	
	
	/// <summary>
	/// Order: take default properties from CameraSettings, resolve layer indexes, then apply the
	/// current camera setup to the Camera found in Awake.
	/// </summary>
	private void Start()
	{
		SetDefaultCameraSettings();
		SetObstacleLayerIndexes();
		
		UpdateCameraSetting();
	}
	
	private void SetObstacleLayerIndexes()
	{
		// LayerMask.NameToLayer gives -1 for a name with no layer.
		ObstacleLayersIndexes = new int[this.ObstacleLayersNames.Length];
		
		for(int c = 0; c < this.ObstacleLayersNames.Length; c++)
		{
			ObstacleLayersIndexes[c] = LayerMask.NameToLayer(this.ObstacleLayersNames[c]);
		}
	}
	
	/// <summary>
	/// Also targets the player's mesh and copies the damping values. zoomCamera(0) clamps the ratio
	/// and notifies the facade without moving the camera, because the reposition needs a nonzero
	/// delta.
	/// </summary>
	private void propertiesChanged(CameraProperties _newProperties)
	{
		this.properties = _newProperties;
		this.properties.Target = GameMaster.Instance.Player.MeshModel.transform;
		
		rotationDampingTemp = this.properties.RotationDamping;
		heightDampingTemp = this.properties.HeightDamping;
		
		setZoomProperties();
		
		zoomCamera(0);
	}
	
	
	#region Camera Settings Subscribition events

	private void OnDisable()
	{
		// Removes the handler added in OnEnable.
		CameraSettings.Instance.OnWorldCameraPropertiesChanged -= new CameraSettings.PropertiesChanged(propertiesChanged);
	}
	
	private void OnEnable()
	{
		// Delegates compare equal by target and method, so the new delegates created in OnDisable
		// and OnDestroy remove this one.
		CameraSettings.Instance.OnWorldCameraPropertiesChanged += new CameraSettings.PropertiesChanged(propertiesChanged);
	}
	
	private void OnDestroy()
	{
		CameraSettings.Instance.OnWorldCameraPropertiesChanged -= new CameraSettings.PropertiesChanged(propertiesChanged);
	}

	#endregion

	#region Camera methods

	private void UpdateCameraSetting()
	{
		CameraSettings.Instance.CurrentCameraSetup.ApplyOn(CameraComponent);
	}

	private void setZoomProperties()
	{
		if(this.properties.AllowPlayerZoom)
		{
			this.offsetRatio = this.properties.CurrentDistanceRatio;
		}
		else
		{
			// With zoom disabled, every ratio is pinned to 1, so distance and height are used
			// unscaled.
			this.offsetRatio = 1.0f;
			
			this.properties.CurrentDistanceRatio = 1.0f;
			this.properties.MaxDistanceRatio = 1.0f;
			this.properties.MinDistanceRatio = 1.0f;
		}
	}
	
	private void LateUpdate()
	{
		if(this.properties==null)
			return;
	
	
		switch (this.properties.CameraModel)
		{
		case CameraProperties.CameraModelType.OLD:
			ProcessCameraPropertiesOldWay();
			break;
		
		case CameraProperties.CameraModelType.CUSTOM:
			this.properties.ProcessCustomCameraModel(this.transform);
			break;
		}
	}
	
	private void ProcessCameraPropertiesOldWay()
	{
		
		// Without a target, the camera adopts the player's mesh and jumps onto it, then
		// zoomCamera(0.01) places it at the scaled offset when zoom is allowed. If there is no
		// player, the frame is skipped.
		if(!this.properties.hasTarget())
		{
			if(GameMaster.Instance!=null && GameMaster.Instance.Player!=null)
			{
				this.properties.Target = GameMaster.Instance.Player.MeshModel.transform;
				
				this.transform.position = this.properties.Target.position;
				
				
				setZoomProperties();
				zoomCamera(0.01f);
			}
			else
			{
				return;
			}
		}
		

		
		float wantedRotationAngle = this.properties.Target.eulerAngles.y;
		// For example, a target at y 0 with Height 5 and ratio 1.2 gives 1 + 6 = 7, before the
		// accelerometer offset.
		float wantedHeight = (this.properties.Target.position.y + 1.0f) + (this.properties.Height*this.offsetRatio);
		
		wantedHeight += AccelerometerCameraOffset.Instance.YOffset;
		
		
		
		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = this.transform.position.y;
		
		float wantedDistance = this.properties.Distance*this.offsetRatio;
		
		
		
		if(this.properties.isRotationYFixed())
		{
			wantedRotationAngle = this.properties.FixedAngle;
		}

			
		wantedRotationAngle += AccelerometerCameraOffset.Instance.XOffset;
		

		
		if(distanceTemp != wantedDistance)
		{
			// Distance eases with deltaTime alone, while height and yaw use their damping values.
			// LerpAngle takes the short way, so 350 toward 10 passes through 0.
			distanceTemp = Mathf.Lerp(distanceTemp,wantedDistance, Time.deltaTime);
		}

		if(currentHeight!=wantedHeight)
		{
			currentHeight = Mathf.Lerp(currentHeight,wantedHeight, this.heightDampingTemp*Time.deltaTime);
		}

		if(currentRotationAngle!=wantedRotationAngle)
		{
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle, rotationDampingTemp*Time.deltaTime);
		}
		

		
		
		Quaternion currentWorldRotation = Quaternion.Euler(0,currentRotationAngle,0);
		
		this.transform.position = this.properties.Target.position;
		
		// Backs away from the target along the smoothed yaw, then overwrites y with the smoothed
		// height and aims one unit above the target.
		this.transform.position -= currentWorldRotation*Vector3.forward*distanceTemp;
		
		this.transform.position = new Vector3(this.transform.position.x, currentHeight , this.transform.position.z);
		
		this.transform.LookAt(this.properties.Target.position + Vector3.up);
		
		// Zoom changes also ease in here, as offsetRatio follows CurrentDistanceRatio.
		this.offsetRatio = Mathf.Lerp(this.offsetRatio, properties.CurrentDistanceRatio,Time.deltaTime);
		
		
	}


	#endregion
	
	#region Gesture Recognizer Callbacks
	
	private void OnPinch(PinchGesture gesture)
	{
		zoomCamera(gesture.Delta * properties.PinchZoomSpeed);
	}
	
	private void OnTwist(TwistGesture gesture)
	{
		GameMaster.Instance.DiscardLastInput();
		
		Vector2 input = new Vector2(gesture.DeltaRotation, 0);
		
		
		FreeCameraInputFacade.Instance.UpdateCameraAngles(input);
	}
	#endregion

	
	
	private void zoomCamera(float _delta)
	{
		if(GameMaster.Instance.CurrentGameState != GameMaster.GameState.WORLD_MAP)
			return;

		
		
		if(FreeCameraInputFacade.Instance != null)
		{
			FreeCameraInputFacade.Instance.UpdateCameraDistance(_delta);
		}
		
		if(properties.AllowPlayerZoom)
		{
			properties.CurrentDistanceRatio += _delta;
			// Clamps the ratio to [MinDistanceRatio, MaxDistanceRatio]; with range 0.5 to 2, ratio
			// 1.9 and delta 0.3 give 2. After the clamp the range test below always holds, so only
			// a nonzero delta decides whether the camera moves at once.
			properties.CurrentDistanceRatio = properties.CurrentDistanceRatio>properties.MaxDistanceRatio?properties.MaxDistanceRatio:(properties.CurrentDistanceRatio<properties.MinDistanceRatio?properties.MinDistanceRatio:properties.CurrentDistanceRatio);
			
			if(_delta!=0 && (properties.CurrentDistanceRatio>=properties.MinDistanceRatio) && (properties.CurrentDistanceRatio<=properties.MaxDistanceRatio))
			{
				offsetRatio = properties.CurrentDistanceRatio;
				distanceTemp = properties.Distance*offsetRatio;
				float height = (properties.Target.position.y + 1.0f) + (properties.Height*offsetRatio);
				
				this.transform.position = properties.Target.position;
				
				this.transform.position -= (Quaternion.Euler(0,this.transform.eulerAngles.y,0)*Vector3.forward)*distanceTemp;
				
				this.transform.position = new Vector3(this.transform.position.x, height , this.transform.position.z);
				
				this.transform.LookAt(properties.Target.position + Vector3.up);
			}
		}
		
	}
	
	public void SetDefaultCameraSettings()
	{
		this.properties = CameraSettings.Instance.WorldCamera;
	}
	
	public CameraProperties Properties
	{
		get
		{
			return properties;
		}
		
		// Assigning here skips the setup done in propertiesChanged: the target, damping and zoom
		// ratios stay as they are.
		set
		{
			properties = value;
		}
	}

}
