/*
 * Reads device tilt from Input.acceleration every frame and turns it into a horizontal and a
 * vertical offset, scaled, split by sign and clamped with values from the shared
 * AccelerometerSettings. Awake stores this component as the static Instance, so other code reads
 * XOffset and YOffset through it.
 */
using UnityEngine;

public class AccelerometerCameraOffset : MonoBehaviour 
{
	private static AccelerometerCameraOffset instance;

	public static AccelerometerCameraOffset Instance
	{
		get
		{
			return instance;
		}
	}

	private float xOffset;
	public float XOffset
	{
		get
		{
			return xOffset;
		}
	}

	private float yOffset;
	public float YOffset
	{
		get
		{
			return yOffset;
		}
	}

	void Start () 
	{
		
	}

	void Update()
	{
		xOffset = Input.acceleration.x * AccelerometerSettings.Instance.XForceMultiplier;
		yOffset =  Input.acceleration.z * AccelerometerSettings.Instance.YForceMultiplier;

		// The vertical value comes from the z axis, folded to its magnitude and shifted down by
		// 0.5. With a multiplier of 1, z of -1 gives 0.5 and z of -0.5 gives 0.
		yOffset = Mathf.Abs( yOffset );
		yOffset -= 0.5f;

		if( xOffset > 0 )
		{
			xOffset *= AccelerometerSettings.Instance.MaxXOffset;
		}
		else
		{
			xOffset = Mathf.Abs( xOffset );
			xOffset *= AccelerometerSettings.Instance.MinXOffset;
		}

		if( yOffset > 0 )
		{
			yOffset *= AccelerometerSettings.Instance.MaxYOffset;
		}
		else
		{
			yOffset = Mathf.Abs( yOffset );
			yOffset *= AccelerometerSettings.Instance.MinYOffset;
		}

		// After the sign branches both values are non-negative, and the clamp keeps each one
		// between its configured minimum and maximum.
		xOffset = Mathf.Clamp( xOffset, AccelerometerSettings.Instance.MinXOffset, AccelerometerSettings.Instance.MaxXOffset );
		yOffset = Mathf.Clamp( yOffset, AccelerometerSettings.Instance.MinYOffset, AccelerometerSettings.Instance.MaxYOffset );
	}

	void Awake()
	{
		instance = this;
	}


}
