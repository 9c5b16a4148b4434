/*
 * Turns a click on a shop button into a purchase. NGUI's OnClick calls Send, which charges the
 * player where needed and forwards the item to the target through SendMessage as buyCoins, buyUnit
 * or buyCard.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class ShopMessage : MonoBehaviour
{
    public enum BuyType { Coins, Units, Cards }

    [SerializeField]
    private GameObject target;
    [SerializeField]
    private BuyType buy;
    [SerializeField]
    private int cost;
    [SerializeField]
    private int coinsRecived;
    [SerializeField]
    private BoardEntityType unitType;
    [SerializeField]
    private Card card;

    void OnClick()
    {
        if (this.enabled)
            this.Send();
    }

    void Send()
    {
        if (target == null) return;
        //uniq method Implemented for specific cases

        switch (buy)
        {
            case BuyType.Coins:
                // Coin packs cost nothing here; the target adds coinsRecived gold.
                target.SendMessage("buyCoins", coinsRecived, SendMessageOptions.DontRequireReceiver);
                break;
            case BuyType.Units:
                if (GameMaster.Instance.IsUnitAdequateForPlayer(unitType))
                {
                    // Units are priced from UnitSettings, not from the cost field. With 100 gold
                    // and a unit value of 120, the fail sound plays and nothing is sent.
                    int payment = UnitSettings.Instance.getUnitProperties(unitType.ToString()).UnitValue;

                    if (payment > PlayerData.Instance.Stats.Gold || !PlayerData.Instance.canAddUnit(unitType.ToString()))
                    {
                        MasterAudio.PlaySound(SoundsSettings.Instance.BuyFailSound);
                        return;
                    }

                    MasterAudio.PlaySound(SoundsSettings.Instance.BuySuccessSound);
                    PlayerData.Instance.addGold(-payment);
                    target.SendMessage("buyUnit", unitType.ToString(), SendMessageOptions.DontRequireReceiver);
                }
                break;
            case BuyType.Cards:
                {
                    // Cards are priced by the cost field and fail without any sound.
                    if (cost > PlayerData.Instance.Stats.Gold) return;
                    PlayerData.Instance.addGold(-cost);
                    target.SendMessage("buyCard", card, SendMessageOptions.DontRequireReceiver);
                }
                break;
            default:
                break;
        }
    }
}
