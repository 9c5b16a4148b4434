/// <summary>
/// Waits for an action and reacts only to END_TURN, which switches to EndTurnState.
/// </summary>
public class PreActionTurnState : BaseTurnState
{
	public PreActionTurnState(BaseBattleState _battleState)
	: base(_battleState)
	{
	}

	public override bool IsActionRequired()
	{
		return true;
	}

	public override void SelectAction(Action _action)
	{
		if (_action == Action.END_TURN)
		{
			battleState.changeState(new EndTurnState(battleState));
		}
	}
}
