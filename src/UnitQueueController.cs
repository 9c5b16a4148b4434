using UnityEngine;
using System.Collections;

public class UnitQueueController : Controller
{ 
	/**
	 * Initialize Unit Queue Controller using base class.
	 */
	public override void initialize()
	{
		// The model is initialized before the object is activated, so the view has its queue
		// before it is shown.
		setupModelAndView();
		
		model.initialize();

		gameObject.SetActive(true);
	}
}
