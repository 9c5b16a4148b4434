/*
 * Walks the player through the second army tutorial battle as a per-frame state machine: move a
 * unit, shoot with the next one, then attack with the first unit and pick an attack arrow. Update
 * runs only in Tutorial2 fight mode, keeps undo, cancel and pause hidden, and initializes once the
 * game is in FIGHT state. Each step shows arrows and a label, blocks skipping or tile selection,
 * and waits for a unit to start moving or attacking before it advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmyFightTutorial : MonoBehaviour {
	
	protected bool isInitialized = false;

	private enum ArmyTutorialStep : int {
		NONE = 0,
		PREPARE_TO_MOVE = 1,
		MOVE = 2,
		PREPARE_TO_SHOT = 3,
		SHOT = 4,
		PREPARE_TO_ATTACK = 5,
		ATTACK = 6,
		CHOOSE_ARROW_IN_ATTACK = 7,
		END = 8
	}
	
	private ArmyTutorialStep actualStep;
	
	private List<BoardEntity> enemyUnits = new List<BoardEntity>();
	private List<BoardEntity> possibleTargets = new List<BoardEntity>();

	private BoardEntity firstUnit;
	private BoardEntity secondUnit;		
	
	private List< BoardNode > walkableArea;

	/// <summary>
	/// These rounds let the attack step sit out a firstUnit turn with no foe in reach: enterRound
	/// moves ahead of actualRound, and actualRound catches up when the player mage's turn comes.
	/// </summary>
	private int actualRound = 0;
	private int enterRound = 0;
	
	private void Update() 
	{
		// When there is no BattleMaster or no NPC data the tutorial still runs; it stops only for
		// a different fight mode.
		if(BattleMaster.Instance != null && BattleMaster.Instance.NPCBattleData != null && BattleMaster.Instance.NPCBattleData.CurrentFightMode != FightPropertiesNPC.FightMode.Tutorial2)
			return;
			
		GameGUIController.Instance.BattleGUI.hideUndoAndCancel();
		GameGUIController.Instance.BattleGUI.hidePause();
				
		if(isInitialized == false && GameMaster.Instance.GetGameState() == GameMaster.GameState.FIGHT)
			Initialize();
		
		if(isInitialized == false)
			return;	
			
		switch(actualStep)
		{
			case ArmyTutorialStep.PREPARE_TO_MOVE:
				firstUnit = BattleMaster.Instance.UnitsController.getCurrentUnit();
				if(firstUnit != null)
				{
					// Points at the node MovePoints-1 columns right and one row up, so a unit at
					// (2,3) with 4 move points gives (5,4).
					var origin = BoardField.Instance.TryGetNodeAt(firstUnit.Properties.BoardPosition +
					              new Vector2(firstUnit.Properties.MovePoints - 1, 1)).WorldPosition;
					
					origin.x += 0.5f;
					GameGUIController.Instance.Tutorial2.ShowArrow(origin, 150);
					GameGUIController.Instance.Tutorial2.ShowMoveActionLabel();
					GameGUIController.Instance.BattleGUI.disableSkipPossibility();
					actualStep = ArmyTutorialStep.MOVE;
				}
				break;
			case ArmyTutorialStep.MOVE:
				if(firstUnit.IsMoving())
				{
					GameGUIController.Instance.Tutorial2.HideAllArrows();
					GameGUIController.Instance.Tutorial2.HideMoveActionLabel();
					actualStep = ArmyTutorialStep.PREPARE_TO_SHOT;
				}
				break;
			case ArmyTutorialStep.PREPARE_TO_SHOT:
				BattleMaster.Instance.BattleFSM.isActionSelectionRequired();
				secondUnit = BattleMaster.Instance.UnitsController.getCurrentUnit();
					
				GameGUIController.Instance.BattleGUI.enableSkipPossibility();
				// The shot step waits until the turn has passed to another unit.
				if(secondUnit != firstUnit)
				{
					for(int i = 0; i < enemyUnits.Count; i++)
					{
						// Fans the arrows over the enemies; for 3 enemies, count/2 is 1 in integer
						// division, which gives angles 272.5, 265 and 257.5 and z offsets 0.05,
						// 0.2 and 0.35.
						GameGUIController.Instance.Tutorial2.ShowArrow(
							enemyUnits[i].transform.position + new Vector3(-1.0f, 0.0f, (i - enemyUnits.Count) * 0.15f + 0.5f), 
							265 + (enemyUnits.Count / 2 - i) * 7.5f);
					} 
					GameGUIController.Instance.BattleGUI.disableSkipPossibility();
					GameGUIController.Instance.Tutorial2.ShowShotActionLabel();
					actualStep = ArmyTutorialStep.SHOT;
					BoardInputController.Instance.StartBlockSelectingBoardTile();
				}
				break;
			case ArmyTutorialStep.SHOT:
				if(secondUnit.IsAttacking())
				{
					GameGUIController.Instance.Tutorial2.HideAllArrows();
					GameGUIController.Instance.Tutorial2.HideShotActionLabel();
					actualStep = ArmyTutorialStep.PREPARE_TO_ATTACK; 
					BoardInputController.Instance.StopBlockSelectingBoardTile();
				}
				break;
			case ArmyTutorialStep.PREPARE_TO_ATTACK:
				
				GameGUIController.Instance.BattleGUI.enableSkipPossibility();
				
				if(firstUnit == BattleMaster.Instance.UnitsController.getCurrentUnit())
				{
					walkableArea = BoardField.Instance.ShowWalkableArea(firstUnit, 0);
					possibleTargets = BattleCalculator.GetAllFoesWithinReach(firstUnit, walkableArea);
		
					// With no foe in reach this turn, the round is marked as spent so the arrows
					// wait for a later firstUnit turn.
					if(possibleTargets.Count == 0 && enterRound == actualRound)
						enterRound++;
					if(possibleTargets.Count > 0 && enterRound == actualRound)
					{
						for(int i = 0; i < possibleTargets.Count; i++)
						{
							GameGUIController.Instance.Tutorial2.ShowArrow(possibleTargets[i].transform.position + new Vector3(-1.0f, 0.0f, (i - possibleTargets.Count) * 0.15f + 0.5f), 265 + 
								(possibleTargets.Count / 2 - i) * 7.5f);
						} 
						BoardInputController.Instance.StartBlockSelectingBoardTile();
						GameGUIController.Instance.BattleGUI.disableSkipPossibility();
						GameGUIController.Instance.Tutorial2.ShowAttackActionLabel();
						actualStep = ArmyTutorialStep.ATTACK;
					}
				}
				else if (BattleMaster.Instance.UnitsController.getCurrentUnit() == BattleMaster.Instance.UnitsController.getPlayerMage() && enterRound != actualRound)
				{
					actualRound = enterRound;
				}
				break;
			case ArmyTutorialStep.ATTACK:
				// Advances once the player turn state no longer requires a board field; the cast
				// assumes the current turn state is a PlayerTurnState.
				if(((PlayerTurnState)BattleMaster.Instance.BattleFSM.CurrentBattleState.CurrentTurnState).FieldRequired == false)
				{
					GameGUIController.Instance.Tutorial2.HideAllArrows();
					actualStep = ArmyTutorialStep.CHOOSE_ARROW_IN_ATTACK;
					GameGUIController.Instance.Tutorial2.HideAttackActionLabel();
					GameGUIController.Instance.Tutorial2.ShowChooseAttackArrowActionLabel();
					BoardInputController.Instance.StopBlockSelectingBoardTile();
				}
				break;
			case ArmyTutorialStep.CHOOSE_ARROW_IN_ATTACK:
				if(firstUnit.IsMoving())
				{
					GameGUIController.Instance.Tutorial2.HideChooseAttackArrowActionLabel();
					actualStep = ArmyTutorialStep.END;
				}
				break;
			case ArmyTutorialStep.END:
				// Runs every frame after the tutorial ends, keeping skip enabled and the tutorial
				// panel disabled.
				GameGUIController.Instance.BattleGUI.enableSkipPossibility();
				GameGUIController.Instance.Tutorial2.disable();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Succeeds only when BattleMaster and its UnitsController exist; otherwise Update tries again
	/// next frame. The enemy units are captured once, here.
	/// </summary>
	protected void Initialize()
	{
		if(BattleMaster.Instance != null)
		{
			if(BattleMaster.Instance.UnitsController != null)
			{
				enemyUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();
				actualStep = ArmyTutorialStep.PREPARE_TO_MOVE;
				GameGUIController.Instance.Tutorial2.enable();
				isInitialized = true;
			}
		}
	}
}
