using UnityEngine;

/// <summary>
/// Collects the free camera's input (twist, tilt and pinch) as angles around the player and a
/// distance, and offers the resulting offset with the obstacle settings FreeCameraExProperties
/// uses.
/// </summary>
public class FreeCameraInputFacade : MonoBehaviour
{
	private static FreeCameraInputFacade instance;
	public static FreeCameraInputFacade Instance { get { return instance; } }

	[SerializeField]
	private float cameraMoveStepIfInCollider = 0.2f;
	[SerializeField]
	private LayerMask cameraObstacleLayers;
	[SerializeField]
	private float minDistance = 1f;
	[SerializeField]
	private float maxDistance = 12f;
	[SerializeField]
	private float minDistanceBehindCamera = 0.5f;
	[SerializeField]
	private float fpsLookAtHeight = 0.3f;
	[SerializeField]
	private int maxIterationsPerFrame = 3;

	/// <summary>
	/// Degrees: x turns around the player, y is the height angle, kept between the pitch limits.
	/// </summary>
	[SerializeField]
	private Vector2 cameraAngles = new Vector2(0f, 30f);
	[SerializeField]
	private float minPitch = 5f;
	[SerializeField]
	private float maxPitch = 80f;
	[SerializeField]
	private float distance = 6f;

	public float CameraMoveStepIfInCollider { get { return cameraMoveStepIfInCollider; } }
	public LayerMask CameraObstacleLayers { get { return cameraObstacleLayers; } }
	public float MinDistance { get { return minDistance; } }
	public float MinDistanceBehindCamera { get { return minDistanceBehindCamera; } }
	public float FpsLookAtHeight { get { return fpsLookAtHeight; } }
	public int MaxIterationsPerFrame { get { return maxIterationsPerFrame; } }

	/// <summary>
	/// From the player to the wanted camera place: behind the player, turned by the angles.
	/// </summary>
	public Vector3 TargetOffset
	{
		get
		{
			return Quaternion.Euler(cameraAngles.y, cameraAngles.x, 0f) * new Vector3(0f, 0f, -distance);
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public void UpdateCameraAngles(Vector2 _delta)
	{
		cameraAngles.x += _delta.x;
		cameraAngles.y = Mathf.Clamp(cameraAngles.y + _delta.y, minPitch, maxPitch);
	}

	/// <summary>
	/// The pinch delta is a change of the distance ratio, as in WorldCamera: positive moves away.
	/// </summary>
	public void UpdateCameraDistance(float _delta)
	{
		distance = Mathf.Clamp(distance + _delta * distance, minDistance, maxDistance);
	}
}
