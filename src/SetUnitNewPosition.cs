/*
 * Places the current unit on an empty tile inside a strip at the start of the board, then asks
 * ArrangeUnitsState for the next unit. StateBegin must run before SelectPosition, because it casts
 * battleState to ArrangeUnitsState and may widen the strip.
 */
using UnityEngine;
public class SetUnitNewPosition : BaseTurnState
{
	private ArrangeUnitsState arrangeUnitsState;
	/// <summary>
	/// Width of the allowed strip; it defaults to 2 and is replaced by ArrangeDistance when the
	/// user holds the ArrangeUnits card.
	/// </summary>
	private int fieldDistance = 2;

	public SetUnitNewPosition(BaseBattleState _battleState)
    : base(_battleState)
	{
	}

	public override bool IsFieldRequired()
	{
		return true;
	}

	public override void SelectPosition(Vector3 _position)
	{
		BoardEntity currentEntity = BattleMaster.Instance.UnitsController.getCurrentUnit();
		Vector2 gridPosition = BoardHelper.WorldToGridPosition(_position + currentEntity.getPivotOffset());

		// The area starts at the grid origin, is fieldDistance wide and as tall as BattleSettings
		// size.y. Clicks outside it, or on occupied tiles, are ignored.
		if (BoardField.Instance.IsPlaceEmptyWithinArea(gridPosition, currentEntity.Properties.BoardSize,
			new Rect(0, 0, fieldDistance, BattleSettings.Instance.size.y), currentEntity.Properties.BoardPosition))
		{
			currentEntity.setTilePosition(gridPosition);
			BattleMaster.Instance.UnitsController.deselectCurrentUnit();
			arrangeUnitsState.setNextUnit();
		}
	}

	public override void StateBegin()
	{
		ArrangeUnits card = (ArrangeUnits)CardsController.Instance.tryGetUserCard("ArrangeUnits");
		if (card != null)
		{
			fieldDistance = card.ArrangeDistance;
		}

		arrangeUnitsState = (ArrangeUnitsState)battleState;
	}
}
