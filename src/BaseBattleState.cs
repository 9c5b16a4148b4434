/*
 * Base class for battle-level states, each of which owns a nested turn state. changeState swaps
 * the turn state immediately, or stores it while ActionsQueuer is queuing actions and swaps it
 * when OnQueueEnded fires. TransferState ends the old turn state before beginning the new one. The
 * virtual handlers default to doing nothing, and the queries default to false.
 */
using UnityEngine;

public abstract class BaseBattleState
{
    protected BattleFSM stateMachine;
    protected BaseTurnState currentTurnState;
    public BaseTurnState CurrentTurnState { get { return currentTurnState; } }

    /// <summary>
    /// Pending turn state; it is non-null only between a request and its transfer.
    /// </summary>
    private BaseTurnState stateToSwitch;

    public void changeState(BaseTurnState _state)
    {
        if(ActionsQueuer.Instance.IsQueuingActions())
        {
            // Only the first request made during a queue is stored and subscribed. Later requests
            // in the same queue are dropped.
            if(stateToSwitch == null)
            {
                stateToSwitch = _state;
                ActionsQueuer.Instance.OnQueueEnded += QueueingStopped;
            }
        }
        else
        {
            stateToSwitch = _state;
            TransferState();
        }
    }
    
    public BaseBattleState( BattleFSM _fsm ) { stateMachine = _fsm; }

    public virtual void stateBegin() {}

    public virtual void stateEnd() {}

    public virtual void handleUnitSelection( BoardEntity _entity ) {}

    public virtual void handleBoardSelection( Vector3 _tile ) {}

    public virtual void handleBoardSelection( Vector2 _tile ) {}

    public virtual void handleActionSelection( Action _action ) {}

    public virtual bool isPlayerTurn() { return false; }

    public virtual bool isEnemyTurn() { return false; }

    public virtual bool isUnitRequired() { return false; }

    public virtual bool isFieldRequired() { return false;  }

    public virtual bool isActionRequired() { return false; }
    private void QueueingStopped()
    {
        // Unsubscribing before the transfer makes the handler run once per deferred request.
        ActionsQueuer.Instance.OnQueueEnded -= QueueingStopped;
        TransferState();
    }
    
    private void TransferState()
    {
        if(currentTurnState != null)
        {
            currentTurnState.StateEnd();
        }

        currentTurnState = stateToSwitch;
        currentTurnState.StateBegin();
        // Clearing the pending state lets the next queued request subscribe again.
        stateToSwitch = null;
    }


}
