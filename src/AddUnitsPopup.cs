/*
 * Copies a units outcome into three fields, shows the unit's sprite with a formatted join or leave
 * text, and changes the player's army, then saves it.
 */
using UnityEngine;

/// <summary>
/// Announces units that joined or left the army. Texts "POPUP_AddUnits" / "POPUP_RemoveUnits"
/// take {0} the stack amount and {1} the unit name.
/// </summary>
public class AddUnitsPopup : PopupElement
{
	[SerializeField]
	private string unitType;
	[SerializeField]
	private int stackAmount = 1;
	[SerializeField]
	private bool addUnits = true;

	public void basedOnOutcome(UnitsFightOutcome _outcome)
	{
		unitType = _outcome.EntityType;
		stackAmount = _outcome.StackAmount;
		addUnits = _outcome.AddUnits;
	}

	public override void setAndActivatePopup()
	{
		UnitProperties unit = UnitSettings.Instance.getUnitProperties(unitType);
		string text = LanguageManager.Instance.getValue(addUnits ? "POPUP_AddUnits" : "POPUP_RemoveUnits");
		// With stackAmount 3, the add text gets 3 as {0} and the localized unit name as {1}; the
		// description, atlas and localized name go empty or null.
		showPopup(unit.PopupNguiSpriteName,
		          string.Format(text, stackAmount, LanguageManager.Instance.getValue(unit.NameKey)),
		          string.Empty,
		          null,
		          UnlockedPopupModel.Type.Default,
		          string.Empty);
	}

	public override void processOutcome()
	{
		if (addUnits)
		{
			PlayerData.Instance.addUnit(unitType, stackAmount);
		}
		else
		{
			// Removal passes only the unit type, with no amount.
			PlayerData.Instance.removeUnit(unitType);
		}
		// Runs after either branch, so a removal is saved too.
		PlayerData.Instance.saveUnits();
	}
}
