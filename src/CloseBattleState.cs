/*
 * Final battle state: it resets the turn state and passes the stored battle result to
 * GameMaster.EndFight.
 */
using UnityEngine;

public class CloseBattleState : BaseBattleState
{
    public CloseBattleState( BattleFSM _fsm ) : base( _fsm ) {}

    public override void stateBegin()
    {
        changeState(new InitialTurnState(this));
        GameMaster.Instance.EndFight(BattleMaster.Instance.LastResult);
    }
}
