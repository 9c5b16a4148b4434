/*
 * Teaches walking by making the player tap a marked target, and runs only until the tutorial key
 * is stored. Start blocks player control, input and the HUD. Update reveals the target and arrow
 * after two idle seconds and waits for a single touch that raycasts onto the target. It then paths
 * the player there, and on arrival saves the key, enables a collider and destroys itself.
 */
using UnityEngine;

public class WalkToPointTutorial : MonoBehaviour 
{
	private static readonly string WALK_TUTORIAL = "WalkTutorialPassed";

	private bool playerTapped = false;
	[SerializeField]
	private GameObject collisionTarget;
	[SerializeField]
	private GameObject arrow;
	private WorldPathfinder pathfinder;

	private bool arrowVisible = false;
	private float timer = 0.0f;

	[SerializeField]
	private SphereCollider colliderToEnableAtEnd;
	
	private void Start()
	{
		// Any stored value counts as passed, because only the key's presence is checked.
		if(StoredData.HasKey(WALK_TUTORIAL))
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		
		pathfinder = FindObjectOfType<WorldPathfinder>();
		GameMaster.Instance.DisablePlayerController(false);
		collisionTarget.SetActive(false);
		arrow.SetActive(false);
		
		GameGUIController.Instance.Tutorial.EnableInputBlocker();
		GameGUIController.Instance.HUD.gameObject.SetActive(false);
	}

	private void Update()
	{
		if(playerTapped)
		{
			// Being within one world unit of the target counts as arrival.
			if(Vector3.Magnitude(collisionTarget.transform.position - 
			                     GameMaster.Instance.Player.transform.position) < 1f)
			{
				collisionTarget.gameObject.SetActive(false);
				gameObject.SetActive(false);
				colliderToEnableAtEnd.enabled = true;
				StoredData.SaveIntValue(WALK_TUTORIAL, 1);
				Destroy(gameObject);
			}
			
			return;
		}
		
		Vector2 touchPosition = Vector2.zero;
		bool touchExists = false;
		if(Input.touches.Length == 1)
		{
			touchPosition = Input.touches[0].position;
			touchExists = true;
		}

		timer += Time.deltaTime;
		if(!arrowVisible && timer > 2f && GameMaster.Instance.Player.AnimationController.isInIdle())
		{
			collisionTarget.SetActive(true);
			arrow.SetActive(true);
			arrowVisible = true;
		}
		
		if(pathfinder != null && touchExists && 
		   GameMaster.Instance.Player.AnimationController.isInIdle())
		{	
			RaycastHit hit;
			Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay( touchPosition );
			
			// Casts up to 100 units against layer 15 only; the target can be hit only after it has
			// been activated.
			if(Physics.Raycast(ray, out hit, 100,  1 << 15))
			{
				if(hit.collider.gameObject == collisionTarget)
				{
					playerTapped = true;
					GameMaster.Instance.EnablePlayerController(false);
					collisionTarget.SetActive(true);
					arrow.SetActive(false);
					pathfinder.newPath(GameMaster.Instance.Player.transform.position, collisionTarget.transform.position);
				}
			}
		}
		else if (!playerTapped)
		{
			// Keeps control disabled while the tap has not happened and there is no single touch
			// with an idle player and a pathfinder.
			GameMaster.Instance.DisablePlayerController(false);
		}
	}
}
