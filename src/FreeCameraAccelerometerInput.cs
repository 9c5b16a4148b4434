/*
 * Turns device tilt into camera angle changes while the game is on the world map. Each frame, the
 * tilt is measured from calibrated zero points, shaped by sensitivity curves, zeroed when small,
 * scaled, and passed to the input facade. Once Start has run, the instance also serves as a
 * singleton.
 */
using UnityEngine;

public class FreeCameraAccelerometerInput : MonoBehaviour 
{
	#region Properties
	[SerializeField]
	private FreeCameraInputFacade inputFacade;
	
	[SerializeField]
	private Vector2 sensitivityScale = new Vector2(7.5f,15);
	
	[SerializeField]
	private AnimationCurve horizontalSensitivityCurve;
	
	[SerializeField]
	private float verticalZeroPoint = 0.65f;
	
	[SerializeField]
	private AnimationCurve verticalSensitivityCurveY;
	
	[SerializeField]
	private float zoomSpeed = 0.05f;
	
	private float horizontalZeroPoint = 0;
	/// <summary>
	/// Tilt above the zero point is scaled so reaching 1 gives 1. With zero point 0.65 the scale
	/// is about 2.86.
	/// </summary>
	private float VerticalZeroPointPositiveScale
	{
		get
		{
			return (1.0f/(1-verticalZeroPoint));
		}
	}
	
	private float VerticalZeroPointNegativeScale
	{
		get
		{
			return (1.0f/(1+verticalZeroPoint));
		}
	}
	
	#endregion
	
	#region Singleton
	
	private static FreeCameraAccelerometerInput instance;

	public static FreeCameraAccelerometerInput Instance
	{
		get
		{
			return instance;
		}
		
		private set
		{
			instance = value;
		}
	}
	
	#endregion
	
	
	public float ZoomSpeed{
		get{return zoomSpeed;}
	}
	
	void Start () 
	{
		// Instance stays null until this runs, and FreeCameraExProperties.PinchZoomSpeed reads it.
		Instance = this;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	
	void Update () 
	{
		if(GameMaster.Instance.CurrentGameState != GameMaster.GameState.WORLD_MAP)
			return;
		
		
		float horizontalMovement = Input.acceleration.x-horizontalZeroPoint;
		float verticalMovement = (Input.acceleration.y-verticalZeroPoint);

		
		// The curve sees only the size of the tilt, and the sign is put back afterwards, so both
		// directions share one curve. Results under 0.01 count as no movement.
		horizontalMovement = horizontalSensitivityCurve.Evaluate(Mathf.Abs(horizontalMovement)) * Mathf.Sign(horizontalMovement);
		if(Mathf.Abs(horizontalMovement) < 0.01f)
			horizontalMovement = 0;
		horizontalMovement*=sensitivityScale.x;
		
		verticalMovement = verticalSensitivityCurveY.Evaluate(Mathf.Abs(verticalMovement))*Mathf.Sign(verticalMovement);
		if(Mathf.Abs(verticalMovement) < 0.01f)
			verticalMovement = 0;
		// Scales by the inverse of the range left on that side of the zero point. With a zero
		// point of 0.65, the negative side gets 1/1.65, about 0.61. The scale applies to the
		// curve's output.
		if(verticalMovement>=0)
		{
			verticalMovement*=VerticalZeroPointPositiveScale;
		}
		else
		{
			verticalMovement*=VerticalZeroPointNegativeScale;
		}
		
		verticalMovement*=sensitivityScale.y;
		
		
		inputFacade.UpdateCameraAngles(new Vector2(horizontalMovement, verticalMovement));
	}
	

	
	/// <summary>
	/// Takes the current pose as neutral. Setting verticalZeroPoint to 1 makes the positive scale
	/// divide by zero, and to -1 makes the negative one.
	/// </summary>
	public void RecalibrateZeroPoint()
	{
		verticalZeroPoint = Input.acceleration.y;
		horizontalZeroPoint = Input.acceleration.x;
	}
	
}
