/*
 * Abstract MonoBehaviour that drives a cast from effect selection to activation. processEffect
 * looks the effect up through getUserEffect, which subclasses supply. Single-target effects that
 * are not self-casting go through waitForUnit, which marks valid targets and switches the battle
 * FSM to wait for a unit. A later processUnit call then starts the activation coroutine once the
 * chosen entity passes validation. Other effects start the coroutine at once on the caster.
 * usedEffect carries the effect between these steps and is cleared when a cast finishes or fails,
 * or when the controller is disabled.
 */
using UnityEngine;
using System.Collections;

public abstract class EffectsController : MonoBehaviour, IEffectsController
{
	protected EntityEffect usedEffect;
	private Mage caster;
	private bool activityEnabled = true;

	public EntityEffect GetUsedEffect(){
		return this.usedEffect;
	}
	

	public virtual void disable(){
		this.usedEffect = null;
		this.activityEnabled = false;
	}
	
	public virtual void enable(){
		this.activityEnabled = true;
	}
	
	public bool isEnabled(){
		return this.activityEnabled;
	}


	public virtual void selectEffect(string _effectName){
		this.usedEffect = this.getUserEffect(_effectName);
	}


	/// <summary>
	/// When the entity is rejected, usedEffect stays selected and false is returned.
	/// </summary>
	public virtual bool processUnit(BoardEntity _entity){
		if(this.usedEffect == null){
			return false;
		}

		if(this.usedEffect.isEntityValidAsReciver(_entity)){
			StartCoroutine(this.activateCurrentEffect(_entity));
			return true;
		}
		
		return false;
	}
	

	/// <summary>
	/// An effect already chosen with selectEffect takes priority over _effectName.
	/// </summary>
	public virtual void processEffect(string _effectName){
		if(this.usedEffect == null){
			this.usedEffect = this.getUserEffect(_effectName);

			if(this.usedEffect == null){
				return;
			}
		}
	
		if(this.usedEffect.Properties.isForSingleUnit() && !this.usedEffect.Properties.isSelfcasting()){
			this.waitForUnit();
		}
		else{
			StartCoroutine(this.activateCurrentEffect());
		}
	}

	public virtual void processField(Vector2 _boardField){}


	/* PROTOTYPES */
	protected virtual EntityEffect getUserEffect(string _name) { return null; }


	/* INTERNAL METHODS */
	protected IEnumerator activateCurrentEffect(BoardEntity _entity = null){
		// Waits one frame before acting. The cast to Mage below assumes the current unit is a
		// mage. With no target, the effect centres on the caster; with a target, the caster's
		// attack plays first and the effect lands after its hit delay.
		yield return null;
		if(EntityMarksController.Instance != null){
			EntityMarksController.Instance.hideAllUnitsMarks();
		}

		this.caster = (Mage)BattleMaster.Instance.UnitsController.getCurrentUnit();
		if(_entity == null){
			_entity = this.caster;
		}
		else{
			this.caster.performAttack(_entity);
		}
		yield return new WaitForSeconds(this.caster.AnimationController.AnimationTimes.AttackHitTimeDelay);
		if(this.usedEffect.Properties.isForSingleUnit()){ // Use this if the effect affects many of the stacked units or some units around
			// A non-zero AreaEffect widens a single-target effect to the allied entities inside
			// that area around the target.
			if(this.usedEffect.Properties.AreaEffect != Vector2.zero){
				this.usedEffect.activate(this.caster, BattleCalculator.FindAllyEntitiesWithinArea(_entity, this.usedEffect.Properties.AreaEffect));
			}
			else{
				this.usedEffect.activate(this.caster, new System.Collections.Generic.List<BoardEntity>() { _entity });
			}
		}
		else{ // Use this if the effect affects ALL stacked units
			this.usedEffect.activate(this.caster, this.usedEffect.getAllPossibleUnitsToAffect(this.caster));
		}
		
		BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 3.0f); // IDLE ACTION
		this.usedEffect = null;
	}

	/// <summary>
	/// With no marks controller or no valid target, the cast fails with a message and the turn is
	/// skipped after 2 seconds.
	/// </summary>
	private void waitForUnit(){
		this.caster = (Mage)BattleMaster.Instance.UnitsController.getCurrentUnit();
		if(EntityMarksController.Instance != null && this.usedEffect.getAllPossibleUnitsToAffect(this.caster).Count > 0){
			EntityMarksController.Instance.markAllUnitsValidForEffect(this.usedEffect);
			BattleMaster.Instance.BattleFSM.selectAction(Action.EFFECT_REQUIRE_UNIT);
		}
		else{
			Debug.LogWarning("NO AVAILABLE UNITS TO CAST EFFECT");
			GameGUIController.Instance.BattleGUI.messageSpellFailed(this.usedEffect as Spell, SpellcastInfoController.SpellcastInfoType.NoTarget);
			this.usedEffect = null;
			BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2.0f); // IDLE ACTION
		}
	}
}
