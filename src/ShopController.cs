/*
 * Controller for the shop screen. Awake builds the model and view, and its private methods are the
 * receivers that ShopMessage reaches through SendMessage by name. Renaming them breaks purchases
 * with no error, since the messages do not require a receiver.
 */
using UnityEngine;

public class ShopController : Controller
{

    private ShopView shopView;

    // Klase za koju unity zove kad se inicijalizira game object
    void Awake()
    {
        setupModelAndView();
        model.initialize();
        shopView = (ShopView)view;
    }

    public void SetDefinition(ShopDefinitions definition)
    {
        ((ShopModel)model).SetDefinition(definition);
    }

    //list of methods for ShopMessage.cs
    private void army()
    {

        shopView.showArmyTab();
    }

    private void cards()
    {
        shopView.showCardsTab();
    }

    private void coins()
    {
        shopView.showCoinsTab();
    }

    private void buyCoins(object coins)
    {
        // No gold is taken here; ShopMessage sends this for coin packs without charging.
        PlayerData.Instance.addGold((int)coins);
    }

    private void buyUnit(object unit)
    {
        var CurrentDefinition = (model as ShopModel).CurrentDefinition;
        if (CurrentDefinition != null)
        {
            // A world-map shop also loses one of the unit's stock and redraws its items. The
            // player gets the unit in either case, already paid for before the message was sent.
            CurrentDefinition.DecreaseUnit((string)unit);
            (view as ShopView).UpdateShopContent();
        }
        PlayerData.Instance.addUnit((string)unit, 1);
    }

    private void buyCard(object card)
    {
        Debug.Log("card bought: " + ((ICard)card).CardData.LabelName);
    }
}
