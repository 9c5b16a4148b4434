/// <summary>
/// Turn state that asks for no unit; everything else is inherited.
/// </summary>
public class PreTurnState : BaseTurnState
{
	public PreTurnState(BaseBattleState _battleState)
	: base(_battleState)
	{
	}

	public override bool IsUnitRequired()
	{
		return false;
	}
}
