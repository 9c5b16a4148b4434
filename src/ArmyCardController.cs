using UnityEngine;

public class ArmyCardController : Controller
{
	/**
	 * Card model instance.
	 */
	private ArmyCardModel armyCardModel;
	
	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Enable army controller.
	 */
	public override void enable()
	{
		//Initialize Model and View
		setupModelAndView();
		
		//Initialize MVC components
		model.initialize();

		// Cached after model.initialize, so the select handlers must not run before enable.
		armyCardModel = (ArmyCardModel) model;
		
		base.enable();
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * Sets first unit parameters.
	 */
	private void firstUnit()
	{	
		// These handlers take no arguments, which suits them to being invoked by name from UI
		// buttons.
		armyCardModel.selectUnit(ElementValue.FIRST);
	}
	
	/**
	 * Sets second unit paramaters.
	 */
	private void secondUnit()
	{
		armyCardModel.selectUnit(ElementValue.SECOND);
	}

	/**
	 * Set third unit paramaters.
	 */
	private void thirdUnit()
	{
		armyCardModel.selectUnit(ElementValue.THIRD);
	}
}
