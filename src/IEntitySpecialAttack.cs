/*
 * Contract for a unit's special attack: begun by its owner, told when turns begin and end, and
 * handed tile, action and unit choices.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IEntitySpecialAttack
{
	bool IsInSpecial();
	void BeginSpecial(BoardEntity _owner, List<BoardEntity> targets = null);
	void TurnBegin();
	void TurnEnd();

	bool ProcessTileSelection(Vector2 _tile);
	bool ProcessAction(Action _action);
	bool ProcessEnemySelection(BoardEntity _entity);
	bool ProcessPlayerSelection(BoardEntity _entity);

	bool IsUnitRequired();
	bool IsFieldRequired();
	bool IsActionRequired();
}
