using UnityEngine;
using UnityExtentions;

/// <summary>
/// Player-controlled entity: raises movement events, owns the camera anchor, and spawns or removes
/// the Ann companion whose presence is stored under ANN_KEY.
/// </summary>
public class PlayerEntity : Entity
{
	public delegate void ActionEvent(object sender);
	public static readonly string ANN_KEY = "AnnFollowingPlayer";

	public event ActionEvent WhenBeginMoving;
	public event ActionEvent WhenEndMoving;

	protected Transform activeCamera;
	protected Transform cameraAnchorPoint;

	/// <summary>
	/// This is anna
	/// </summary>
	private AnnControllerAttribute ann;

	[SerializeField]
	private BoardEntityType _unitType;

	private Transform _popupPosition;

	private float avatarsWidth = 0.5f;

	public AnnControllerAttribute Ann {
		get {
			return ann;
		}
	}

	public Transform TextPopPosition {
		get {
			// Falls back to the entity's own transform when neither a "HeadNub" nor a "Head" child
			// was found in Awake.
			if (null == _popupPosition) {
				return transform;
			}

			return _popupPosition;
		}
	}

	public Transform CameraAnchorPoint {
		get {
			if (cameraAnchorPoint == null) {
				// Created lazily once, 1.5 units above the entity's origin, and parented to it so
				// it follows.
				cameraAnchorPoint = new GameObject().transform;
				cameraAnchorPoint.parent = transform;
				cameraAnchorPoint.localPosition = new Vector3(0f, 1.5f, 0f);
			}

			return cameraAnchorPoint;
		}
	}

	private BoardEntityType UnitType {
		get {
			return _unitType;
		}
	}

	/// <summary>
	/// Also shows the companion mesh and the other following character, so they appear and hide
	/// together with the player.
	/// </summary>
	public void ShowModel() {
		mesh.gameObject.SetActive(true);
		if (ann != null) {
			ann.GetComponent<Entity>().MeshModel.SetActive(true);
		}

		FollowingCharacterAttribute.ShowCedric();
	}

	public void HideModel() {
		mesh.gameObject.SetActive(false);
		if (ann != null) {
			ann.GetComponent<Entity>().MeshModel.SetActive(false);
		}

		FollowingCharacterAttribute.HideCedric();
	}

	public void CreateAnn()
	{
		// Save that anna is in the game
		StoredData.SaveIntValue(ANN_KEY, 1);

		// check to see if anna is already in the game if she is then don't spawn another
		if (ann != null)
		{
			return;
		}

		// find anna and assign it to ann variable
		ann = FindObjectOfType<AnnControllerAttribute>();

		// if ann is null then instantiate anna from the resources folder and assign it to the ann variable
		if (null == ann)
		{
			// Assumes the prefab exists under Resources and carries an AnnControllerAttribute;
			// otherwise the following line fails.
			ann = ((GameObject)Instantiate(Resources.Load("Characters/Anna"))).GetComponent<AnnControllerAttribute>();
		}

		// Set ann position to near by the character
		ann.transform.position = transform.position - transform.forward * 1.5f - transform.right * 1.5f;

		// activate the ann gameobject
		ann.activate();

		// save that ann is in fact in the game
		StoredData.SaveIntValue(ANN_KEY, 1);
	}

	public void SetAnnPositionToPlayer() {
		if (ann != null) {
			Vector3 annPosition = transform.position - transform.forward * 1.5f - transform.right * 1.5f;

			RaycastHit hitInfo;
			// Casts a 0.6-radius sphere from 5 units above the spot down 10 units against layer 13
			// only, so she lands on that ground, lifted 0.1 above it.
			if (Physics.SphereCast (annPosition + Vector3.up * 5f, 0.6f, Vector3.down, out hitInfo, 10f, 1 << 13)) {
				ann.transform.position = hitInfo.point + Vector3.up * 0.1f;
			} else {
				// Without ground found she stays at the offset, raised by 0.3 units.
				annPosition += Vector3.up * 0.3f; 
				ann.transform.position = annPosition;
			}
			ann.SetCurrentPositionToNew ();
			// A zero move resets her movement state at the new position.
			ann.GetComponent<Ann> ().Move (Vector3.zero);
		}
	}

	public void DestroyAnn()
	{
		// Save that ann is not in the game
		StoredData.SaveIntValue(ANN_KEY, 0);

		// if ann is null then just return because ann is not in the game
		if (ann == null)
		{
			return;
		}

		// deactivate ann
		ann.deactivate();

		// destroy ann
		Destroy(ann.gameObject);

		// set ann to null so ann is not in the game
		ann = null;
	}

	public override void Move(Vector3 _moveDelta) {
		base.Move(_moveDelta);

		// Any nonzero move delta counts as movement, including tiny ones.
		if(_moveDelta.magnitude > 0) {
			NotifyThatIsBeingMoving();
		} else {
			NotifyThatIsEndMoving();
		}
	}

	protected override void updateMovementSettings() {
		if (UnitType == BoardEntityType.Undefined) {
			movementProperties = MovementSettings.Instance.playerEntity;
		} else {
			UnitProperties unitProperties = new UnitProperties(UnitSettings.Instance.getUnitProperties(UnitType.ToString()));
			movementProperties = unitProperties.MovementProperties;
		}
	}

	protected override void initialize() {
		player = true;
		if (Camera.main != null) {
			activeCamera = Camera.main.transform;
		}

		// The player flag and camera are set before the base initialization runs.
		base.initialize();

		bool isAnaInGame = false;

		if (StoredData.HasKey(ANN_KEY) && (StoredData.LoadIntValue(ANN_KEY) == 1))
		{
			isAnaInGame = true;
		}

		// Campaign levels outside the prologue always bring the companion, whatever the stored
		// flag says.
		if (GameMaster.Instance.IsCurrentlyACampaignLevel() && !GameMaster.Instance.IsCurrentlyAPrologueLevel()) {
			isAnaInGame = true;
		}

		if (isAnaInGame == true)
		{
			this.CreateAnn();
		}
	}

	protected void NotifyThatIsBeingMoving() {
		WhenBeginMoving?.Invoke(this);
	}

	protected void NotifyThatIsEndMoving() {
		WhenEndMoving?.Invoke(this);
	}

  	private void Awake() {
    	initialize();
	    _popupPosition = transform.FindChildrenContaining("HeadNub");
	    if (null == _popupPosition) {
	      _popupPosition = transform.FindChildrenContaining("Head");
	    }
  	}

	public override bool IsInRiskOfInfiniteFall() {
		RaycastHit raycastHit;
		// At risk when nothing lies within FallingBoundary below a sphere the width of the avatar
		// cast from one unit above the feet.
		bool inRiskOfInfiniteFall = !(Physics.SphereCast(transform.position + Vector3.up * 1f, avatarsWidth, Vector3.down, out raycastHit, FallingBoundary));
		return inRiskOfInfiniteFall;
	}

}
