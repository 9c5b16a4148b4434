using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Board entity action performer.
/// Puts entities through it's actions and animations
/// </summary>
public class BoardEntityActionPerformer : MonoBehaviour
{
	#region Moving

	public static void MoveEntityTo(BoardEntity _entity, Vector2 _destination)
	{
		// Frees the unit's own nodes before the path is built so they do not block it.
		BoardField.Instance.ReleaseNodes(_entity.Properties.BoardPosition, _entity.Properties.BoardSize, true);
		BoardPath path = BoardPathBuilder.CalculatePath(_entity, _entity.Properties.BoardPosition, _destination);
		BoardEntityMover.MoveEntityAlongPath(_entity, path);
		// The destination is reserved straight away, while the move coroutine is still running, so
		// other units cannot claim it mid-walk.
		BoardField.Instance.SetNodes(_destination, _entity.Properties.BoardSize, BoardNodeState.UNIT, true);
	}

	/// <summary>
	/// Moves the entity to closest tile rangewise off the enemy in available area.
	/// </summary>
	/// <param name="_entity">Moving entity</param>
	/// <param name="_destination">Destination.</param>
	/// <param name="_availableArea">Available area.</param>
	public static void MoveEntityCloseTo(BoardEntity _entity, Vector2 _destination, List<BoardNode> _availableArea, Vector2 _predefinedClosestTile)
	{
		Vector2 closestTile = _predefinedClosestTile;
		// (-1,-1) means no tile was given, so the closest tile is searched for.
		if (_predefinedClosestTile == new Vector2(-1, -1))
		{
			closestTile = BattleCalculator.FindClosestTileTo(_availableArea, _destination, _entity.Properties.AttackRange);
		}
		MoveEntityTo(_entity, closestTile);
	}

    #endregion
	/// <summary>
	/// Attacks the entity.
	/// Put attack to the actions Queue
	/// </summary>
	/// <param name="_entity">Entity.</param>
	/// <param name="_enemy">Enemy.</param>
	public static void AttackEntity(BoardEntity _entity, BoardEntity _enemy)
	{
		// Actions run in queue order: attack, wait for it to end, optional flee, optional ghost
		// return, then the next state.
		ActionsQueuer.Instance.addAction(new AttackAction(_entity, _enemy));
		ActionsQueuer.Instance.addAction(new WaitForAttackEndAction(_entity));
		if (_enemy is Pesant)
		{
			ActionsQueuer.Instance.addAction(new RunAwayAction(_enemy));
			ActionsQueuer.Instance.addAction(new WaitForStopMovingAction(_enemy));
		}
		if (_entity is Ghost)
		{
			ActionsQueuer.Instance.addAction(new ReturnToStartFieldAction(_entity));
		}
		ActionsQueuer.Instance.addAction(new NextStateAfterAction(_entity, Action.SKIP));
	}
}
