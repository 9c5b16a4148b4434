/*
 * Adds or removes one named card in the player's deck after a battle and then shows a popup built
 * from this outcome; because it waits for the world map, a holder runs it in its late pass rather
 * than right after the fight.
 */
using UnityEngine;

/// <summary>
/// Cards fight outcome.
/// Used to add or remove cards to player deck 
/// </summary>
public class CardsFightOutcome : FightOutcomeBase 
{
	[SerializeField]
	protected string cardName = "Shield";
	[SerializeField]
	protected bool addCard = true;
	private AddCardPopup cardPopup;

	public string CardName { get { return cardName;} set { cardName = value;}}
	public bool AddCard { get { return addCard;} set { addCard = value;}}
	
	public override bool WaitForReturningToWorldMap {
		get { return true; }
	}

	public override void ProcessOutcome(bool battleWon) 
	{
		if (ProcessOnlyIfWon && !battleWon)
			return;
		
		if (addCard) 
		{
			if (PlayerData.Instance != null) 
			{
				PlayerData.Instance.addCard(cardName);
			}
		} 
		else 
		{
			if (PlayerData.Instance != null)
				PlayerData.Instance.removeCard(cardName);
		}
		
		// The popup is created even when PlayerData.Instance is null and the deck stays unchanged.
		GameObject temporaryGameObject = new GameObject("PopupTemp");
		cardPopup = temporaryGameObject.AddComponent<AddCardPopup>();
		cardPopup.OnClose += DestroyPopup;
		cardPopup.basedOnOutcome (this);
		cardPopup.setAndActivatePopup ();
	}

	private void DestroyPopup()
	{
		if (cardPopup != null) {
			cardPopup.OnClose = null;
			GameObject.Destroy(cardPopup);
		}
	}
}
