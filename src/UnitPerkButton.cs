/*
 * Shows the special-attack popup for the unit type tied to the player's mage class: PlayerPaladin
 * gets cedricUnit, PlayerElfMage gets istisUnit and every other mage gets dessanUnit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitPerkButton : MonoBehaviour {


	#region inspector properties
	[SerializeField]
	UnlockedPopupController unlockedPopup;

	public BoardEntityType cedricUnit;
	public BoardEntityType dessanUnit;
	public BoardEntityType istisUnit;
	#endregion

	#region private methods

	public void showPerk() {
		if(NotValidToShow()) {
			return;
		}
		BoardEntityType boardType = cedricUnit;
		PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
		if(mage is PlayerPaladin) {
			boardType = cedricUnit;
		} else if(mage is PlayerElfMage) {
			boardType = istisUnit;
		} else {
			boardType = dessanUnit;
		}

		// Searches UnitSettings in order for the first entry of that type. With none, an error is
		// logged and no popup opens.
		List<UnitProperties> units = UnitSettings.Instance.units;
		UnitProperties unit = null;
		foreach (UnitProperties item in units) {
			if(item.Type == boardType) {
				unit = item;
				break;
			}
		}

		if(unit == null)
		{
            Debug.LogError(string.Format("Nie znaleziono jednostki typu {0} w UnitSettings", boardType));
			return;
		}

		// The popup uses the unit's portrait and its special-attack description texts.
		unlockedPopup.showPopup(
			unit.PortraitSpriteName, 
			unit.SpecialsDescription.getLocalizedShowDescriptionText(), 
			unit.SpecialsDescription.getLocalizedDescriptionText(), 
			unit.SpecialsDescription.getCustomPortraitAtlas(),
			UnlockedPopupModel.Type.SpecialAttack,
			string.Empty);
	}

	/// <summary>
	/// Returns false, so showPerk is never stopped here.
	/// </summary>
	private bool NotValidToShow() {
		return false;
	}
	#endregion
}
