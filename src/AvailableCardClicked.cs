/*
 * On click, turns the GameObject's name into a unit id and passes it to the cards model.
 */
using UnityEngine;

public class AvailableCardClicked : MonoBehaviour
{
	/**
	 * Card model instance.
	 */	
	[SerializeField]
	private CardsCardModel cardsModel;

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/	
	/**
	 * OnClickDelegate.
	 */	
	private void OnClick()
	{
		int lvl = 0;
		int univ = 0;

		// The name must start with two digits, one separator character, then two more digits. For
		// example, "03_01" gives 3 + 1 * 2 = 5.
		lvl = int.Parse(gameObject.name.Substring(0, 2));
		univ = int.Parse(gameObject.name.Substring(3, 2));

		int unitMascId =  lvl + univ * 2;
		cardsModel.availableCardClicked(unitMascId);
	}
}
