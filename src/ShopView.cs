/*
 * Runs the shop screen as a singleton view. Enabling it slides the background in, waits for the
 * tween, then fills the items and the gold label. hideItems reverses the tween, waits again,
 * closes the screen and has the model save. With no definition in the model it is a storyboard
 * shop showing coin and card buttons and every adequate unit. Otherwise it is a world-map shop
 * limited to units in stock.
 */
using System.Collections;
using SharpUnit;
using UnityEngine;
using UnityEngine.Assertions;

public class ShopView : View
{
    private static ShopView instance;
    public static ShopView Instance { get { return instance; } private set { instance = value; } }


    [SerializeField]
    private GameObject itemsObject;
    [SerializeField]
    private GameObject backButton;
    [SerializeField]
    private TweenScale backgroundTween;


    //tabs
    [SerializeField]
    private GameObject armyTab;
    [SerializeField]
    private GameObject coinsTab;
    [SerializeField]
    private GameObject cardsTab;

    //buttons
    [SerializeField]
    private GameObject armyButton;

    //army
    [SerializeField]
    private UIGrid armyGrid;

    [SerializeField]
    private GameObject coinsButton;
    [SerializeField]
    private GameObject cardsButton;

    //coins
    [SerializeField]
    private UILabel coinsLabel;

    //Shop items
    [SerializeField]
    private ShopUnitItem[] items;
    private bool enablingAllowed = true;

    public override void initializeView()
    {
        base.initializeView();
        // Set here so other code can reach the view through Instance once it has been initialized.
        Instance = this;
    }

    // that method updates stock amount and which items should be visible
    public void UpdateShopContent()
    {
        var definition = (model as ShopModel).CurrentDefinition;

        // With no definition the coin and card buttons are shown and stock counts are hidden.
        if (definition == null)//is shop from story board
        {
            coinsButton.SetActive(true);
            cardsButton.SetActive(true);
            DisableStockLabels();

            return;
        }

        // A world-map shop sells units only, so the army tab is forced.
        showArmyTab();
        coinsButton.SetActive(false);
        cardsButton.SetActive(false);

        int index = 0;

        //if shop has its own asset part (not the one which player can use a bunch of times)
        for (int i = 0; i < items.Length; i++)
        {
            int stock = definition.GetUnitStack(items[i].Entity);
            BoardEntityType currentType = items[i].Entity;
            UnitProperties settings = UnitSettings.Instance.getUnitProperties(currentType);
            int cost = settings.UnitValue;

            //remove button which has not enough stock for shop
            if (stock <= 0)
                items[i].gameObject.SetActive(false);
            else
            {
                items[i].gameObject.SetActive(true);
                items[i].stockLabel.gameObject.SetActive(true);
                items[i].priceLabel.gameObject.SetActive(true);

                items[i].priceLabel.text = cost.ToString();
                items[i].stockLabel.text = stock.ToString();

                // Shown items are laid out left to right with no gaps: stocks 0, 3, 2 and
                // cellWidth 100 put the second item at x 0 and the third at x 100.
                items[i].transform.localPosition = new Vector3(index * armyGrid.cellWidth, 0, 0);
                index++;
            }
        }

    }

    void DisableStockLabels()
    {
        for (int i = 0; i < items.Length; i++)
            items[i].stockLabel.gameObject.SetActive(false);
    }

    public void setGold(int _gold)
    {
        coinsLabel.text = _gold.ToString();
    }

    public void showArmyTab()
    {
        coinsTab.SetActive(false);
        cardsTab.SetActive(false);
        armyTab.SetActive(true);
    }

    public void showCardsTab()
    {
        coinsTab.SetActive(false);
        armyTab.SetActive(false);
        cardsTab.SetActive(true);
    }

    public void showCoinsTab()
    {
        cardsTab.SetActive(false);
        armyTab.SetActive(false);
        coinsTab.SetActive(true);
    }

    public void closeShop()
    {
        gameObject.SetActive(false);
        enablingAllowed = false;
        // Control returns to the HUD and the player controller only on the world map.
        if (GameMaster.Instance.CurrentGameState == GameMaster.GameState.WORLD_MAP)
        {
            GameGUIController.Instance.HUD.enable();
            GameMaster.Instance.EnablePlayerController(true);    
        }
    }

   public void	EnsureThatShopIsClosed (){
		// Closing only while active avoids running closeShop's side effects on an already closed
		// shop.
		if(gameObject.activeSelf)
			closeShop();
	}

    public void showItems()
    {
        initializeItems();
        itemsObject.SetActive(true);
        enableBackButton();
        setGold(PlayerData.Instance.Stats.Gold);
    }

    public void hideItems()
    {
        itemsObject.SetActive(false);
        disableBackButton();
        backgroundTween.Play(false);
        StartCoroutine(delayClose());
    }

    public void enableBackButton()
    {
        backButton.SetActive(true);
    }

    public void disableBackButton()
    {
        backButton.SetActive(false);
    }

    public void initializeItems()
    {
        // Storyboard items rerun Awake to refresh visibility and reset the shared grid flag, then
        // one Start triggers a single grid reposition.
        if ((model as ShopModel).CurrentDefinition == null)//is shop from story board
        {
            for (int i = 0; i < items.Length; i++)
            {
            	items[i].Awake ();
            }
            if(items.Length > 0)
				items[0].Start ();
        }
        else
        {
            //is player bought NPC from world map
            UpdateShopContent();
        }
    }

    void OnEnable()
    {
        backgroundTween.Play(true);
        StartCoroutine(delayItemShow());
    }

    IEnumerator delayItemShow()
    {
        MasterAudio.PlaySound(SoundsSettings.Instance.PaperSlideOpen);
        // Waiting for the tween's duration plus delay shows the items only once the background has
        // opened.
        yield return new WaitForSeconds(backgroundTween.duration + backgroundTween.delay);
        showItems();
    }

    IEnumerator delayClose()
    {
        MasterAudio.PlaySound(SoundsSettings.Instance.PaperSlideClose);
        yield return new WaitForSeconds(backgroundTween.duration + backgroundTween.delay);
        // Saving after closing writes player data and the definition's stock, then clears the
        // definition.
        closeShop();
        (model as ShopModel).saveData();
    }
}
