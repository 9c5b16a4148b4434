/// <summary>
/// Declares an update to run after each turn and a check on whether it has withdrawn.
/// </summary>
public interface IQTEResult
{
	void UpdateAfterTurn();
	bool HasWithdrawn();
}
