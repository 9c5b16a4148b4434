/*
 * Spell that revives units. It widens the base target list with killed player units and keeps one
 * candidate per board position. It also re-enables dead candidates temporarily, fading ghosts in,
 * so they can be chosen, and only entities in that cached list pass validation. Beginning the
 * effect replaces the base begin step entirely. It places a dead unit on a free node, resurrects
 * it and re-adds it to the player's units, then disables the remaining dead candidates and clears
 * the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class RiseTheDead : Spell 
{
	private Vector2 destinationField;
	
	private List<BoardEntity> possibleUnits;
	
	public override List<BoardEntity> getAllPossibleUnitsToAffect(BoardEntity _entity)
	{
		List<BoardEntity> resultList = base.getAllPossibleUnitsToAffect (_entity);
		resultList.AddRange(BattleMaster.Instance.ResultsCalculator.GetKilledPlayerUnits());
		for(int i = 0; i < resultList.Count; i++){
			for(int j = i + 1; j < resultList.Count; j++){
				// When two candidates share a position, GetWeakerUnit decides which one is
				// removed. A result of -1 drops the outer entry at i, so i steps back and the
				// outer loop revisits that index; otherwise the inner entry at j goes.
				if(resultList[i].Properties.BoardPosition == resultList[j].Properties.BoardPosition){
					if(this.GetWeakerUnit(resultList[i], resultList[j]) == -1){
						resultList.RemoveAt(i);
						i--; j--;
						break;
					}
					else{
						resultList.RemoveAt(j);
						j--;
					}
				}
			}
			
			// i can be -1 after index 0 was removed, hence the guard.
			if(i >= 0 && i < resultList.Count){
				if(!resultList[i].isAlive() && resultList[i] as Ghost){
					(resultList[i] as Ghost).FadeIn(null);
				}
				if(!resultList[i].isAlive()){
					resultList[i].Enable();
				}
			}
		}
		
		possibleUnits = resultList;
		
		return resultList;
	}
	
	protected override void beginEffectOnEntity(BoardEntity _entity)
	{
		bool dissapearedUnit = !_entity.isAlive();
		
		if(dissapearedUnit){
			BoardNode node = BoardField.Instance.GetNodeAt(_entity.Properties.BoardPosition);
			// If the original tile is occupied, a free node around it is used instead.
			if(node.NodeState != BoardNodeState.FREE){
				node = BoardField.Instance.TryGetEmptyNodeAround(_entity.Properties.BoardPosition);
			}
			
			_entity.setTilePosition(new Vector2(node.X, node.Y));
		}
		
		// Hit points are HealPoints scaled by spellpower, e.g. 10 at spellpower 2.5 gives 25; the
		// stack size is the count recorded as killed.
		_entity.Resurect((int)(this.properties.HealPoints * this.spellpower),
		                 BattleMaster.Instance.ResultsCalculator.GetKilledUnitStack(_entity));
		
		if(dissapearedUnit){
			BattleMaster.Instance.UnitsController.addPlayerUnit(_entity);
			GameGUIController.Instance.BattleGUI.forceUnitStackInfoRefresh();
		}
		
		_entity.Effects.addVisualEffectOnly(this.effectData.VisualEffect != null ? (GameObject)Instantiate (this.effectData.VisualEffect) : null, 5);
		MasterAudio.PlaySound (this.effectData.SoundEffect);
		
		this.HideDeadGhosts();
		
		EntityMarksController.Instance.hideAllUnitsMarks();
	}
	
	public override bool isEntityValidAsReciver(BoardEntity _entity)
	{
		if(this.possibleUnits == null || !this.possibleUnits.Contains(_entity)){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns 1 to drop B and -1 to drop A. A living unit beats a dead one; otherwise the one with
	/// the larger killed stack stays, and on a tie A is dropped.
	/// </summary>
	private int GetWeakerUnit(BoardEntity _entityA, BoardEntity _entityB){
		if(_entityA.isAlive() && !_entityB.isAlive()){
			return 1;
		}
		if(!_entityA.isAlive() && _entityB.isAlive()){
			return -1;
		}
		
		int killedStackA = BattleMaster.Instance.ResultsCalculator.GetKilledUnitStack(_entityA);
		int killedStackB = BattleMaster.Instance.ResultsCalculator.GetKilledUnitStack(_entityB);
		if(killedStackA > killedStackB){
			return 1;
		}
		
		return -1; // in default we return the "lower" unit A
	}
	
	private void HideDeadGhosts(){
		if(this.possibleUnits != null){
			for(int i = 0; i < this.possibleUnits.Count; i++){
				if(!this.possibleUnits[i].isAlive() && this.possibleUnits[i] as Ghost){
					(this.possibleUnits[i] as Ghost).FadeOut(null);
				}
				if(!this.possibleUnits[i].isAlive()){
					this.possibleUnits[i].Disable(false);
				}
			}
			
			// After clearing, isEntityValidAsReciver rejects every entity until
			// getAllPossibleUnitsToAffect runs again.
			this.possibleUnits.Clear(); this.possibleUnits = null;
		}
	}
	

}
