/*
 * Shows a popup for the spell tied to the player's mage class: PlayerPaladin gets cedricSpell,
 * PlayerElfMage gets istisSpel and every other mage gets dessanSpel. The spell is looked up in
 * EffectsDatabase by its enum name; a missing entry is logged and no popup opens.
 */
using UnityEngine;

public class SpellPerkButton : MonoBehaviour {
	#region inspector properties
	[SerializeField]
	UnlockedPopupController unlockedPopup;

	public Spells cedricSpell;
	public Spells dessanSpel;
	public Spells istisSpel;
	#endregion

	#region private methods
	public void showPerk() {
		if(NotValidToShow()) {
			return;
		}
		Spells spellType = cedricSpell;
		PlayerMage mage = GameMaster.Instance.Player.GetComponent<PlayerMage>();
		if(mage is PlayerPaladin) {
			spellType = cedricSpell;
		} else if(mage is PlayerElfMage) {
			spellType = istisSpel;
		} else {
			spellType = dessanSpel;
		}

		Spell spell = EffectsDatabase.Instance.getSpell(spellType.ToString());
		if(null == spell) {
            Debug.LogError(string.Format("Nie znaleziono czaru typu {0} w EffectsDatabase", spellType));
			return;
		}
		
		unlockedPopup.showPopup(
			spell.Description.getIconSpriteName(), 
			spell.Description.getLocalizedShowDescriptionText(), 
			spell.Description.getLocalizedDescriptionText(), 
			spell.Description.getCustomPortraitAtlas(),
			UnlockedPopupModel.Type.Spell,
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
