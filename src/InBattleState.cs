/*
 * Main battle phase. It forwards board clicks and actions to the current turn state and chooses
 * the next turn state when a unit is selected. stateBegin starts with PreTurnState, initializes
 * the AI outside hot-seat games and selects the first unit.
 */
using UnityEngine;

public class InBattleState : BaseBattleState
{
    public InBattleState( BattleFSM _fsm ) : base( _fsm ) { }

    public override void handleUnitSelection( BoardEntity _entity )
    {
        // Entities of type Ann never affect the turn.
        if (_entity is Ann) { return; }

        // The current turn state may consume the selection itself, in which case nothing else
        // happens.
        if (currentTurnState.CatchSelectedUnit(_entity))
        {
            return;
        }

        // While the turn needs a target, a click picks a player-side or enemy unit instead of
        // changing turns.
        if (currentTurnState.IsUnitRequired())
        {
            if (_entity.isPlayerSide())
            {
                currentTurnState.SelectPlayer(_entity);
            }
            else if (_entity.isEnemyUnit())
            {
                currentTurnState.SelectEnemy(_entity);
            }
        }
        else if (GameMaster.Instance.HotSeats)
        {
            // In hot-seat games both sides are human-controlled: mages get PlayerMageTurn, and
            // every other unit gets PlayerTurnState.
            if (_entity.IsPlayer() || _entity.isEnemyUnitMage())
            {
                changeState(new PlayerMageTurn(this));
            }
            else
            {
                changeState(new PlayerTurnState(this));
            }
        }
        else if (_entity.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL))
        {
            if (_entity.isEnemyUnit())
            {
                changeState(new PlayerTurnState(this));
            }
            else
            {
                changeState(new EnemyTurnState(this));
            }
        }
        else if (_entity.isEnemyUnit())
        {
            changeState(new EnemyTurnState(this));
        }
        else if (_entity.isPlayerUnit())
        {
            changeState(new PlayerTurnState(this));
        }
        else if (_entity.IsPlayer())
        {
            changeState(new PlayerMageTurn(this));
        }
    }

    public override void handleActionSelection( Action _action )
    {
        currentTurnState.SelectAction(_action);
    }

    public override void handleBoardSelection( Vector3 _tile )
    {
        currentTurnState.SelectPosition(_tile);
    }

    public override void handleBoardSelection( Vector2 _tile )
    {
        currentTurnState.SelectPosition(_tile);
    }

    public override bool isUnitRequired() { return currentTurnState.IsUnitRequired(); }

    public override bool isActionRequired() { return currentTurnState.IsActionRequired(); }

    public override bool isFieldRequired() { return currentTurnState.IsFieldRequired( ); }

    public override void stateBegin()
    {
        // Assigned directly rather than through changeState, so StateBegin is not called on this
        // PreTurnState.
        currentTurnState = new PreTurnState(this);

        if (!GameMaster.Instance.HotSeats)
        {
            BattleMaster.Instance.AIController.initialize();
        }

        BattleMaster.Instance.UnitsController.selectFirstUnit( );
    }
}
