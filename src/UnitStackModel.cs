using System;
using UnityEngine;

public class UnitStackModel : Model
{
	/**
	 * Unit stack View instance.
	 */
	private UnitStackView stackView;

	/**
	 * This units last position.
	 */
	private Vector3 lastPosition = new Vector3(0,0,0);

	/**
	 * Indicates that initialization is needed.
	 */
	private bool initializedNeeded = true;
	
	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Initialize stack model.
	 */
	public override void initialize()
	{
		if(initializedNeeded)
		{
			// Runs only until battleEnded sets the flag back, so handlers are not attached twice
			// within one battle.
			base.initialize();
			stackView = (UnitStackView) view;
			BattleMaster.Instance.UnitsController.OnUnitChanged += currentUnitChanged;
			BattleMaster.Instance.UnitsController.OnBattleEnd += battleEnded;
			updateStackedUnits();
			initializedNeeded = false;
		}
	}

	/**
	 * Forces stacks update.
	 */
	public void ForceUpdate()
	{
		updateStackedUnits();
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * Updates all information windows with new values.
	 */
	private void updateStackedUnits()
	{
		var units = BattleMaster.Instance.UnitsController.getAvailableUnits();

		//Register units information change.
		for (int i = 0; i < units.Count; i++) 
		{
			//There is not need to register player and enemy mage.
			if(units[i].IsPlayer() || units[i].isEnemyUnitMage()) 
			{
				// The player and the enemy mage have no stack label, matching the skip in
				// setUnitsStacksElements.
				continue;
			}

			// Handlers are removed before being added, so ForceUpdate keeps a single handler per
			// unit that is still alive.
			units[i].Properties.OnStackChanged -= unitStackChanged;
			units[i].Properties.OnStackChanged += unitStackChanged;
			//Register in order to set fill sprite
			units[i].Properties.OnHpChanged -= unitHpChanged;
			units[i].Properties.OnHpChanged += unitHpChanged;
		}

		stackView.setUnitsStacksElements(units);
	}

	/**
	 * Update unit stack number.
	 */
	private void unitStackChanged(BoardEntity _entity, int _stack)
	{
		stackView.updateInfoStack(_entity, _stack);

		// A dead unit's handlers are removed after its label is destroyed, since it will send no
		// more updates.
		if(_stack == 0 || _entity.Properties.HP <= 0)
		{
			_entity.Properties.OnStackChanged -= unitStackChanged;
			_entity.Properties.OnHpChanged -= unitHpChanged;
		}
	}

	/**
	 * Delegate method when unit HP has been changed.
	 */
	private void unitHpChanged(BoardEntity _entity)
	{
		stackView.updateHpFill(_entity);
	}

	/**
	 * Delegate method when current unit has been changed.
	 */
	private void currentUnitChanged(BoardEntity _currentUnit)
	{
		stackView.unitChanged(_currentUnit);
	}

	/**
	 * Delegate method when battle is ended.
	 */
	private void battleEnded(BattleMaster.BattleResult _result)
	{
		stackView.disableView();
		BattleMaster.Instance.UnitsController.OnBattleEnd -= battleEnded;

		// The null check guards only OnUnitChanged; the OnBattleEnd line above already reads
		// Instance without one.
		if(BattleMaster.Instance != null && BattleMaster.Instance.UnitsController != null)
		{
			BattleMaster.Instance.UnitsController.OnUnitChanged -= currentUnitChanged;
		}

		initializedNeeded = true;
	}
}
