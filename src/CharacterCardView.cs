/*
 * Shows and hides the five tab objects of the character screen, mapping each CardTabs value to its
 * serialized GameObject in getTabObject.
 */
using UnityEngine;

public class CharacterCardView : View
{
	[SerializeField]
	private GameObject heroTab;

	[SerializeField]
	private GameObject armyTab;

	[SerializeField]
	private GameObject spellsTab;

	[SerializeField]
	private GameObject cardsTab;

	[SerializeField]
	private GameObject questsTab;

    public override void initializeView()
    {
		// On first setup only the model's current tab is switched on; the other tabs keep whatever
		// active state they already had.
		this.showTab (((CharacterCardModel)this.model).CurrentTab);
	}

    public void closeTab(CharacterCardModel.CardTabs _tab)
    {
        var _tabObject = getTabObject(_tab);

        _tabObject.SetActive(false);
    }

	public void showTab(CharacterCardModel.CardTabs _tab)
	{
		var _tabObject = getTabObject (_tab);

		_tabObject.SetActive (true);
	}

	private void hideAllTabs()
	{
		heroTab.SetActive (false);

		armyTab.SetActive (false);
		cardsTab.SetActive (false);
		questsTab.SetActive (false);
		spellsTab.SetActive (false);
	}



	private GameObject getTabObject(CharacterCardModel.CardTabs _chosenTab)
	{
		GameObject targetObject = null;

		// Each CardTabs member has its own object; any other value falls through to the default
		// and yields null.
		switch(_chosenTab)
		{
		    case CharacterCardModel.CardTabs.HERO:			
			    targetObject = heroTab;			
			    break;
		    case CharacterCardModel.CardTabs.ARMY:
			    targetObject = armyTab;						
			    break;
		    case CharacterCardModel.CardTabs.SPELLS:
			    targetObject = spellsTab;													
			    break;
		    case CharacterCardModel.CardTabs.CARDS:
			    targetObject = cardsTab;														
			    break;
		    case CharacterCardModel.CardTabs.QUESTS:
			    targetObject = questsTab;															
			    break;
		    default:
			    targetObject = null;																	
			    break;
		}

		return targetObject;
	}


}
