/*
 * Holds one battle state at a time and forwards every turn query and every unit, board-position or
 * action selection to it, so that state decides what each input means. beginBattle installs the
 * initial state, changeState swaps states, and endBattle clears the reference.
 */
using UnityEngine;
using System.Collections;

public class BattleFSM : MonoBehaviour {

	BaseBattleState currentBattleState;
	public BaseBattleState CurrentBattleState
	{
		get {return currentBattleState;}
	}
	/// <summary>
	/// Calls stateEnd on the outgoing state before stateBegin on the new one. The first call has no
	/// state to end. _state must not be null, because stateBegin is called on it every time.
	/// </summary>
	public void changeState(BaseBattleState _state)
	{
		if(currentBattleState!=null)
		currentBattleState.stateEnd();
		currentBattleState = _state;
		currentBattleState.stateBegin();
	}

	/// <summary>
	/// These forwarders dereference the current state. They need a state set by beginBattle or
	/// changeState that endBattle has not cleared since.
	/// </summary>
	public bool isPlayerTurn()
	{
		return currentBattleState.isPlayerTurn();
	}

	public bool isEnemyTurn()
	{
		return currentBattleState.isEnemyTurn();
	}

	public bool isUnitSelectionRequired()
	{
		return currentBattleState.isUnitRequired();
	}

	public bool isFieldSelectionRequired()
	{
		return currentBattleState.isFieldRequired();
	}

	public bool isActionSelectionRequired()
	{
		return currentBattleState.isActionRequired();
	}

	public void selectUnit(BoardEntity _unit)
	{
		currentBattleState.handleUnitSelection(_unit);
	}

	public void selectPosition(Vector3 _boardPosition)
	{
		currentBattleState.handleBoardSelection(_boardPosition);
	}

	public void selectAction(Action _action)
	{
		currentBattleState.handleActionSelection(_action);
	}

	public void beginBattle()
	{
		changeState(new InitialBattleState(this));
	}

	public bool isEnemyUnit(BoardEntity _entity)
	{
		return _entity.isEnemyUnit();
	}

	public void showWalkableArea(BoardEntity _entity)
	{
		BoardField.Instance.ShowTemporaryEnemyWalkableArea(_entity);
	}

	public void endBattle()
	{
		currentBattleState = null;
	}

	public void selectActionDelayed(Action _action, float _seconds)
	{
		StartCoroutine(selectActionDelayedCoroutine(_action, _seconds));
	}

	/// <summary>
	/// Checks the state again after the wait, since endBattle may have cleared it meanwhile. The
	/// action goes to whichever state is current then.
	/// </summary>
	private IEnumerator selectActionDelayedCoroutine(Action _action, float _seconds)
	{
		yield return new WaitForSeconds(_seconds);
		if(currentBattleState!=null)
		selectAction(_action);
	}
}
