/*
 * On-screen touch joystick drawn with a GUITexture. Update claims the first touch that begins
 * inside a bottom-corner touch zone, then follows that finger until the touch ends. While tracked,
 * the graphic moves within an inclination zone around the zone's center, and its offset becomes an
 * input vector of -1..1 per axis. Layout values come from InputSettings at Start and whenever the
 * screen side changes. Input is produced only while activated, and activate and deactivate also
 * show and hide the graphic.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class Joy : MonoBehaviour {
	public enum JoyScreenSide{
		LEFT = 0,
		RIGHT
	}
		
	#region Properties
	public float Sensitivity{
		set {
			// Clamped to -1..1 and applied at once by recomputing the inclination zone. With base
			// 0.4 and rate 0.3, the divisor ranges from 0.1 to 0.7.
			sensitivity = Mathf.Clamp(value,-1.0f,1.0f);
			adjustInclinationZone();
		}
		get {
			return sensitivity;
		}
	}
	public JoyScreenSide ScreenSide{
		set { 
			// Only a real change rebuilds the layout.
			if(side != value){
				side = value;
				initializeJoystick();
			}
		}
		get {
			return side;
		}
	}
	#endregion
	
	#region Attributes
	private bool activated;
	private bool useDeadzone;
	private Vector2 deadZone = Vector2.zero;
	private GUITexture graphic;
	private Rect touchZone = new Rect();
	private Rect inclinationZone = new Rect();
	private JoyScreenSide side;
	private int touchFingerId = -1;
	private Vector2 inputValue = Vector2.zero;
	private Vector2 basePosition = Vector2.zero;
	private float sensitivity = 0.5f;
	private float baseSensitivity = 0.4f;
	private float sensitivityRate = 0.3f;
	private float baseScreenRatio = 2.0f;
	private Rect helpRectangle = new Rect();
	private Vector2 helpVector = Vector2.zero;
	#endregion
	
	#region PublicMethods
	public bool isActive(){
		return activated;
	}
	public Vector2 getInput(){
		return inputValue;
	}

	public void activate(){
		activated = true;
		this.guiTexture.enabled = true;
	}
	public void deactivate(){
		activated = false;
		this.guiTexture.enabled = false;
	}
    #endregion

    #region MonoBehaviourMethods
    // Update is called once per frame
    void Update () {
		// While no finger is tracked, only a touch that begins inside the zone is taken; a finger
		// sliding in from outside is ignored.
		if(touchFingerId == -1){
			// Search a touch started in the joys position
			foreach(var t in Input.touches){
				if(touchZone.Contains (t.position) && t.phase == TouchPhase.Began){
					touchFingerId = t.fingerId;
					moveJoystick(t.position);
					break;
				}
			}
		}else{
			// Track the tracked finger.
			foreach(var t in Input.touches){
				// On the tracked finger's last frame, resetJoystick recenters the graphic and
				// input returns to zero.
				if(t.fingerId == touchFingerId){
					moveJoystick(t.position);
					if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled){
						resetJoystick();
					}else{
						readInput(t.position);
					}
					break;
				}
			}
		}
	}
	void Awake(){
		// The graphic stays hidden until activate is called.
		graphic = this.gameObject.guiTexture;
		this.guiTexture.enabled = false;
	}
	void Start(){
		initializeJoystick();
	}
	#endregion
	#region PrivateMethods
		/// <summary>
		/// With a tracked finger, the graphic is centered on the touch, clamped to half the
		/// inclination zone's size around the base position. Otherwise it snaps back to the base
		/// position whatever _position is.
		/// </summary>
		void moveJoystick(Vector2 _position){
			if(touchFingerId != -1){
				helpRectangle = graphic.pixelInset;
				helpVector = _position;
				helpVector.x = Mathf.Clamp(helpVector.x,basePosition.x - (inclinationZone.width * 0.5f),basePosition.x + (inclinationZone.width * 0.5f));
				helpVector.y = Mathf.Clamp(helpVector.y,basePosition.y - (inclinationZone.height * 0.5f),basePosition.y + (inclinationZone.height * 0.5f));
				helpRectangle.center = helpVector;
				graphic.pixelInset = helpRectangle;
			}else{
				helpRectangle = graphic.pixelInset;
				helpRectangle.center = basePosition;
				graphic.pixelInset = helpRectangle;
			}
		}
		/// <summary>
		/// Divides the offset from base by half the zone size and clamps it to -1..1; for example,
		/// a 100-pixel zone and a touch 25 pixels right gives x = 0.5. Inside the dead zone a value
		/// becomes 0. Beyond it, the value is shifted toward zero by the dead zone and scaled by 1
		/// + deadZone, so deadZone.x 0.2 turns 0.5 into 0.36.
		/// </summary>
		void readInput(Vector2 _position){
			if(activated){
				inputValue.x = Mathf.Clamp((_position.x - basePosition.x) / ((inclinationZone.width * 0.5f)),-1.0f,1.0f);
				inputValue.y = Mathf.Clamp((_position.y - basePosition.y) / ((inclinationZone.height * 0.5f)),-1.0f,1.0f);
				if(useDeadzone){
					if(Mathf.Abs(inputValue.x) < deadZone.x){
						inputValue.x = 0;
					}else{
						if(inputValue.x > 0){
							inputValue.x = (inputValue.x - deadZone.x) * (1 + deadZone.x);
						}else{
							inputValue.x = (inputValue.x + deadZone.x) * (1 + deadZone.x);
						}
					}
					if(Mathf.Abs(inputValue.y) < deadZone.y){
						inputValue.y = 0;
					}else{
						if(inputValue.y > 0){
							inputValue.y = (inputValue.y - deadZone.y) * (1 + deadZone.y);
						}else{
							inputValue.y = (inputValue.y + deadZone.y) * (1 + deadZone.y);
						}
					}
				}
			}else{
				inputValue = Vector2.zero;
			}
		}
	/// <summary>
	/// The base position is the touch zone's center, so the zone is sized first, and resetJoystick
	/// needs the base position.
	/// </summary>
	void initializeJoystick(){
		updateInputSettings();
		adjustTouchZone();
		adjustInclinationZone();
		adjustBasePosition();
		resetJoystick();
	}
	void updateInputSettings(){
		baseScreenRatio = InputSettings.Instance.joyBaseScreenRatio;
		baseSensitivity = InputSettings.Instance.joyBaseSensitivity;
		sensitivityRate = InputSettings.Instance.joySensitivityRate;
		deadZone = InputSettings.Instance.joyDeadZone;
		// Dead-zone handling is off only when both axes are exactly zero.
		if(deadZone.x == 0 && deadZone.y == 0){
			useDeadzone = false;
		}else{
			useDeadzone = true;
		}
	}
	void adjustTouchZone(){
		// Screen.width/Screen.height is integer division, so 1920x1080 adds 1, not 1.78; with
		// ratio 2 the zone is a third of the screen in each direction.
		float touchBottomLimit = baseScreenRatio + (Screen.width/Screen.height);
		touchZone.width = Screen.width / touchBottomLimit;
		touchZone.height = Screen.height / touchBottomLimit;
		touchZone.x = 0;
		touchZone.y = 0;
		if(side == JoyScreenSide.RIGHT){
			touchZone.x = Screen.width - touchZone.width;
		}
	}
	/// <summary>
	/// Starts from the graphic's pixel size and divides by base + rate * sensitivity, so higher
	/// sensitivity gives a larger zone and a slower full deflection. For example, 64 pixels with
	/// 0.4 + 0.3*0.5 = 0.55 gives about 116.
	/// </summary>
	void adjustInclinationZone(){
		inclinationZone = graphic.pixelInset;
		float rateCalculation = baseSensitivity + sensitivityRate * sensitivity;
		inclinationZone.width /= rateCalculation;
		inclinationZone.height /= rateCalculation;
	}
	void adjustBasePosition(){
		basePosition = touchZone.center;
	}
	/// <summary>
	/// Clears the finger first so moveJoystick takes its recentering branch.
	/// </summary>
	void resetJoystick(){
		inputValue = Vector2.zero;
		touchFingerId = -1;
		moveJoystick(basePosition);
	}
	#endregion
	
}
