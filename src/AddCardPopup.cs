/*
 * Carries a card outcome into the popup, shows the card by its description when the popup
 * activates, and later adds the card to or removes it from the player's data by the stored flag.
 */
using UnityEngine;

/// <summary>
/// Announces a card added to or removed from the deck, with the card's icon and name.
/// </summary>
public class AddCardPopup : PopupElement
{
	[SerializeField]
	private string cardName;
	[SerializeField]
	private bool addCard = true;

	/// <summary>
	/// Either outcome type fills the same two fields, which the popup and the outcome step read
	/// afterwards.
	/// </summary>
	public void basedOnOutcome(CardOutcome _outcome)
	{
		cardName = _outcome.CardName;
		addCard = _outcome.AddCard;
	}

	public void basedOnOutcome(CardsFightOutcome _outcome)
	{
		cardName = _outcome.CardName;
		addCard = _outcome.AddCard;
	}

	public override void setAndActivatePopup()
	{
		// The card is looked up by name at show time, so cardName must be set before this runs.
		Card card = EffectsDatabase.Instance.getCard(cardName);
		showPopup(card.Description.getIconSpriteName(),
		          card.Description.getLocalizedShowInventoryStatus(addCard),
		          card.Description.getLocalizedDescriptionText(),
		          card.Description.getCustomPortraitAtlas(),
		          UnlockedPopupModel.Type.Card,
		          card.LocalizationCardName);
	}

	public override void processOutcome()
	{
		if (addCard)
		{
			PlayerData.Instance.addCard(cardName);
		}
		else
		{
			PlayerData.Instance.removeCard(cardName);
		}
	}
}
