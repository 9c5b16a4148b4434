/*
 * Drives an AI-controlled unit's turn. StateBegin takes the current unit and either lets it run
 * its own turn actions or hands it to the AIController, which then feeds target selections and
 * actions back into this state. A MOVE_END ends the turn after a plain move, or performs the
 * attack on the recorded target when the last action was ATTACK. StateEnd updates the unit's
 * special results and post-updates its effects for the next turn number.
 */
using System;
public class EnemyTurnState : BaseTurnState
{
	/// <summary>
	/// Target recorded by SelectPlayer or SelectEnemy and attacked once the approach move ends.
	/// </summary>
	private BoardEntity attackedEntity = null;
	private BoardEntity currentEntity = null;

    public EnemyTurnState(BaseBattleState _battleState)
    : base(_battleState)
	{
	}

	public override void SelectPlayer(BoardEntity _entity)
	{
		attackedEntity = _entity;
	}

	public override void SelectEnemy(BoardEntity _entity)
	{
		// An allied unit is accepted as a target only while it is under the puppet spell or in
		// panic.
		if (_entity.Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _entity.Properties.IsUnderPanic())
		{
			attackedEntity = _entity;
		}
	}

	public override void SelectAction(Action _action)
	{
		if (_action == Action.END_TURN || _action == Action.ATTACK_END)
		{
			battleState.changeState(new EndTurnState(battleState));
		}
		else if (_action == Action.MOVE_END)
		{
			if (lastAction == Action.MOVE)
			{
				battleState.changeState(new EndTurnState(battleState));
			}
			else if (lastAction == Action.ATTACK)
			{
				InfoLabelSpawner.Instance.ClearHitPercentInfo();

				// attackedEntity must already be set by a selection call, because this branch
				// dereferences it.
				CameraManager.Instance.performActionCamera(attackedEntity.gameObject, true);
                BoardEntityActionPerformer.AttackEntity(currentEntity, attackedEntity);
			}
		}

		// Stored after handling, so the next MOVE_END knows whether a move or an attack preceded
		// it.
		lastAction = _action;
	}

	public override bool IsFieldRequired()
	{
		return true;
	}

	public override bool IsActionRequired()
	{
		return true;
	}

	public override bool IsUnitRequired()
	{
		return true;
	}

	public override void StateBegin()
	{
		BoardField.Instance.HideWholeField();
		EntityMarksController.Instance.hideAllUnitsMarks();
		currentEntity = BattleMaster.Instance.UnitsController.getCurrentUnit();
        currentEntity.Properties.SetBeginTurnField(null);
		if (currentEntity.IsTurnActionOverriding())
		{
			currentEntity.PerformTurnActions();
		}
		else
		{
			BattleMaster.Instance.AIController.entityTakeAction(currentEntity);
		}

		GameGUIController.Instance.BattleGUI.hideSpecial();
		GameGUIController.Instance.BattleGUI.disableSkip();
		GameGUIController.Instance.BattleGUI.hideCancelAttack();
	}

	public override void StateEnd()
	{
		currentEntity.UpdateSpecialResults();
        currentEntity.Effects.postUpdateEffects(BattleMaster.Instance.UnitsController.getCurrentTurn() + 1);
		BoardField.Instance.HideWholeField();
		CameraManager.Instance.endActionCamera(true);
		InfoLabelSpawner.Instance.ClearHitPercentInfo();
	}
}
