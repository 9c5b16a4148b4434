/*
 * Queued panic move. The owner gets the panic particle effect and walks to the walkable tile
 * closest to a random point (±MovePoints, ±MovePoints), then the action camera ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanicAction : QueuedAction 
{
	public PanicAction(BoardEntity _owner) : base(_owner)
	{
	
	}
	
	public override void performAction ()
	{
		if(owner != null)
		{
			owner.AddTemporaryEffect(SpecialsSettings.Instance.appearingPointsQTE.PanicParticleEffect);
			BoardField.Instance.HideWholeField();
			
			List<BoardNode> _walkableArea = BoardField.Instance.ShowWalkableArea(owner, owner.Properties.MovePoints);
			// Random.Range(-2, 2) yields -2..1, so each sign is picked half the time.
			int panicX = (Random.Range(-2, 2) < 0?-1:1)*owner.Properties.MovePoints;
			int panicY = (Random.Range(-2, 2) < 0?-1:1)*owner.Properties.MovePoints; 
			Vector2 _closestField = BattleCalculator.FindClosestTileTo(_walkableArea, new Vector2(panicX, panicY), 1);
			BoardEntityActionPerformer.MoveEntityTo(owner, _closestField);
			CameraManager.Instance.endActionCamera(true);	
		}
	}
	
	/// <summary>
	/// A dead owner counts as ready, so the queue doesn't wait on it.
	/// </summary>
	public override bool isOwnerReady()
	{
		if(owner.Properties.HP <= 0)
		{
			return true;
		}
		return base.isOwnerReady();	
	}
	
	public override string ToString ()
	{
		return string.Format("[RunawayAction] {0}", owner);
	}
}
