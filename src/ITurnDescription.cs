/// <summary>
/// Its only member performs a turn for the given BoardEntity.
/// </summary>
public interface ITurnDescription
{
	void PerformTurn(BoardEntity _entity);
}
