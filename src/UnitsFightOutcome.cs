/*
 * Adds a stack of units of a given type to the player's army, or removes that type, after a
 * battle, saves the units and then shows a popup built from this outcome; it waits for the world
 * map, so a holder runs it in its late pass.
 */
using System;
using UnityEngine;

/// <summary>
/// Units fight outcome.
/// Used for adding or removing units to player stack
/// </summary>
[Serializable]
public class UnitsFightOutcome : FightOutcomeBase 
{
	[SerializeField]
	[Tooltip("Available units are: Undead, Humans and Orcs")]
	protected string unitType = "Undead";
	[SerializeField]
	protected int stackAmount = 1;
	[SerializeField]
	protected bool addUnits = true;
	private AddUnitsPopup popup;
	
	public string EntityType { get { return unitType;} set { unitType = value;}}
	public int StackAmount { get { return stackAmount;} set { stackAmount = value;}}
	public bool AddUnits { get { return addUnits;} set { addUnits = value;}}
	
	public override bool WaitForReturningToWorldMap {
		get { return true; }
	}

	public override void ProcessOutcome(bool battleWon) 
	{
		if (ProcessOnlyIfWon && !battleWon)
			return;
		
		if (addUnits) 
		{
			if (PlayerData.Instance != null) 
			{
				PlayerData.Instance.addUnit(unitType, stackAmount);
				PlayerData.Instance.saveUnits();
			}
		} 
		else 
		{
			if (PlayerData.Instance != null) 
			{
				// Removal passes only the type; stackAmount is used only when adding.
				PlayerData.Instance.removeUnit(unitType);
				PlayerData.Instance.saveUnits();
			}
		}
		
		// The popup is shown even if PlayerData.Instance is null and nothing changed.
		GameObject temporaryGameObject = new GameObject("PopupTemp");
		popup = temporaryGameObject.AddComponent<AddUnitsPopup>();
		popup.OnClose += DestroyPopup;
		popup.basedOnOutcome (this);
		popup.setAndActivatePopup ();
	}

	private void DestroyPopup()
	{
		if (popup != null) {
			popup.OnClose = null;
			GameObject.Destroy(popup);
		}
	}
}
