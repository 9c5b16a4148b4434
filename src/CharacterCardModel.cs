/*
 * Holds the character screen's open tab and switches it through the view, hiding the old tab
 * before showing the new one. Closing swaps this screen for the HUD.
 */
using UnityEngine;

public class CharacterCardModel : Model
{
	public enum CardTabs
	{
		HERO	    = 0,
		ARMY	    = 1,
		SPELLS	    = 2,
		CARDS	    = 3,
		QUESTS	    = 4,
	}
	
    private  CardTabs currentTab = CardTabs.HERO;

    public CardTabs CurrentTab
    {
        get { return currentTab; }
    }

    public void closeCard()
	{
        GameGUIController.Instance.CharacterCardGUI.disable();
        GameGUIController.Instance.HUD.enable();
    }

	public void selectTab(CardTabs _tab)
	{
        if (currentTab == _tab)
            return;
        CharacterCardView view = (CharacterCardView)this.view;
        view.closeTab(currentTab);
        currentTab = _tab;
        view.showTab(_tab);
    }
}
