/// <summary>
/// Turn state with no overrides; all behaviour comes from BaseTurnState.
/// </summary>
public class InitialTurnState : BaseTurnState
{
	public InitialTurnState(BaseBattleState _battleState)
	: base(_battleState)
	{
	}
}
