using UnityEngine;

public class ArmyCardModel : Model
{
	/**
	 * Calculated bonus units attack including mage level.
	 */
	public float BonusAttack
	{
		// The bonus comes from the player's stored attack level, not from the selected unit.
		get { return LevelUpSettings.Instance.getAttackBonus(PlayerData.Instance.Stats.AttackLevel); }
	}

	/**
	 * Calculated bonus units defense including mage level.
	 */
	public float BonusDefense
	{
		get { return LevelUpSettings.Instance.getDefenseBonus(PlayerData.Instance.Stats.DefenseLevel); }
	}

	/**
	 * Gets the max amount of units that player can possess.
	 */
	public int MaxUnits
	{ 
		get {return PlayerData.Instance.TotalUnits; }
	}

	/**
	 * Gets the HP of selected unit.
	 */
	public int getCurrentUnitHP()
	{
		return currentUnitProperties.HP;
	}

	/**
	 * Gets the defense of selected unit.
	 */
	public float getCurrentUnitDefense()
	{
		return currentUnitProperties.DefensePoints;
	}

	/**
	 * Gets the dexterity of selected unit.
	 */
	public int getCurrentUnitDexterity()
	{
		return currentUnitProperties.DexterityPoints;
	}

	/**
	 * Gets the attack of selected unit.
	 */
	public float getCurrentUnitAttack()
	{
		return currentUnitProperties.AttackPoints;
	}

	/**
	 * Gets the luck of selected unit.
	 */
	public float getCurrentUnitLuck()
	{
		return currentUnitProperties.LuckPoints;
	}

	/**
	 * Gets unit stack by unit level.
	 */
	public int getUnitStack(ElementValue _unit)
	{
		return PlayerData.Instance.getStackForUnitOfLevel(_unit);
	}

	/**
	 * Gets the nui sprite name of unit.
	 */
	public string getUnitNguiSpriteName(ElementValue _unit)
	{
		return PlayerData.Instance.getUnitNguiSpriteName((int)_unit);
	}

	/**
	 * Sets current parameter information by unit level.
	 */
	public void selectUnit(ElementValue _unit)
	{
		// Picking the unit already selected skips the properties lookup and the view refresh.
		if(currentUnit == _unit)
		{
			return;
		}

		currentUnit = _unit;
		// The ElementValue is cast to int as the index of the unit slot in PlayerData.
		currentUnitProperties =  PlayerData.Instance.getUnitProperties((int)_unit);
		view.refreshView();
	}

	/**
	 * Initializes first unit from selected level.
	 */
	public override void initialize()
	{
		// The first unit and its properties are set before base.initialize, because that call may
		// refresh the view, which reads them.
		currentUnit = ElementValue.FIRST;
		currentUnitProperties = PlayerData.Instance.getUnitProperties((int)currentUnit);

		base.initialize();
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * The current selected unit.
	 */
	private ElementValue currentUnit;

	/**
	 * The current selected unit properties.
	 */
	private UnitProperties currentUnitProperties;
}
