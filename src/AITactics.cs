/*
 * Runs one AI turn for an entity as a coroutine. It finds reachable foes and drops those under the
 * puppet spell, in panic or hidden. It then asks the entity's AI goal for a target and shows hit
 * percentages above the reachable foes. Finally it attacks, moves next to the target, walks toward
 * the nearest reachable foe, or skips. Each exit ends in a selectAction call on the battle FSM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AITactics : MonoBehaviour 
{
	/// <summary>
	/// The 0.2 s wait comes first, so even an invalid entity skips only after the delay.
	/// </summary>
	public IEnumerator performBestActionForEntity(BoardEntity _entity)
	{
		yield return new WaitForSeconds(0.2f);
		if(_entity == null || _entity.Properties == null || _entity.Effects == null)
		{
			BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);
			yield break;
		} 

		if(_entity is Crossbowman && _entity.Effects.hasEffect("Blindness"))
		{ 
			yield return new WaitForSeconds(1f);
			BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);		
			yield break;		
		}
		
		List<BoardNode> _nodesArea = BoardField.Instance.ShowWalkableArea(_entity, 0);
		List<BoardEntity> _withinReachEnemies = BattleCalculator.GetAllFoesWithinReach(_entity, _nodesArea);
				
		BattleMaster.Instance.AIController.setWalkNodes(_nodesArea);
		for(int i = 0; i < _withinReachEnemies.Count; ++i)
		{
			// Removing shifts the next item into slot i, so i-- makes the loop test that slot
			// again.
			if(_withinReachEnemies[i].Effects.hasEffect(EffectsDatabase.PUPPET_SPELL) || _withinReachEnemies[i].Properties.IsUnderPanic() || _withinReachEnemies[i].IsHidding())
			{
				_withinReachEnemies.Remove(_withinReachEnemies[i]);
				i--;
			}
		}	
		// The goal may return an entity outside this list, such as a group member out of reach,
		// which leads to the walking branch below.
		BoardEntity _target = _entity.AiGoal.getBestEntityForGoal(_withinReachEnemies);
		spawnPercentHitInformations(_entity, _withinReachEnemies);
		if(_withinReachEnemies.Contains(_target))
		{
			BattleMaster.Instance.BattleFSM.selectAction(Action.ATTACK);
			BattleMaster.Instance.BattleFSM.selectUnit(_target);
			// When the target can't be hit from where the unit stands, it moves near the target
			// instead; ATTACK and the target unit are already selected.
			if(BattleCalculator.CanEnemyBeAttackedDirectly(_entity.Properties, _target.Properties.BoardPosition, _target.Properties.BoardSize))
			{
				BoardEntityActionPerformer.AttackEntity(_entity, _target);			
			}else
			{
				BoardEntityActionPerformer.MoveEntityCloseTo(_entity, _target.Properties.BoardPosition, _nodesArea, new Vector2(-1, -1));
			}
			yield break;	
		}
		List<BoardEntity> _allAllies = BattleMaster.Instance.UnitsController.getAlliesOfEntity(_entity);
		_allAllies.Remove(_entity);
		
		BoardPath _shortestPath = null;
		EntityMovementType currentType = _entity.Properties.MovementProperties.MovementType;
		// Pathing runs as a ground unit, with the target's tiles released so the path can end on
		// them. The tiles are marked UNIT again right after, and the movement type is restored
		// further down.
		_entity.Properties.MovementProperties.MovementType = EntityMovementType.GROUND;
		BoardField.Instance.ReleaseNodes(_target.Properties.BoardPosition, _target.Properties.BoardSize);
		BoardPath _tempPath = BoardPathBuilder.CalculatePath(_entity, _entity.Properties.BoardPosition, _target.Properties.BoardPosition);	
		BoardField.Instance.SetNodes(_target.Properties.BoardPosition, _target.Properties.BoardSize, BoardNodeState.UNIT);
		
		// The last node is the target's own tile, so it is dropped to end the path beside the
		// target.
		_tempPath.popLastNode();
		if(_tempPath.Length > 0)
		{
			if(_shortestPath == null || _tempPath.Length < _shortestPath.Length)
			{
				_shortestPath = _tempPath;
			}		
		}
		
		// With no path toward the target, every other enemy is tried the same way and the shortest
		// path is kept.
		if(_shortestPath == null)
		{
			List<BoardEntity> _allEnemies = BattleMaster.Instance.UnitsController.getEnemiesOfEntity(_entity);
			_allEnemies.Remove(_target);
			_tempPath = null;
			_shortestPath = null;
			for(int i = 0; i < _allEnemies.Count; ++i)
			{
				
				BoardField.Instance.ReleaseNodes(_allEnemies[i].Properties.BoardPosition, _allEnemies[i].Properties.BoardSize);
				_tempPath = BoardPathBuilder.CalculatePath(_entity, _entity.Properties.BoardPosition, _allEnemies[i].Properties.BoardPosition);	
				BoardField.Instance.SetNodes(_allEnemies[i].Properties.BoardPosition, _allEnemies[i].Properties.BoardSize, BoardNodeState.UNIT);
				
				_tempPath.popLastNode();
				if(_tempPath != null && _tempPath.Length > 0)
				{
					if(_shortestPath == null || _tempPath.Length < _shortestPath.Length)
					{
						_shortestPath = _tempPath;
					}		
				}
			}
		}		
		_entity.Properties.MovementProperties.MovementType = currentType;

		if(_shortestPath != null)
		{		
			// Nodes are taken off the end until the path fits: Length - 1 must not exceed
			// MovePoints, and the end node must be FREE and inside the walkable area. For example,
			// with 3 move points a 6-node path is cut to at most 4 nodes.
			while(_shortestPath.Length - 1 > _entity.Properties.MovePoints || 
		      (_shortestPath.getEndNode().NodeState != BoardNodeState.FREE ||
			!BattleCalculator.IsNodeWithinNodesArea(_shortestPath.getEndNode(), _nodesArea)))
			{
				_shortestPath.popLastNode();
				if(_shortestPath.Length == 0)
				{
					break;	
				}
			}	
			if(_shortestPath.Length > 0 && _shortestPath.getEndNode() != null)
			{
				BattleMaster.Instance.BattleFSM.selectAction(Action.MOVE);
				BoardEntityActionPerformer.MoveEntityTo(_entity, new Vector2(_shortestPath.getEndNode().X, _shortestPath.getEndNode().Y));
				yield break;
			}		
		}	
		
		// Reached when no trimmed path remains.
		yield return null;
		Debug.LogWarning(_entity.name + " is stuck.");
		BattleMaster.Instance.BattleFSM.selectAction(Action.SKIP);
	}
	
	/// <summary>
	/// Shows the hit chance in whole percent above each possible target. Luck is the attacker's
	/// points plus BattleCalculator's bonus, capped at MaxLuckToCalculation.
	/// </summary>
	private void spawnPercentHitInformations(BoardEntity currentEntity, List<BoardEntity> possibleTargets)
	{
		bool whiteArrows = false;
		if(currentEntity.Properties.Type == BoardEntityType.Crossbowman || currentEntity.Properties.Type == BoardEntityType.ElfCrossbowman)
		{
			whiteArrows = true;
		}
		float hitChance = 0;
		float currentLuckBuff = 0;
		float maxLuck = UnitSettings.Instance.MaxLuckToCalculation;
		for(int i = 0; i < possibleTargets.Count; ++i)
		{
			hitChance = 0;
			currentLuckBuff = currentEntity.Properties.LuckPoints;
			
			currentLuckBuff += BattleCalculator.GetLuckBonus(currentEntity.Properties, possibleTargets[i].Properties);
			currentLuckBuff = Mathf.Min(currentLuckBuff, maxLuck);
			// Crossbowmen shooting at a target behind an obstacle get only the flat luck*10
			// chance, and their labels use white arrows.
			if(BattleCalculator.IsDefenderBehindObstacle(currentEntity.Properties, possibleTargets[i].Properties)
				&& whiteArrows)
			{
				hitChance = currentLuckBuff*10;			
			}
			else
			{
				// Example: luck 4, max luck 10 and boost 2 give 40 + (10-4)*4 +
				// (10-4)*(10-4)*(4+2)/10 = 40 + 24 + 21.6 = 85.6, shown as 86%. At max luck, only
				// luck*10 counts.
				float stableHitChance = currentLuckBuff*10;
				float missPossibility = 0;
				float missAvoidPossibility = 0;
				if(currentLuckBuff < maxLuck)
				{
					missPossibility = (maxLuck - currentLuckBuff) *currentLuckBuff;
					missAvoidPossibility = (maxLuck - currentLuckBuff) * (maxLuck - currentLuckBuff) *
										(currentLuckBuff + DamageTypeSettings.Instance.MissAvoidChanseBoost) / 10;
				}
				hitChance = stableHitChance + missPossibility + missAvoidPossibility;
			}
			
			if(hitChance > 100)
			{
				hitChance = 100;
			}
			// The offset is the height of the TextPopPosition anchor above the entity's origin.
			Vector3 infoOffset = new Vector3(0, possibleTargets[i].TextPopPosition.position.y - possibleTargets[i].transform.position.y, 0);
			InfoLabelSpawner.Instance.SpawnHitPercent(possibleTargets[i].transform, infoOffset, string.Format("{0:F0}%", hitChance), whiteArrows);
		}
	}
}
