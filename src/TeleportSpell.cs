/*
 * Spell that moves a non-mage unit of either side to a stored destination when the effect ends on
 * it, overriding target validation and listing to accept all such units.
 */
using System.Collections.Generic;

using UnityEngine;

public class TeleportSpell : Spell
{
	private Vector2 destinationField;

	/// <summary>
	/// Must be set before the effect ends; with a TurnDuration of 0 that already happens inside
	/// activate.
	/// </summary>
	public void setDestinationField(Vector2 _field){
		this.destinationField = _field;
	}

	public override bool isEntityValidAsReciver(BoardEntity _entity)
	{
		if (_entity.isEnemyUnitMage() || _entity.IsPlayer()) {
			return false;
		}

		return true;
	}

	public override List<BoardEntity> getAllPossibleUnitsToAffect(BoardEntity _entity)
	{
		List<BoardEntity> entities = new List<BoardEntity>();
		entities.AddRange(BattleMaster.Instance.UnitsController.getPlayerUnits());
		entities.AddRange(BattleMaster.Instance.UnitsController.getEnemyUnits());
		for(int i = 0; i < entities.Count; i++){
			if(entities[i].IsPlayer() || entities[i].isEnemyUnitMage()){
				entities.RemoveAt(i);
				i--;
			}
		}
		return entities;
	}

	protected override void endEffectOnEntity(BoardEntity _entity)
	{
		// The position changes before the base removes the bonuses and deregisters the effect.
		_entity.setTilePosition(this.destinationField);
		base.endEffectOnEntity (_entity);
	}
}
