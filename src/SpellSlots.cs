/*
 * Fills spell slots through the base paging logic and chooses whose spells to show. Outside a
 * fight and in single-player fights, the player's stored spells are shown. In hot-seat and test
 * games, the spells of the mage whose unit is acting are shown. Clicks open a description popup in
 * preview containers; otherwise they pass the spell to SpellsController for drawing and close the
 * battle book.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpellSlots : SlotsObject, ISlotMessageReciver
{
	#region inspector methods
	[SerializeField]
	private bool isItAPreviewSpellContainer = false;

	[SerializeField]
	private UnlockedPopupController previewPopup = null;
	#endregion

	#region SlotObject implementation  
	protected override List<string> getItemNames() {
		if(GameMaster.Instance.CurrentGameState != GameMaster.GameState.FIGHT) {
			return PlayerData.Instance.PlayerSpells; // spelle w mainMenu, m.in. kodex.
		} else {
			if(GameMaster.Instance.HotSeats || GameMaster.Instance.TestGame) { // dwóch graczy
				if(BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer())
					return BattleMaster.Instance.UnitsController.getPlayerMage().Spells;
				else
					return BattleMaster.Instance.UnitsController.getEnemyMage().Spells;
			} else { // singleplayer, lista zdefiniowana w PlayerData
				return PlayerData.Instance.PlayerSpells;
			}

		}
	}
	#endregion

	void OnEnable() {
		if(isItAPreviewSpellContainer) {
			setupSlots();
		}
	}

	#region ISlotMessageReciver implementation
	public override void slotClicked (string name) {
		if(isItAPreviewSpellContainer) {
			if(name.Contains("Spell")) {
				// Only "Spell" is stripped, so "FireSpell" looks up "Fire". The spell must exist
				// in EffectsDatabase, since its description is read directly.
				showSpellDescription(name.Replace("Spell", string.Empty));
			}
		} else {
			showHowToDrawTheSpell(name);
		}

	}
	#endregion

	/// <summary>
	/// The clicked name must end in "Spell"; a name shorter than five characters makes Remove
	/// throw.
	/// </summary>
	private void showHowToDrawTheSpell(string name) {
		if(SpellsController.Instance != null) {
			SpellsController.Instance.selectEffect(name.Remove(name.Length-5));// obcięcie "Spell" końca
		}
		GameGUIController.Instance.BattleGUI.closeBook();
	}

	private void showSpellDescription(string name) {
		Spell spell = EffectsDatabase.Instance.getSpell(name);
		previewPopup.showPopup(
			spell.Description.getIconSpriteName(), 
			spell.Description.getLocalizedShowDescriptionText(), 
			spell.Description.getLocalizedDescriptionText(), 
			spell.Description.getCustomPortraitAtlas(),
			UnlockedPopupModel.Type.Spell,
			string.Empty);
	}
}
