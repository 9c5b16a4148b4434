/*
 * When the player enters, plays the linked cutscene and then turns off both this component and its
 * collider, so the trigger fires only once.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class AnimationTrigger : MapTrigger 
{
	#region Events & Serialize Fields
	
	[SerializeField]
	public AnimationPlayer cutsceneToPlay;
	
	#endregion
	
	#region Initialization Methods
	
	public AnimationTrigger()
	{ }
	
	#endregion

	
	protected override void playerEntered(GameObject _player)
	{
		base.playerEntered(_player);

		this.cutsceneToPlay.Play();
		
		base.enabled = false;
		collider.enabled = false;
	}
}
