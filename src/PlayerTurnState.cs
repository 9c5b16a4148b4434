/*
 * Runs a player-controlled unit's turn as a small input state machine. StateBegin either lets the
 * unit run its own turn actions or shows its walkable area, marks attackable foes and spawns
 * hit-chance labels. Clicking a tile inside the walkable area moves the unit. Clicking a marked
 * foe attacks it directly, moves next to it, or shows attack arrows so the player can pick the
 * approach tile. When the move finishes, MOVE_END either ends the turn or, if an attack was
 * chosen, performs the attack. While the unit's special is in use, the special gets each input
 * first and answers the required-input queries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PlayerTurnState : BaseTurnState
{
    /// <summary>
    /// Localisation key whose text is formatted with the minimum and maximum expected damage.
    /// </summary>
    private static readonly string DamageExpectedKey = "DamageExpected";
	private BoardEntity currentEntity = null;
	private BoardEntity attackedEntity = null;

	/// <summary>
	/// Both flags start true, so a new turn accepts either a move tile or a target. Choosing either
	/// one clears both.
	/// </summary>
	private bool fieldRequired = true;
	private bool unitRequired = true;
	/// <summary>
	/// True only while attack arrows are shown and the player must pick the tile to attack from.
	/// </summary>
	private bool attackFieldRequired = false;

	/// <summary>
	/// Filled in StateBegin and reused for move checks and for approach paths toward a target.
	/// </summary>
	private List<BoardNode> walkableArea;

	private List<BoardEntity> possibleTargets = new List<BoardEntity>();

	public PlayerTurnState(BaseBattleState _battleState)
	: base(_battleState)
	{
	}

	public bool FieldRequired
	{
		get { return fieldRequired; }
	}

	public override void SelectPosition(Vector3 _position)
	{
		// The pivot offset is added before snapping to the grid, so the click maps to the tile the
		// unit's pivot would occupy.
		Vector2 gridPosition = BoardHelper.WorldToGridPosition(_position + currentEntity.getPivotOffset());
		// A special that handles the tile stops all normal processing.
		if (currentEntity.IsUsingSpecial() && currentEntity.Special.ProcessTileSelection(gridPosition))
		{
			return;
		}

		if (attackFieldRequired == false)
		{
			if (fieldRequired == true && isTileInWalkableArea(gridPosition) == true)
			{
				fieldRequired = false;
				unitRequired = false;
				GameGUIController.Instance.BattleGUI.disableSkip();
				lastAction = Action.MOVE;
				BoardEntityActionPerformer.MoveEntityTo(currentEntity, gridPosition);
				GameGUIController.Instance.BattleGUI.hideSpecial();
				EntityMarksController.Instance.hideAllUnitsMarks();
				InfoLabelSpawner.Instance.ClearHitPercentInfo();
			}
			else
			{
				Debug.LogWarning("Entity can't be moved there!");
			}
		}
		else if (attackFieldRequired == true)
		{
			// Only a tile that carries an arrow is accepted; any other click cancels the pending
			// attack.
			if (BoardAttackArrows.Instance.tileHasArrow((int)gridPosition.x, (int)gridPosition.y))
			{
				attackFieldRequired = false;
				BoardAttackArrows.Instance.hideArrows();
				EntityMarksController.Instance.hideAllUnitsMarks();
				CameraManager.Instance.FightCamera.endCustomStaticCam();
				GameGUIController.Instance.BattleGUI.hideCancelAttack();

				// The unit moves toward the target through the chosen arrow tile. MOVE_END then
				// finds lastAction ATTACK and attacks.
				BoardEntityActionPerformer.MoveEntityCloseTo(currentEntity, attackedEntity.Properties.BoardPosition, walkableArea, gridPosition);
				GameGUIController.Instance.BattleGUI.hideSpecial();
			}
			else
			{
				SelectAction(Action.CANCEL_ATTACK);
			}
		}
	}

	public override void SelectEnemy(BoardEntity _entity)
	{
		if (currentEntity.IsUsingSpecial() && currentEntity.Special.ProcessEnemySelection(_entity))
		{
			return;
		}

		if (unitRequired == true)
		{
            // A marked foe starts an attack.
            if (possibleTargets.Contains(_entity))
            {
			    proceedEntity( _entity );
                InfoLabelSpawner.Instance.ClearHitPercentInfo();
            }
			else if (!_entity.isEnemyUnitMage() && !_entity.IsPlayer() && _entity != currentEntity && !(_entity is Ann))
			{
				// Clicking an unmarked ordinary unit only previews where it can walk and starts no
				// action.
				BoardField.Instance.ShowTemporaryEnemyWalkableArea(_entity);
			}
			GameGUIController.Instance.BattleGUI.hideSpecial();
		}
	}

	public override void SelectPlayer(BoardEntity _entity)
	{
		if (currentEntity.IsUsingSpecial() && currentEntity.Special.ProcessPlayerSelection(_entity))
		{
			return;
		}

        proceedEntity(_entity);
       
		InfoLabelSpawner.Instance.ClearHitPercentInfo();
	}


	public override void SelectAction(Action _action)
	{
		if (currentEntity.IsUsingSpecial() && currentEntity.Special.ProcessAction(_action))
		{
			return;
		}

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
				// Set before attacking so that a second MOVE_END matches neither branch and the
				// attack isn't repeated.
				lastAction = _action;
				CameraManager.Instance.performActionCamera(attackedEntity.gameObject, true);

				BoardEntityActionPerformer.AttackEntity(currentEntity, attackedEntity);
			}
		}
		else if (_action == Action.CANCEL_ATTACK)
		{
			GameGUIController.Instance.BattleGUI.hideCancelAttack();
			// Cancelling reopens both move and target selection and re-enables skip.
			// attackedEntity is cleared so no stale target remains.
			fieldRequired = unitRequired = true;
			attackFieldRequired = false;
			BoardAttackArrows.Instance.hideArrows();
			lastAction = Action.CANCEL_ATTACK;
			attackedEntity = null;
			GameGUIController.Instance.BattleGUI.enableSkip();
			CameraManager.Instance.FightCamera.endCustomStaticCam();
		}
		else if (_action == Action.SPECIAL_ATTACK && currentEntity.UseSpecial())
		{
			currentEntity.Special.BeginSpecial(currentEntity, possibleTargets);
			GameGUIController.Instance.BattleGUI.hideSpecial();
		}
	}

	public override bool IsFieldRequired()
	{
		if (currentEntity.IsUsingSpecial())
		{
			return currentEntity.Special.IsFieldRequired();
		}
		// The field is needed either for a move or for choosing an attack arrow tile.
		return fieldRequired || attackFieldRequired;
	}

	public override bool IsActionRequired()
	{
		if (currentEntity.IsUsingSpecial())
		{
			return currentEntity.Special.IsActionRequired();
		}
		return true;
	}

	public override bool IsUnitRequired()
	{
		if (currentEntity.IsUsingSpecial())
		{
			return currentEntity.Special.IsUnitRequired();
		}
		return unitRequired;
	}

	public override void StateBegin()
	{
		BoardField.Instance.HideWholeField();
		currentEntity = BattleMaster.Instance.UnitsController.getCurrentUnit();
		// Units that override their turn act on their own, so no walkable area, targets or skip
		// button are offered.
		if (currentEntity.IsTurnActionOverriding())
		{
			currentEntity.PerformTurnActions();
			GameGUIController.Instance.BattleGUI.disableSkip();
		}
		else
		{
			GameGUIController.Instance.BattleGUI.enableSkip();
			showWalkableAreaAndMarkFoes();
			currentEntity.Properties.SetBeginTurnField(null);
			GameGUIController.Instance.BattleGUI.hideSpecial();

			if (currentEntity.IsUsingSpecial())
			{
				// A special already running continues; otherwise the special button appears only
				// when the unit can use one.
				currentEntity.Special.TurnBegin();
			}
			else if (currentEntity.CanUseSpecial())
			{
				GameGUIController.Instance.BattleGUI.showSpecial();
			}

			spawnPercentHitInformations();
		}
	}

	public override void StateEnd()
	{
		if (currentEntity.IsUsingSpecial())
		{
			currentEntity.Special.TurnEnd();
		}
		currentEntity.UpdateSpecialResults();
		// Effects are post-updated against the next turn number.
		currentEntity.Effects.postUpdateEffects(BattleMaster.Instance.UnitsController.getCurrentTurn() + 1);
		BoardField.Instance.HideWholeField();
		EntityMarksController.Instance.hideAllUnitsMarks();
		GameGUIController.Instance.BattleGUI.disableSkip();
		CameraManager.Instance.endActionCamera(true);
		GameGUIController.Instance.BattleGUI.hideCancelAttack();
		InfoLabelSpawner.Instance.ClearHitPercentInfo();
	}

	private void spawnPercentHitInformations()
	{
		bool mgCrossbowman = false;
		float percentChance = 0;
		float luck = 0;
		// Luck is capped at this value for the calculation below.
		float maxLuck = UnitSettings.Instance.MaxLuckToCalculation;
		if (currentEntity.Properties.Type == BoardEntityType.Crossbowman || currentEntity.Properties.Type == BoardEntityType.ElfCrossbowman)
		{
			mgCrossbowman = true;
		}
		for (int i = 0; i < possibleTargets.Count; i++)
		{
			
			percentChance = 0;
			luck = currentEntity.Properties.LuckPoints;
			luck += BattleCalculator.GetLuckBonus(currentEntity.Properties, possibleTargets[i].Properties);
			// Luck is the unit's points plus the matchup bonus, capped at maxLuck.
			luck = Mathf.Min(luck, maxLuck);

			// Crossbow-type attackers shooting at a target behind an obstacle get only the linear
			// part, luck * 10.
			if (BattleCalculator.IsDefenderBehindObstacle(currentEntity.Properties, possibleTargets[i].Properties)  && mgCrossbowman == true)
			{
				percentChance = luck *10;
				
			}
			else
			{

				float HitChance = luck * 10;
                
                
				float ConstantBoost = 0;
				float SquareBoost = 0;

                // The boosts shrink to zero as luck approaches maxLuck. With maxLuck 10, luck 4
                // and MissAvoidChanseBoost 0, the result is 40 + 6*4 + 36*4/10 = 78.4, shown as
                // "78%". At luck equal to maxLuck only luck * 10 remains.
                if (luck < maxLuck)
				{
					ConstantBoost = (maxLuck - luck) * luck;
					SquareBoost = (maxLuck - luck) * (maxLuck - luck) * (luck + DamageTypeSettings.Instance.MissAvoidChanseBoost)/10;
                }
				percentChance = HitChance + ConstantBoost + SquareBoost;

			}
			if (percentChance > 100) { percentChance = 100; }
			// The label is raised by the height of TextPopPosition above the target's own
			// transform.
			Vector3 offset = new Vector3(0, possibleTargets[i].TextPopPosition.position.y - possibleTargets[i].transform.position.y, 0);
			InfoLabelSpawner.Instance.SpawnHitPercent(possibleTargets[i].transform, offset, string.Format("{0:F0}%", percentChance), mgCrossbowman);
		}
	}

	private void showWalkableAreaAndMarkFoes()
	{
		// possibleTargets is rebuilt from scratch here on each turn.
		walkableArea = BoardField.Instance.ShowWalkableArea(currentEntity, 0);
		possibleTargets = BattleCalculator.GetAllFoesWithinReach(currentEntity, walkableArea);
		for (int i = 0; i < possibleTargets.Count; i++)
		{
            // Puppet-controlled, panicking and hidden units can't be targeted. The i-- keeps the
            // loop on the element that shifted into slot i after the removal.
            if (possibleTargets[i].Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || possibleTargets[i].Properties.IsUnderPanic() || possibleTargets[i].IsHidding())
			{
                possibleTargets.Remove(possibleTargets[i]);
                i--;
			}
		}

		EntityMarksController.Instance.markFoes(possibleTargets);
	}

	private void proceedEntity(BoardEntity _entity)
    {
		// Only marked foes are accepted, and only while a target is still being requested.
		if (unitRequired == true && possibleTargets.Contains(_entity))
		{
			fieldRequired = false;
			unitRequired = false;
			lastAction = Action.ATTACK;
			attackedEntity = _entity;

			GameGUIController.Instance.BattleGUI.disableSkip();

			// An attack happens at once when the target can be reached from the unit's current
			// position, with no move needed.
			if (BattleCalculator.CanEnemyBeAttackedDirectly(currentEntity.Properties, _entity.Properties.BoardPosition, _entity.Properties.BoardSize))
			{
				BoardEntityActionPerformer.AttackEntity(currentEntity, _entity);
				EntityMarksController.Instance.hideAllUnitsMarks();
			}
			else if (currentEntity.Properties.AttackRange > 1 ||
				BoardAttackArrows.Instance.getNumberOfPossibleAttacks(_entity.Properties.BoardPosition, walkableArea) == 1)
			{
				BoardEntityActionPerformer.MoveEntityCloseTo(
					currentEntity, attackedEntity.Properties.BoardPosition, walkableArea, new Vector2(-1, -1));
				EntityMarksController.Instance.hideAllUnitsMarks();
			}
			else
			{
				// Several melee approach tiles remain, so the player must pick one through the
				// arrows, and SelectPosition handles that click.
				BoardAttackArrows.Instance.showArrowsForField(_entity.Properties.BoardPosition, walkableArea);
				attackFieldRequired = true;
				GameGUIController.Instance.BattleGUI.showCancelAttack();

                float maxHit = BattleCalculator.GetMaxHit(currentEntity.Properties, _entity.Properties);
                float minHit = BattleCalculator.GetMinHit(currentEntity.Properties, _entity.Properties);
				GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue(DamageExpectedKey), minHit, maxHit));
				CameraManager.Instance.FightCamera.customStaticCamera(_entity.transform, BattleSettings.Instance.CameraPositionForDirectionalAttack);
			}
		}
	}

	private bool isTileInWalkableArea(Vector2 _tile)
	{
		bool canBeMoved = false;
		for (int i = 0; i < walkableArea.Count; i++)
		{
			BoardNode node = walkableArea[i];
			// Tile coordinates are truncated to int before comparing them with node coordinates.
			if (node.X == (int)_tile.x && node.Y == (int)_tile.y)
			{
				canBeMoved = true;
				break;
			}
		}

		return canBeMoved;
	}
}
