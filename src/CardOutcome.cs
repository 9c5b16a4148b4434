/*
 * Dialogue outcome that gives a named card to the player data or takes it away, then shows a popup
 * about it on the dialogue's object.
 */
using UnityEngine;

public class CardOutcome : DialogueOutcome {

    #region Properties
    public string CardName {
        get { return cardName; }
        set { cardName = value; }
    }

    public bool AddCard {
        get { return addCard; }
        set { addCard = value; }
    }
    #endregion

    #region Attributes
    [SerializeField]
    private string cardName;
    [SerializeField]
    protected bool addCard = true;
    #endregion

    /// <summary>
    /// The card change is skipped when PlayerData.Instance is null, but the popup is still added.
    /// It goes on the owning Dialogue's GameObject through owner.Owner, so setOwner must have run
    /// before this.
    /// </summary>
    public override void processOutcome()
    {
        if (addCard)
        {
            if (null != PlayerData.Instance)
            {
                PlayerData.Instance.addCard(cardName);
            }
        }
        else
        {
            if (null != PlayerData.Instance)
            {
                PlayerData.Instance.removeCard(cardName);
            }
        }

        // A new AddCardPopup component is added on each call, configured from this outcome before
        // it is shown.
        AddCardPopup newPopup = owner.Owner.gameObject.AddComponent<AddCardPopup>();

        newPopup.basedOnOutcome(this);
        newPopup.setAndActivatePopup();
    }

    public override string GetName()
    {
        return string.Format("{0} {1} card", addCard ? "Get " : "Remove ", cardName);
    }
}
