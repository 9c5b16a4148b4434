/*
 * Draws the cards tab: up to three fixed slots for the selected cards, a two-column grid of clones
 * of a template for the available cards, and an enlarged card panel with add or remove buttons.
 * refreshView reads sprite names from CardsCardModel, fills the selected slots first and then
 * rebuilds the grid from scratch. initializeView hides the panel and the template before the first
 * refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsCardView : View
{


	#region PRIVATES_DATA_MEMBERS

	[SerializeField]
	private GameObject firstCardActive;

	[SerializeField]
	private GameObject secondCardActive;

	[SerializeField]
	private GameObject thirdCardActive;


	[SerializeField]
	private UISlicedSprite firstCardSelected;

	[SerializeField]
	private UISlicedSprite secondCardSelected;

	[SerializeField]
	private UISlicedSprite thirdCardSelected;

	[SerializeField]
	private GameObject exampleCardObject;

	[SerializeField]
	private GameObject maximizedCardObject;

	[SerializeField]
	private UISlicedSprite maximizedCardSprite;

	[SerializeField]
	private GameObject addCardObject;

	[SerializeField]
	private GameObject removeCardObject;



	private CardsCardModel cardsModel;

	/// <summary>
	/// Holds the grid clones made by refreshAvailableCards; destroyCards empties it so each refresh
	/// starts from none.
	/// </summary>
	private List<GameObject> createdCards = new List<GameObject>();

	#endregion


	#region LAYOUTING

	private static int LEFT_SIDE_CARD = -100;
	private static int CARDS_COLLUMN_CARD = 200;
	private static int CARDS_ROW_SPACE = 270;
	private static int CARDS_TOP_POSITION = 180;
	#endregion

	public void destroyCards()
	{
		for (int i = 0; i < createdCards.Count; i++)
			Object.Destroy(createdCards[i]);

		this.createdCards.Clear();
	}

	public void showMaximizedCard(CardSaved _card, bool isSelected)
	{
		maximizedCardObject.SetActive(true);

		maximizedCardSprite.spriteName = EffectsDatabase.Instance.getCard(_card.Name).Data.NguiSpriteName;
		
		// Exactly one of the add and remove buttons is active: remove for a card already selected,
		// add otherwise.
		if (isSelected == true)
		{
			addCardObject.SetActive(false);
			removeCardObject.SetActive(true);
		}
		else
		{
			addCardObject.SetActive(true);
			removeCardObject.SetActive(false);
		}
	}

	public void closeMaximizedCard()
	{
		maximizedCardObject.SetActive(false);
	}
    public override void initializeView()
	{
		this.maximizedCardObject.SetActive(false);

		this.cardsModel = (CardsCardModel)this.model;

		// The template stays inactive so that only its clones appear in the grid.
		this.exampleCardObject.SetActive(false);

		this.refreshView();
	}

    public  override void refreshView()
    {
		refreshActiveCards();
		refreshAvailableCards();
    }

	private void refreshAvailableCards()
	{
		List<string> AvailableCards = cardsModel.getAvailableCardsSprites();

		// Old clones are destroyed before new ones are made, so the grid never holds cards from an
		// earlier refresh.
		this.destroyCards();

		for (int i = 0; i < AvailableCards.Count; i++)
		{
			GameObject cardObj = (GameObject)Instantiate(this.exampleCardObject);
			// Even indexes go to the left column and odd ones to the right, two per row: index 3
			// is named 01_01 and placed at x = -100 + 200 = 100, y = 180 - 270 = -90.
			cardObj.name = (i % 2).ToString("00") + "_" + (i / 2).ToString("00");
			cardObj.transform.parent = this.exampleCardObject.transform.parent;
			cardObj.transform.localScale = Vector3.one;
			cardObj.transform.localPosition = new Vector3(LEFT_SIDE_CARD+(i % 2) * CARDS_COLLUMN_CARD, CARDS_TOP_POSITION - (i / 2) * CARDS_ROW_SPACE, -1.0f);	

			// The template's first child must carry the UISlicedSprite that shows the card face.
			cardObj.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = AvailableCards[i];
			cardObj.SetActive(true);

			createdCards.Add(cardObj);
		}
	}



	private void refreshActiveCards()
	{
		// MaxSelectedCards is the selected count: slot N shows once the count reaches N, and the
		// third slot shows only when the count is exactly three.
		if (cardsModel.MaxSelectedCards > 0)
		{			
			firstCardSelected.spriteName = cardsModel.getActiveCardSpriteName(ElementValue.FIRST);
			firstCardActive.SetActive(true);

			if (cardsModel.MaxSelectedCards >= 2)
			{				
				secondCardSelected.spriteName = cardsModel.getActiveCardSpriteName(ElementValue.SECOND);
				secondCardActive.SetActive(true);
			}
			else
			{				
				secondCardActive.SetActive(false);
			}

			if (cardsModel.MaxSelectedCards == 3)
			{				
				thirdCardSelected.spriteName = cardsModel.getActiveCardSpriteName(ElementValue.THIRD);
				thirdCardActive.SetActive(true);
			}
			else
			{				
				thirdCardActive.SetActive(false);
			}
		}
		else
		{			
			firstCardActive.SetActive(false);
			secondCardActive.SetActive(false);
			thirdCardActive.SetActive(false);
		}
	}


}
