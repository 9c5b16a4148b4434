/*
 * Queued retreat for a living Pesant flagged RunawayFromAttack. It walks to the walkable tile
 * closest to the unit's initial board position and clears the flag, so one flag gives one retreat.
 * Other owners are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunAwayAction : QueuedAction 
{
	public RunAwayAction(BoardEntity _owner) : base(_owner)
	{
		
	}
	
	public override void performAction ()
	{
		if(owner is Pesant && owner.Properties.HP > 0)
		{		
			Pesant _pesant = owner as Pesant;
			if(_pesant.RunawayFromAttack)
			{
				
				owner.AddTemporaryEffect(SpecialsSettings.Instance.PesantRunningAwayParticles);
				BoardField.Instance.HideWholeField();
				List<BoardNode> _walkableArea = BoardField.Instance.ShowWalkableArea(owner, owner.Properties.MovePoints);
				Vector2 newPosition = owner.Properties.InitialBoardPosition;
				Vector2 _closestField = BattleCalculator.FindClosestTileTo(_walkableArea, newPosition, 1);
				// If the closest tile is the current one, or no tile was found (-Vector2.one), a
				// SKIP is queued instead; it runs after this action leaves the queue.
				if(_closestField == owner.Properties.BoardPosition || _closestField == -Vector2.one)
				{
					ActionsQueuer.Instance.addAction(new NextStateAfterAction(owner, Action.SKIP));
				}else
				{			
					BoardEntityActionPerformer.MoveEntityTo(owner, _closestField);
				}
				_pesant.ClearRunawayFlag();
				CameraManager.Instance.endActionCamera(true);	
			}
		}
	}
	
	/// <summary>
	/// Dead owners count as ready, so the queue moves past them.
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
