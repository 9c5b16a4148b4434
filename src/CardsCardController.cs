using UnityEngine;

public class CardsCardController : Controller
{
	/**
	 * Card model instance.
	 */
	private CardsCardModel cardsCardModel;

	/*==============================================================================================
	PUBLIC
	==============================================================================================*/	
	/**
	 * When gameObject is disable, CardsView will be destroy.
	 */
	private void OnDisable()
	{
		((CardsCardView)view).destroyCards();
	}
	
	/**
	 * Controller will be enable.
	 */
	private void OnEnable()
	{
		//Initialize Model and View
		setupModelAndView();
		
		//Initialize MVC components
		model.initialize();

		// The select and navigation handlers below depend on this cached model, so they must not
		// run before OnEnable.
		cardsCardModel = (CardsCardModel) model;
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/	
	/**
	 * First card method will be called when first card is selected.
	 */
	private void firstCard()
	{	
		cardsCardModel.selectCard(ElementValue.FIRST);
	}

	/**
	 * Second card method will be called when second card is selected.
	 */
	private void secondCard()
	{
		cardsCardModel.selectCard(ElementValue.SECOND);
	}

	/**
	 * Third card method will be called when third card is selected.
	 */
	private void thirdCard()
	{
		cardsCardModel.selectCard(ElementValue.THIRD);
	}

	/**
	 * Next maximized card.
	 */
	private void nextCard()
	{
		// Next, previous and close act only on the maximized card.
		cardsCardModel.nextMaximizedCard();
	}

	/**
	 * Previous maximized card.
	 */
	private void previousCard()
	{
		cardsCardModel.previousMaximizedCard();
	}
	
	/**
	 * Close maximized card.
	 */
	private void maximizedCardClosed()
	{
		cardsCardModel.closeMaximizedCard();
	}
}
