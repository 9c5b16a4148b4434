/*
 * Queued action that moves the owner back next to the tile where its turn began, using its
 * walkable area; it does nothing if the unit is already there.
 */
using UnityEngine;

public class ReturnToStartFieldAction : QueuedAction 
{
	public ReturnToStartFieldAction(BoardEntity _owner) : base(_owner)
	{
		
	}
	
	public override void performAction ()
	{
		if(owner.Properties.BoardPosition != owner.Properties.TurnBeginField)
		{
			BoardEntityActionPerformer.MoveEntityCloseTo(owner, owner.Properties.TurnBeginField, BoardField.Instance.GetWalkableArea(owner, 0), new Vector2(-1, -1));	
		}
	}

	public override string ToString ()
	{
		return string.Format("[ReturnToStartFieldAction] {0}", owner);
	}
}
