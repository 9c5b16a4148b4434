/*
 * Switches scene objects on or off after a battle: ProcessOutcome runs when the battle was won, or
 * on any result once ProcessOnlyIfWon is false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Activate fight outcome.
/// Activates game objects in scene and deactivate some game objects
/// </summary>
[Serializable]
public class ActivateFightOutcome : FightOutcomeBase 
{

	[SerializeField]
	protected List <GameObject> objectsToActivate = new List<GameObject>();
	[SerializeField]
	private List <GameObject> objectsToDeactivate = new List<GameObject>();

	[SerializeField]
	protected bool activate = true;

	public List<GameObject> ObjectsToActivate { get { return objectsToActivate; } set { objectsToActivate = value; } }
	public List<GameObject> ObjectsToDeactivate { get { return objectsToDeactivate; } set { objectsToDeactivate = value; } }


	public override void ProcessOutcome(bool battleWon) 
	{
		if (ProcessOnlyIfWon && !battleWon)
			return;

		// Deactivation runs before activation, so an object listed in both lists ends up active.
		foreach (GameObject obj in objectsToDeactivate)
			obj.SetActive(false);

		foreach (GameObject obj in objectsToActivate)
			obj.SetActive(true);
	}
}
