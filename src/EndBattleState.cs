/*
 * Post-battle state: it resets the turn state to InitialTurnState and moves to CloseBattleState
 * when SKIP is selected. All other actions are ignored.
 */
using UnityEngine;

public class EndBattleState : BaseBattleState
{
    public EndBattleState( BattleFSM _fsm ) : base( _fsm ) { }

    public override void handleActionSelection( Action _action )
    {
        if (_action == Action.SKIP)
        {
            stateMachine.changeState(new CloseBattleState(stateMachine));
        }
    }

    public override bool isActionRequired() { return true; }

    public override void stateBegin()
    {
        changeState(new InitialTurnState(this));
    }

    public override void stateEnd()
    {

    }
}
