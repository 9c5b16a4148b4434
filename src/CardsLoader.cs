/*
 * Singleton, set in Awake, that gathers the cards for a battle and hands them to
 * CardsController.setUserCards. Normal play uses the player's card names and saved cards. Hot seat
 * and test games merge the player mage's cards with the enemy mage's, when one exists, and pass no
 * saved records.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsLoader : MonoBehaviour {
	
	private static CardsLoader _instance;

	public static CardsLoader Instance {
		get {
			return _instance;
		}
	}
	
	void Awake() {
		_instance = this;
	}

	public void initializeCards() {
		List<Card> cards = new List<Card>();
        if (!GameMaster.Instance.HotSeats && !GameMaster.Instance.TestGame) {
			cards = EffectsDatabase.Instance.getCards(PlayerData.Instance.PlayerCardsNames);
			addCardsToCardsController(cards, PlayerData.Instance.PlayerCards);
		} else {
			cards.AddRange(EffectsDatabase.Instance.getCards(BattleMaster.Instance.UnitsController.getPlayerMage().Cards));
			if(BattleMaster.Instance.UnitsController.getEnemyMage() != null) {
				cards.AddRange(EffectsDatabase.Instance.getCards(BattleMaster.Instance.UnitsController.getEnemyMage().Cards));
			}
			addCardsToCardsController(cards, new List<CardSaved>());
		}
	}
	
	private void addCardsToCardsController(List<Card> _cards, List<CardSaved> savedCards)
	{
		for(int i = 0; i < _cards.Count; i++) {
			Debug.Log("Card: " + _cards[i].Name);
		}

		CardsController.Instance.setUserCards(_cards, savedCards);
	}
}
