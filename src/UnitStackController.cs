using UnityEngine;

public class UnitStackController : Controller
{
	/**
	 * Initialize screen with universal queue controller.
	 */
	public override void initialize()
	{
		//Initialize Model and View
		setupModelAndView();
		
		//Initialize MVC components
		model.initialize();
	}
	
	/**
	 * Sets all active information windows fo all units.
	 */
	public void ForceUnitStackUpdate()
	{
		((UnitStackModel)model).ForceUpdate();
	}
}
