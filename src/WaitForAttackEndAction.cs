/*
 * Queue barrier that is ready only once the owner's animation is idle, holding later actions until
 * then.
 */
using UnityEngine;
public class WaitForAttackEndAction : QueuedAction
{
	private bool startedMoving = false;
	private bool attackStarted = false;
	
	public WaitForAttackEndAction(BoardEntity _owner) : base(_owner)
	{
		
	}
	
	public override bool isOwnerReady()
	{
		return owner.AnimationController.isInIdle(); 
	}
	
	public override string ToString ()
	{
		return string.Format("[WaitForStopMovingAction] {0}", owner);
	}
}
