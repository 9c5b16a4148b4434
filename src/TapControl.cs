/*
 * Moves the player by tapping the world map. The constructor builds a Pathfinding object with a
 * pathfinder, a path follower and a path drawer aimed at the player's transform. While active and
 * unblocked, a single touch is raycast against the terrain layer, and a path is requested from the
 * player to the hit point. InputValue reports the follower's move direction as a 2D value.
 * Activate hooks the drawer to path changes and Deactivate unhooks it and stops the follower, so
 * the calls must be paired.
 */
using UnityEngine;

public class TapControl : ABlockableControl, IActive, IBlockable, IControl
{
	private const int BLOCKING_LAYER = 16;//player

	public TapControl ()
	{
		initialize ();
	}

	private const int TERRAIN_BITMASK = 8192;//world map floor bit mask
	/// <summary>
	/// Each bitmask is 1 shifted by a layer index: 8192 is 1 &lt;&lt; 13 and 65536 is 1 &lt;&lt;
	/// 16, matching BLOCKING_LAYER.
	/// </summary>
	private const int BLOCKING_BITMASK = 65536;//player layer bit mask
	private const int INPUT_CHECK_BITMASK = TERRAIN_BITMASK | BLOCKING_BITMASK;//filter for world map floor and game object with player layer
	RaycastHit hitInfo;
	WorldPathfinder pathfinder;
	WorldPathFollower pathFollower;
	WorldPathDrawer pathDrawer;
	GameObject _inputMarker;
	Transform owner;

	public float Sensitivity {
		get {
			return 1;
		}
		set {
		}
	}

	public Vector2 InputValue {
		get {
			
			if ((this as IActive).IsActive)
			{
				// With input disabled the follower keeps moving along its current path and only
				// ignores new taps.
				if (inputEnabled)
					readInput ();
                return new Vector2(pathFollower.MoveDirection.x, pathFollower.MoveDirection.z); 

			}
			return Vector2.zero;
		}
	}

	private float holdTime;
	private float lastTimeCheck;
	
	public void	discardLastInput ()
	{
		pathFollower.stop ();
	}

	public void Activate ()
	{
		this.IsActive = true;

	
		pathDrawer.Activate ();
		pathfinder.OnBoardPathChanged += pathDrawer.DrawPointsForPath;
		(this as IControl).EnableInputOnly ();
	}

	private bool inputEnabled = true;

	public void Deactivate ()
	{
		this.IsActive = false;
		
		pathDrawer.Deactivate ();
		pathfinder.OnBoardPathChanged -= pathDrawer.DrawPointsForPath;
		pathFollower.stop ();
	}

	public void DisableInputOnly ()
	{
		this.inputEnabled = false;
	}

	public void EnableInputOnly ()
	{
		this.inputEnabled = true;
	}

	void readInput ()
	{
        

        // Blocked covers inactive, cinematic mode and pause, as defined in the base class.
        if (IsBlocked())
            return;
		if (Input.touchCount == 1) 
		{
			if(FreeCameraAccelerometerInput.Instance != null)
				FreeCameraAccelerometerInput.Instance.RecalibrateZeroPoint();

			var touch = Input.touches [0];

			bool touchIsOn = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;

			if (touchIsOn)
			if (holdTime > 1 || holdTime <= 0 || pathFollower.isEndingFollowing()) {
				if (Physics.Raycast (CameraManager.Instance.MainCamera.ScreenPointToRay (
                                        new Vector3 (Input.touches [0].position.x, Input.touches [0].position.y, 0)
                                        ), out hitInfo, CameraManager.Instance.MainCamera.farClipPlane, TERRAIN_BITMASK))
                {

                        if (holdTime > 1)
                        {
                            holdTime = 0;
                            lastTimeCheck = Time.realtimeSinceStartup;
                        }
                        
                        // The path starts one unit above the player's position.
                        pathfinder.newPath(owner.position + Vector3.up, hitInfo.point);
                }
        }

            if(touchIsOn) 
            {
				// Real time is used so the hold timer runs regardless of timeScale.
				holdTime += (Time.realtimeSinceStartup - lastTimeCheck);
				lastTimeCheck = Time.realtimeSinceStartup;
			}
            else
            {
                holdTime = 0;
                lastTimeCheck = Time.realtimeSinceStartup;
            }
        }
	}

    private float PathRefreshDelay
    {
        get
        {
            float delay = 1f;
            return delay;
        }
    }

    void initialize()
    {
        var _controlObject = new GameObject("Pathfinding");
        _controlObject.tag = "Settings";
        _controlObject.layer = 2;
        pathfinder = _controlObject.AddComponent<WorldPathfinder>();
        pathFollower = _controlObject.AddComponent<WorldPathFollower>();
        pathDrawer = _controlObject.AddComponent<WorldPathDrawer>();
        pathfinder.setPathFollower(pathFollower);

        owner = GameMaster.Instance.Player.transform;
        pathFollower.setOwner(owner);
    }
}
