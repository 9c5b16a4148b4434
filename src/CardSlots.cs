/*
 * Builds a card bar by moving each card's prepared graphic into the next free slot. During a fight
 * the cards come from the active mage; elsewhere they come from the player's stored card names.
 * Unlike the base paging version, it ignores pages and arrows and fills slots from the first until
 * names or slots run out. A click either opens a description popup in a preview container or
 * closes the battle book and has CardsController select and process the card.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSlots : SlotsObject, ISlotMessageReciver
{
	#region inspector properties
    /// <summary>
    /// When set, the container rebuilds on every enable, and clicks open previewPopup instead of
    /// playing the card.
    /// </summary>
    [SerializeField]
    private bool isItAPreviewCardContainer = false;
	[SerializeField]
	private UnlockedPopupController previewPopup = null;
    #endregion

	#region protected overriden method
	public override void setupSlots() {
		clearSlots();
        int slotIndex = 0;
		List<string> cardNames = getItemNames();
        List<string> names = new List<string>();
		if(cardNames == null)
			return;
		for(int i = 0; i < cardNames.Count; i++) {
			// ArrangeUnits is skipped and takes no slot, so the cards after it move up one slot.
			if(cardNames[i] == "ArrangeUnits") continue;
			GameObject card = tryFindingGraphic(cardNames[i] + "Card");
			if(card != null && slotIndex < availableSlots.Count ) {
                GUISlotPlacement guiComponent = card.GetComponent<GUISlotPlacement>();
                if(guiComponent == null) {
                    guiComponent = card.AddComponent<GUISlotPlacement>();
                }
                // One graphic cannot sit in two slots, so a card listed again gets an NGUI copy.
                // The copy's name gains "(Clone)", which is how clearSlots knows to destroy it.
                if (names.Contains(card.name)) {
                    GameObject copy = NGUITools.AddChild(availableSlots[slotIndex], card); 
                    copy.transform.localPosition = card.transform.localPosition;
                    copy.transform.localScale = card.transform.localScale;
                } else {
                    guiComponent.setNewParentSlot(availableSlots[slotIndex].transform);
                    names.Add(card.name);
                }
				availableSlots[slotIndex].SetActive(true);
				slotIndex++;
			}
		}
	}
	#endregion

	#region implemented abstract members of SlotObject
	protected override List<string> getItemNames() {
		List<string> cardNames = new List<string>();
		if(GameMaster.Instance.CurrentGameState == GameMaster.GameState.FIGHT) {
			PlayerMage mage = BattleMaster.Instance.UnitsController.getPlayerMage();
			cardNames.AddRange(mage.Cards);
		} else {
			cardNames.AddRange(PlayerData.Instance.PlayerCardsNames);
		}
		return cardNames;
	}
	#endregion

	void OnEnable() {
		if(isItAPreviewCardContainer) {
			setupSlots();
		}
	}

	#region ISlotMessageReciver implementation
	public override void slotClicked(string name) {
		if(isItAPreviewCardContainer && name.Contains("Card")) {
			name = name.Replace("Card", string.Empty);
			name = name.Replace("(Clone)", string.Empty);
			showCardDescription(name);
		} else {
			GameGUIController.Instance.BattleGUI.closeBook();
			
			if(CardsController.Instance != null) {
                // Four is the length of the "Card" suffix, plus seven for "(Clone)" on copies. For
                // example, "FireCard(Clone)" has 15 characters, and 15 - 11 = 4 leaves "Fire". The
                // name must end this way, or Remove throws.
                int extraChars = 4;
                if(name.Contains("(Clone)")) {
                    extraChars += 7;
                }
				// Odpowiada za użycie karty od razu.
				CardsController.Instance.selectEffect(name.Remove(name.Length-extraChars)); // obcięcie "Card"
				CardsController.Instance.processEffect(name.Remove(name.Length-extraChars));
				SpellsController.Instance.disable();
			}
		}
	}
	#endregion


	private void showCardDescription(string name) {
		Card spell = EffectsDatabase.Instance.getCard(name);
		previewPopup.showPopup(
			spell.Description.getIconSpriteName(), 
			spell.Description.getLocalizedShowDescriptionText(), 
			spell.Description.getLocalizedDescriptionText(),
			spell.Description.getCustomPortraitAtlas(),
			UnlockedPopupModel.Type.Card,
			spell.LocalizationCardName);
	}
}
