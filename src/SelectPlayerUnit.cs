/// <summary>
/// During unit arrangement, makes the clicked player unit current, marks it, and switches to
/// SetUnitNewPosition to choose its tile.
/// </summary>
public class SelectPlayerUnit : BaseTurnState
{
	public SelectPlayerUnit(BaseBattleState _battleState)
    : base(_battleState)
	{
	}

	public override void SelectPlayer(BoardEntity _entity)
	{
		BattleMaster.Instance.UnitsController.setCurrentUnit(_entity);
		BoardUnitMarker.MarkEntity(_entity.transform);
		battleState.changeState(new SetUnitNewPosition(battleState));
	}

	public override bool IsUnitRequired()
	{
		return true;
	}
}
