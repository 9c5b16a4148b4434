/*
 * Base MonoBehaviour for an effect that a mage casts onto board entities. activate records the
 * caster, derives spellpower and bonus turns, stamps the start turn, and begins the effect on each
 * target. Beginning registers the effect with the entity, spawns its visual and sound, applies
 * stat bonuses to unit and mage properties, then deals the immediate damage or healing.
 * updateEffect, called on later turns, repeats the damage or healing. postUpdateEffect ends the
 * effect on an entity once its duration runs out and deactivates the whole effect when no entity
 * is left.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class EntityEffect : MonoBehaviour, IEntityEffect 
{
	[SerializeField] protected EffectProperties properties;	
	[SerializeField] protected EffectData effectData;

	public EffectProperties Properties{
		get{ return this.properties;}
	}

	public EffectData Data{
		get{ return this.effectData;}
	}

	public virtual string BattleDescription{
		get{ return string.Empty;}
	}

	public virtual string BattleName{
		get{ return string.Empty;}
	}


	protected bool effectActive;
	protected int startTurn;
	/// <summary>
	/// Extra turns added to TurnDuration, taken from the caster's mage properties and, if enabled,
	/// from spellpower.
	/// </summary>
	protected int bonusTurnDuration;

	protected Mage caster;
	protected List<BoardEntity> entitiesToAffect = new List<BoardEntity>();

	/// <summary>
	/// Stays 1 until activate computes it from the caster.
	/// </summary>
	protected float spellpower = 1f;



	/* AFFECT */
	protected virtual void updateEffectOnEntity(BoardEntity _entity){
		if(this.properties.DamagePoints > 0){
			_entity.performHit(BattleCalculator.GetHitHpForSpell(this.caster, this.properties.DamagePoints, _entity.Properties));
		}

		if(this.properties.HealPoints > 0){
			_entity.performHeal(BattleCalculator.GetHealHpForSpell(this.caster, this.properties.HealPoints, _entity.Properties));
		}
		this.postUpdateEffect(_entity, this.startTurn);
	}


	protected virtual void beginEffectOnEntity(BoardEntity _entity){
		if(this.entitiesToAffect == null){
			this.entitiesToAffect = new List<BoardEntity>();
		}

		this.entitiesToAffect.Add(_entity);
		// Each entity gets a fresh visual instance, or null when the effect has none.
		_entity.Effects.addAffectingEffect(this, this.effectData.VisualEffect != null ? (GameObject)Instantiate (this.effectData.VisualEffect) : null);

		MasterAudio.PlaySound (this.effectData.SoundEffect);

		// Bonuses are applied before the first damage or heal.
		this.addBonusProperties(_entity);
		this.updateEffectOnEntity(_entity);

	}



	/// <summary>
	/// The battle message combines the localized BattleName, BattleDescription and, for timed
	/// effects, the turn count.
	/// </summary>
	protected virtual void addBonusProperties(BoardEntity _entity){
		GameGUIController.Instance.BattleGUI.setMessage(
			string.Format(
				"{0} {1} {2}"
				, LanguageManager.Instance.getValue(this.BattleName)
				, LanguageManager.Instance.getValue(this.BattleDescription)
				, this.properties.TurnDuration > 0 ? string.Format(LanguageManager.Instance.getValue("ForTurns"), this.properties.TurnDuration) : string.Empty
			)
		);
		this.properties.applyFor(this.spellpower, _entity.Properties);

		// The player mage and enemy mages also receive the mage-level bonuses; the cast assumes
		// both are Mage instances.
		if(_entity.isEnemyUnitMage() || _entity.IsPlayer()){
			this.properties.applyFor(this.spellpower, ((Mage)_entity).MageProperties);
		}
	}


	protected virtual void endEffectOnEntity(BoardEntity _entity){
		// Removing the entity first is what lets deactivate's loop advance.
		this.entitiesToAffect.Remove(_entity);
		this.removeBonusProperties(_entity);

		_entity.Effects.removeAffectingEffect(this);
	}
	
	
	protected virtual void removeBonusProperties(BoardEntity _entity){
		this.properties.removeFrom(this.spellpower, _entity.Properties);
			
		if(_entity.isEnemyUnitMage() || _entity.IsPlayer()){
			this.properties.removeFrom(this.spellpower, ((Mage)_entity).MageProperties);
		}
	}

	/* CHECKUP */
	private List<BoardEntity> getUnitsBasedOnCostOfPuppetSpell(List<BoardEntity> _units, BoardEntity _currentMage){
		Mage mage = _currentMage as Mage;
		int baseUnitValue = SpellsSettings.Instance.puppetBaseUnitValue;
		int exponent = SpellsSettings.Instance.puppetExponentValue;
		// Example: base 100, exponent 2 and spellpower 3 give a cap of 900, so a stack of 5 units
		// worth 200 each costs 1000 and is dropped. _currentMage must be a Mage.
		int maxUnitCostAccepted = (int)(baseUnitValue * Mathf.Pow(mage.MageProperties.Spellpower, exponent));
		BoardEntity weakestUnit = null;
		int weaktestUnitCost = 0;
		for(int i = 0; i < _units.Count; i++){
			int unitCost = _units[i].Properties.getCurrentStackedUnits() * _units[i].Properties.UnitValue; 
			if(weakestUnit == null || unitCost < weaktestUnitCost){
				weakestUnit = _units[i];
				weaktestUnitCost = unitCost;
			}

			if(unitCost > maxUnitCostAccepted){	
				_units.RemoveAt(i);
				i--;
			}
		}
		// If every unit exceeded the cap, the cheapest one is kept, so a non-empty input never
		// yields an empty list. The input list is modified in place.
		if(_units.Count == 0 && weakestUnit != null){
			_units.Add(weakestUnit);
		}
		
		return _units;
	}
	
	
	public virtual bool isEntityValidAsReciver(BoardEntity _entity){
		BoardEntity currentUnit = BattleMaster.Instance.UnitsController.getCurrentUnit ();
		bool isCurrentPlayer = false;
		if(currentUnit.isPlayerSide()){
			isCurrentPlayer = true;
		}

		bool _isPlayer = false;
		if(_entity.isPlayerSide()){
			_isPlayer = true;
		}

		// Self-targeted effects accept only entities on the current unit's side, and other effects
		// only the opposing side; mages are rejected unless isForMage.
		if((this.properties.isSelfTargeted() && _isPlayer != isCurrentPlayer) 
		   || (!this.properties.isSelfTargeted() && _isPlayer == isCurrentPlayer)){
			return false;
		}

		if(!this.properties.isForMage()){
			if (_entity.IsPlayer() || _entity.isEnemyUnitMage()) {
				return false;
			}
		}
		return true;
	}

	public virtual List<BoardEntity> getAllPossibleUnitsToAffect(BoardEntity _entity){
		List<BoardEntity> entities = new List<BoardEntity>();
		bool isPlayer = false;
		if(_entity == null){
			_entity = BattleMaster.Instance.UnitsController.getCurrentUnit();
		}
		if(_entity.isPlayerSide()){
			isPlayer = true;
		}
		// A player-side caster with a self-targeted effect, or an enemy-side caster with a hostile
		// one, targets the player's units; any other case targets the enemies.
		if((isPlayer && this.properties.isSelfTargeted()) 
		   || (!isPlayer && !this.properties.isSelfTargeted())){
			entities = BattleMaster.Instance.UnitsController.getPlayerUnits ();
		}
		else{
			entities = BattleMaster.Instance.UnitsController.getEnemyUnits ();
		}

		for(int i = 0; i < entities.Count; i++){
			if(!this.properties.isForMage()){
				if (entities[i].isEnemyUnitMage() || entities[i].IsPlayer()) {
					entities.RemoveAt(i);
					i--;
					continue;
				}
			}
			// Mages that cannot be attacked are excluded even for mage effects.
			if(entities[i] is Mage && !((Mage)entities[i]).CanBeAttacked()){
				entities.RemoveAt(i);
				i--;
				continue;
			}
		}
		if (this.properties.ValidatePossibleUnitsBasedOnCost) {
			entities = this.getUnitsBasedOnCostOfPuppetSpell(entities, _entity);
		}


		return entities;
	}



	/* MAIN FUNCTION */
	public void activate(Mage _caster, List<BoardEntity> _entities){
		this.caster = _caster;
		// For example, Spellpower 2 with CastSpeedBonus 0.5 gives 3, and a spellpower-dependent
		// duration then gains (int)(3/2) = 1 turn.
		this.spellpower = this.caster.MageProperties.Spellpower * (1f + this.caster.MageProperties.CastSpeedBonus);

		if(this.properties.TurnDuration > 1){
			this.bonusTurnDuration = this.caster.MageProperties.BonusTurnsForEffect;
		}
		if(this.properties.isTurnDurationSpellpowerDependent()){
			this.bonusTurnDuration += (int)(this.spellpower / 2f);
		}
		this.startTurn = BattleMaster.Instance.UnitsController.getCurrentTurn();
		this.effectActive = true;

		if(this.properties.DamagePoints > 0){
			CameraManager.Instance.performShake();
		}

		for(int i = 0; i < _entities.Count; i++){
			this.beginEffectOnEntity(_entities[i]);
			if(_entities[i] as Pesant){
				ActionsQueuer.Instance.addAction(new RunAwayAction(_entities[i]));
				ActionsQueuer.Instance.addAction(new WaitForStopMovingAction(_entities[i]));
			}
		}
	}

	public void deactivate(){
		// i-- and i++ cancel, so each pass ends the entity at index 0; endEffectOnEntity removes
		// it, and the loop stops when the list is empty.
		for(int i = 0; i < entitiesToAffect.Count; i--, i++){
			this.endEffectOnEntity(entitiesToAffect[i]);
		}
		this.effectActive = false;
		this.entitiesToAffect.Clear();
		this.startTurn = 0;
	}

	public bool isActive(){
		return this.effectActive;
	}



	// Master functions - to call during level turns
	public void updateEffect(BoardEntity _entity, int _currentTurn){
		// Nothing happens on the start turn or earlier, so the begin step and an update in the
		// same turn do not both apply.
		if (this.startTurn >= _currentTurn) {
			return;
		}
		this.updateEffectOnEntity(_entity);
	}


	public virtual void postUpdateEffect(BoardEntity _entity, int _currentTurn){
		// A TurnDuration of 0 ends the effect on the entity right after its first application.
		if(this.properties.TurnDuration == 0 || _currentTurn - this.startTurn >= this.properties.TurnDuration + this.bonusTurnDuration){
			this.endEffectOnEntity(_entity);
			if(this.entitiesToAffect.Count == 0){
				this.deactivate();
			}
		}
	}
}
