/*
 * Initializes the quests tab model whenever this controller is enabled.
 */
using UnityEngine;

public class QuestsCardController : Controller
{
	private void OnEnable ()
    {
        this.model.initialize();
	}
}
