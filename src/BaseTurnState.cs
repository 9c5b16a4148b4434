/*
 * Base class for a battle's turn phases. Each selection hook does nothing, and each requirement or
 * catch query returns false, so a subclass overrides only what its phase handles. SelectAction
 * stores the chosen action in lastAction for subclasses to read. StateBegin and StateEnd mark the
 * start and end of a phase.
 */
using UnityEngine;

public abstract class BaseTurnState
{
    protected BaseBattleState battleState;
    protected Action lastAction;

    public BaseTurnState(BaseBattleState _battleState)
    {
        battleState = _battleState;
    }
    
    public virtual void SelectPlayer(BoardEntity _entity)
    {
    }
    
    public virtual void SelectEnemy(BoardEntity _entity)
    {
    }
    
    public virtual void SelectPosition(Vector3 _tile)
    {
    }

    public virtual bool IsUnitRequired()
    {
        return false;
    }

    public virtual bool IsFieldRequired()
    {
        return false;
    }

    public virtual bool IsActionRequired()
    {
        return false;
    }
    
    public virtual bool CatchSelectedUnit(BoardEntity _entity)
    {
        return false;
    }

    public virtual void SelectAction (Action _action)
    {
		lastAction = _action;
    }
    
    public virtual void StateBegin()
    {
    }

    public virtual void StateEnd() {

    }
}
