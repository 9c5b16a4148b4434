/*
 * A card is an entity effect applied to board entities. When it begins on an entity, that entity
 * is added to entitiesToAffect and receives the effect, with an instantiated visual if one is set.
 * The sound then plays and the entity gets bonus properties. postUpdateEffect later ends the
 * effect once its duration has run, and deactivates the card when no entity is left. The nested
 * CardDescription turns keys into localized text and reads its owner card, which the Description
 * getter sets on every access.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Card : EntityEffect, ICard, INamedObject {
	
	[SerializeField]
	private string cardName;
	
	[SerializeField]
	private string cardNameKey;

	[SerializeField]
	private CardData cardData;

	[SerializeField]
	private CardDescription description;

	/// <summary>
	/// Saved record linked by CardsController.setUserCards, which matches it to this card by Name.
	/// </summary>
	private CardSaved usedCard;

	public CardData CardData {
		get {
			return cardData;
		}
	}

	public CardSaved CardToUpdate {
		get {
			return usedCard;
		}
		set { 
			usedCard = value;
		}
	}
	
	public string CardNameKey {
		get {
			return cardNameKey;
		}
		set {
			cardNameKey = value;
		}
	}

	public string LocalizationCardName {
		get {
			return LanguageManager.Instance.getValue(CardNameKey);
		}
	}

	public CardDescription Description { 
		get {
			// Setting the owner here means description methods that read owner.CardNameKey or
			// owner.cardData have it whenever the description is reached through this property.
			description.SetDescriptionOwner(this);
			return description;
		}
	}

	/// <summary>
	/// Uses Localization.instance for the battle name, whereas LocalizationCardName reads the same
	/// key through LanguageManager.
	/// </summary>
	public override string BattleName {
		get {
			return Localization.instance.Get(CardNameKey);
		}
	}

	public override string BattleDescription {
		get {
			return Description.BattleEffectMessage();
		}
	}

	protected override void beginEffectOnEntity(BoardEntity _entity) {
		Debug.Log("Begin effect on " + _entity.name);
		if(entitiesToAffect == null) {
			entitiesToAffect = new List<BoardEntity>();
		}
		
		entitiesToAffect.Add(_entity);
		_entity.Effects.addAffectingEffect(this, effectData.VisualEffect != null ? (GameObject)Instantiate(effectData.VisualEffect) : null);
		MasterAudio.PlaySound(effectData.SoundEffect);
		addBonusProperties(_entity);

		// A zero-duration card updates at once and ends on the next postUpdateEffect. Otherwise,
		// lowering startTurn by one adds a turn to the elapsed count, so with startTurn 5,
		// duration 3 and no bonus the effect ends at turn 7 instead of 8.
		if(properties.TurnDuration == 0) {
			updateEffectOnEntity(_entity);
		} else {
			startTurn--;
		}
	}

	public override void postUpdateEffect(BoardEntity _entity, int _currentTurn) {
		// Elapsed turns are compared with the base duration plus bonusTurnDuration.
		if(properties.TurnDuration == 0 || (_currentTurn - startTurn) >= properties.TurnDuration + bonusTurnDuration) {
			endEffectOnEntity(_entity);
			if(entitiesToAffect.Count == 0) {
				deactivate();
			}
		}
	}

	/// <summary>
	/// Used for fixed cards: activates on every unit that getAllPossibleUnitsToAffect returns, then
	/// applies the same one-turn startTurn shift.
	/// </summary>
	public void activateCardIfFixed(Mage _mage) {
		List<BoardEntity> usedUnits = getAllPossibleUnitsToAffect(_mage);

		activate(_mage, usedUnits);
		startTurn--;
	}

	public string Name
	{
		get
		{
			return cardName;
		}
		set
		{
			cardName = value;
		}
	}


	[System.Serializable]
	public class CardDescription {

		private static readonly string showDescriptionTextKey = "Card_ShowDesc";

		[SerializeField]
		private string youHaveUnlockedTextKey = "You Have Unlocked Card Key";

		[SerializeField]
		private string battleEffectMessageKey = "Battle_Message_CriticalChangeIncreased";

		[SerializeField]
		private UIAtlas customIconAtlasIfNeeded;

		private Card owner;

		public string getLocalizedUnlockText() {
			string youHaveUnlocked = LanguageManager.Instance.getValue(youHaveUnlockedTextKey);
			string cardName = LanguageManager.Instance.getValue(owner.CardNameKey);
			
			return string.Format(youHaveUnlocked, cardName);
		}

		public string getLocalizedDescriptionText() {
			return LanguageManager.Instance.getValue(owner.cardData.LabelName);
		}

		public string getLocalizedShowDescriptionText() {
			string cardDescText = LanguageManager.Instance.getValue(showDescriptionTextKey);
			string cardName = LanguageManager.Instance.getValue(owner.CardNameKey);
			
			return string.Format(cardDescText, cardName);
		}

		public string BattleEffectMessage() {
			return LanguageManager.Instance.getValue(battleEffectMessageKey);
		}

		/// <summary>
		/// isAdded picks the add or remove popup format; either way {0} is filled with the
		/// localized card name.
		/// </summary>
		public string getLocalizedShowInventoryStatus(bool isAdded)
		{
            string cardDescText = string.Empty;
            string cardName = LanguageManager.Instance.getValue(owner.CardNameKey);
            if (isAdded)
            {
                cardDescText = LanguageManager.Instance.getValue("POPUP_AddCard");
            }
            else {
                cardDescText = LanguageManager.Instance.getValue("POPUP_RemoveCard");
            }

			return string.Format(cardDescText, cardName);
		}

		public string getIconSpriteName() {
			return owner.Data.NguiSpriteName;
		}

		public UIAtlas getCustomPortraitAtlas() {
			return customIconAtlasIfNeeded;
		}

		public void SetDescriptionOwner(Card newOwner) {
			owner = newOwner;
		}

		public void setYouHaveUnlockedTextKey(string newYouHaveUnlockedTextKey) {
			youHaveUnlockedTextKey = newYouHaveUnlockedTextKey;
		}
	}
}
