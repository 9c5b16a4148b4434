/*
 * Runs the character screen: it wires up the five tab controllers, pauses the game while the
 * screen is enabled and hands control back when it closes. Awake builds a container of the hero
 * and army controllers and sets up every sub-controller before OnEnable uses them. The tab methods
 * record the chosen tab so enable() can reopen it.
 */
using UnityEngine;

public class CharacterCardController : Controller
{
	[SerializeField]
	private ArmyCardController armyCardController;
    [SerializeField]
    private HeroCardController heroCardController;
    [SerializeField]
    private QuestsCardController questsCardController;
    [SerializeField]
    private CardsCardController cardsCardController;
    [SerializeField]
	private SpellsCardController spellsCardController;

	private ControllerContainer allComponentsController;

    private  CharacterCardModel.CardTabs currentTab;
	private Controller currentTabController;
    private CharacterCardModel characterCardModel;

    public override void enable()
	{
		base.enable();

		// Reopens the tab remembered from the last switch; the model skips the call if that tab is
		// already shown.
		characterCardModel.selectTab(currentTab);


		 this.allComponentsController.enable ();

         GameMaster.Instance.DisablePlayerController(false);
	}

	/// <summary>
	/// Unity runs Awake before the first OnEnable, so the container built there already exists
	/// here. The model is initialized before its typed reference is cached.
	/// </summary>
	private void OnEnable()
	{
		GameMaster.Instance.PauseGame();
        this.model.initialize();
        characterCardModel = (CharacterCardModel)model;
        this.allComponentsController.enable ();
    }

	/// <summary>
	/// Undoes OnEnable: it gives input back to the player, unpauses the game and disables the hero
	/// and army controllers.
	/// </summary>
	private void OnDisable()
	{
		GameMaster.Instance.EnablePlayerController(true);
		GameMaster.Instance.UnpauseGame();
		this.allComponentsController.disable ();
	}	

	private void initializeSubControllers()
	{
		this.armyCardController.setupModelAndView ();
        this.heroCardController.setupModelAndView();
        this.questsCardController.setupModelAndView();
        this.cardsCardController.setupModelAndView();
        this.spellsCardController.setupModelAndView();
	}

	private void Awake()
	{
        // Only the hero and army controllers join the container, so only those two follow this
        // screen's enable and disable.
        this.allComponentsController = new ControllerContainer ();
        this.allComponentsController.Add(this.heroCardController);
        this.allComponentsController.Add (this.armyCardController);

		this.setupModelAndView ();
		this.initializeSubControllers ();

		this.currentTabController = this.heroCardController;
}


    private void heroCard()
    {
        currentTab = CharacterCardModel.CardTabs.HERO;
        currentTabController = heroCardController;
        characterCardModel.selectTab(CharacterCardModel.CardTabs.HERO);
    }

	private void armyCard()
	{
        currentTab = CharacterCardModel.CardTabs.ARMY;
        currentTabController = armyCardController;
        characterCardModel.selectTab(CharacterCardModel.CardTabs.ARMY);
        // Unlike the other tabs, switching to army also enables its controller directly.
        this.armyCardController.enable();


	}

	private void spellsCard()
	{
        currentTab = CharacterCardModel.CardTabs.SPELLS;
        currentTabController = spellsCardController;
        characterCardModel.selectTab(CharacterCardModel.CardTabs.SPELLS);
    }

	private void cardsCard()
	{

        currentTab = CharacterCardModel.CardTabs.CARDS;
        currentTabController = cardsCardController;
        characterCardModel.selectTab(CharacterCardModel.CardTabs.CARDS);
    }

    private void questsCard()
    {
        currentTab = CharacterCardModel.CardTabs.QUESTS;
        currentTabController = questsCardController;
        characterCardModel.selectTab(CharacterCardModel.CardTabs.QUESTS);
    }


	public void close()
	{
        // characterCardModel is set in OnEnable, so this check covers a close before the screen
        // was ever enabled.
        if (characterCardModel != null)
            characterCardModel.closeCard();

	}

}
