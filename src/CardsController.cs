/*
 * Singleton, set in Awake, that holds the player's cards and casts cards for the current mage in
 * battle. setUserCards fills userCards and links saved records to cards by name. processEffect
 * resolves the card through getUserEffect unless usedEffect is already set. When no target exists,
 * the card fails with a message, OnCardFailed and a delayed SKIP. Otherwise processEffect sets the
 * cast speed bonus and runs base processing; if usedEffect is still set afterwards, the card is
 * announced, removed from the mage and OnCardCasted fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsController : EffectsController
{
	public event System.Action<Card> OnCardCasted;
	public event System.Action<Card> OnCardFailed;
	
	private static CardsController _instance;

	protected CardsDatabase userCards = new CardsDatabase();

	public static CardsController Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Every saved record whose Name equals a card's Name is assigned in turn, so with duplicate
	/// names the last matching record wins; cards with no match keep their current CardToUpdate.
	/// </summary>
	public void setUserCards(List<Card> _cards, List<CardSaved> savedCards)
	{
		userCards.addItems(_cards);
		for(int i = 0; i < userCards.getAllItems().Count; i++) {
			for(int j = 0; j < savedCards.Count; j++) {
				if(userCards.getAllItems()[i].Name == savedCards[j].Name) {
					userCards.getAllItems()[i].CardToUpdate = savedCards[j];
				}
			}
		}
	}

	public Card tryGetUserCard(string _name)
	{
		return userCards.getItem(_name);
	}

	public void applyFixedCardsEffects(Mage _mage)
	{
		if(_mage == null) {
			return;
		}
		
		List<Card> playerFixedCards = EffectsDatabase.Instance.getCards(_mage.Cards);

		for(int i = 0; i < playerFixedCards.Count; i++)
		{
			playerFixedCards[i].activateCardIfFixed(_mage);
		}
	}

	public override void processEffect(string _effectName)
	{
		// A null current unit casts to null and returns below; a unit that isn't a Mage makes this
		// cast throw InvalidCastException.
		Mage mage = (Mage)BattleMaster.Instance.UnitsController.getCurrentUnit();

		if(mage == null) {
			return;
		}

		MageProperties mageProperties = mage.MageProperties;

		// An unknown card name leaves usedEffect null and returns without any message.
		if (usedEffect == null)
		{
			usedEffect = getUserEffect(_effectName);
			
			if (usedEffect == null)
			{
				return;
			}
		}

		Card card = (Card)usedEffect;

		// A card aimed at enemy units fails when the only enemy left is the enemy mage; usedEffect
		// is cleared so the next cast looks the card up again.
		if (!card.Properties.isSelfTargeted() && !card.Properties.isForMage()) {
			List<BoardEntity> units = BattleMaster.Instance.UnitsController.getEnemyUnits();
			if (units.Count == 1 && units[0].isEnemyUnitMage ()) {
				GameGUIController.Instance.BattleGUI.messageCardFailed(card);
				NotifyCardFailed(card);
				BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2f);
				usedEffect = null;
				return;
			}
		}

		// Likewise, a self-targeted card fails when the only player unit is the player itself.
		if (card.Properties.isSelfTargeted() && !card.Properties.isForMage()) {
			List<BoardEntity> units = BattleMaster.Instance.UnitsController.getPlayerUnits();
			if (units.Count == 1 && units[0].IsPlayer()) {
				GameGUIController.Instance.BattleGUI.messageCardFailed(card);
				NotifyCardFailed(card);
				BattleMaster.Instance.BattleFSM.selectActionDelayed(Action.SKIP, 2f);
				usedEffect = null;
				return;
			}
		}

		mageProperties.CastSpeedBonus = GameGUIController.Instance.BattleGUI.GetTurnSpeedPercentage();
		
		base.processEffect(_effectName);
		
		// Success is judged by usedEffect surviving the base call.
		if (usedEffect != null)
		{
			GameGUIController.Instance.BattleGUI.setMessage(string.Format(LanguageManager.Instance.getValue("MageUsedCard"),
			                                                              _effectName,
			                                                              LanguageManager.Instance.getValue(_effectName + "_effect")));
			
			mage.removeAvailableCard(_effectName);
			NotifyCardCasted(card);
			GameGUIController.Instance.BattleGUI.messageCardSucceeded(card);
		}
	}

	protected override EntityEffect getUserEffect(string _name)
	{
        // Normal play gives the player their own userCards instances, which hold saved data, and
        // gives other units the shared database card. Hot seat and test games return the database
        // card only if the current side's mage owns that name, else null.
        if (!GameMaster.Instance.HotSeats && !GameMaster.Instance.TestGame) {
			if (BattleMaster.Instance.UnitsController.getCurrentUnit() != null && BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer()) {
				return userCards.getItem(_name);
			} else {
				return EffectsDatabase.Instance.getCard(_name);
			}
		} else {
			if (BattleMaster.Instance.UnitsController.getCurrentUnit().IsPlayer() && BattleMaster.Instance.UnitsController.getPlayerMage().Cards.Contains(_name) ||
				BattleMaster.Instance.UnitsController.getCurrentUnit().isEnemyUnitMage() && BattleMaster.Instance.UnitsController.getEnemyMage().Cards.Contains(_name))
            {
				return EffectsDatabase.Instance.getCard(_name);
			}
		}
		
		return null;
	}

	void Awake()
	{
		_instance = this;
	}

	private void NotifyCardCasted(Card card) {
		OnCardCasted?.Invoke(card);
	}

	private void NotifyCardFailed(Card card) {
		OnCardFailed?.Invoke(card);
	}
}
