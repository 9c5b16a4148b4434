using UnityEngine;

/// <summary>
/// Attention trigger.
/// Used for changing enemy behaivour. If player approaches enemy - enemy follows him.
/// </summary>
public class AttentionTrigger : MapTrigger 
{
	[SerializeField]
	private DynamicEnemyAttribute owner;
	[SerializeField]
	private bool focusPlayerMovement = true;
	public bool FocusPlayerMovement {
		get {
			return focusPlayerMovement;
		}
	}

	/// <summary>
	/// Subscribed in OnEnable and removed in OnDisable, so the pair stays balanced across toggles.
	/// </summary>
	private void OnEnable()
	{
		PlayerEntered += owner.SetTarget;
		PlayerExited += owner.ClearTarget;
	}

	private void OnDisable()
	{
		PlayerEntered -= owner.SetTarget;
		PlayerExited -= owner.ClearTarget;
	}
}
