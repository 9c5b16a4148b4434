/// <summary>
/// Exposes an ITurnDescription and performs turn actions for a given BoardEntity.
/// </summary>
public interface ITurnAction
{
	ITurnDescription TurnDescription { get; }

	void PerformTurnActions(BoardEntity _entity);
}
