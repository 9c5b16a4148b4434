/*
 * Condition that holds when the player's card names include the configured card type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerCardCondition : DialogueCondition {

    [SerializeField]
    protected string _cardType = string.Empty;

    public string CardType {
        get { return _cardType; }
        set { _cardType = value; }
    }

    /// <summary>
    /// Exact, case-sensitive match against PlayerData's card names. With no PlayerData instance the
    /// list stays empty and the result is false.
    /// </summary>
    public override bool getConditionOutcome()
    {
        List<string> cardNames = new List<string>();
        bool returnBool = false;

        if (null != PlayerData.Instance)
        {
            cardNames = PlayerData.Instance.PlayerCardsNames;
        }

        foreach (string c in cardNames)
        {
            if (c == _cardType)
            {
                returnBool = true;
                break;
            }
        }

        return returnBool;
    }

    public override string GetName()
    {
        return string.Format("Require card {0}", CardType);
    }
}
