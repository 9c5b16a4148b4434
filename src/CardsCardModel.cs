/*
 * Tracks which card is shown enlarged and turns the selected and available card lists into sprite
 * names for the cards view. Each selection or browse step moves maximizedCard and then asks the
 * view to show it. It also passes whether that card is among the selected ones, so the view can
 * pick the add or remove button.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsCardModel : Model
{
    public int MaxSelectedCards
    {
        get { return selectedCards.Count;  }
    }


    private CardSaved maximizedCard;
    private ElementValue chosenCard = ElementValue.NONE;


	
    private List<CardSaved> selectedCards = new List<CardSaved>();
    private List<CardSaved> allCards = new List<CardSaved>();
    private List<CardSaved> availableCards = new List<CardSaved>();

    public string getActiveCardSpriteName(ElementValue _element)
    {
        // The element's numeric value indexes selectedCards; any value outside that list yields
        // the fallback sprite name "empty" instead of throwing.
        int index = (int)_element;
        if (index < 0 || index >= selectedCards.Count)
            return "empty";

        return EffectsDatabase.Instance.getCard(selectedCards[index].Name).Data.NguiSpriteName;
    }

    public List<string> getAvailableCardsSprites()
    {
        List<string> availableSprites = new List<string>();

        for (int i = 0; i < availableCards.Count; i++)
        {
            availableSprites.Add(EffectsDatabase.Instance.getCard(availableCards[i].Name).Data.NguiSpriteName);

        }

        return availableSprites;
    }

    public override void initialize()
    {
        base.initialize();
    }

    public void selectCard(ElementValue _value)
    {
        // While chosenCard holds any value other than NONE, taps are ignored and the enlarged card
        // stays as it is.
        if (chosenCard != ElementValue.NONE)
            return;

        this.maximizedCard = allCards[(int)_value];
        showCurrentCardIndexMaximized();
    }

    public void nextMaximizedCard()
    {
        // List.IndexOf gives -1 when the current card is not in allCards, so stepping forward then
        // opens index 0. Stepping past either end is ignored rather than wrapping; going back from
        // -1 gives -2 and returns.
        int index = allCards.IndexOf(maximizedCard) + 1;

        if (index >= allCards.Count)
            return;

        this.maximizedCard = allCards[index];

        showCurrentCardIndexMaximized();
    }

    public void previousMaximizedCard()
    {
        int index = allCards.IndexOf(maximizedCard) - 1;

        if (index < 0)
            return;

        this.maximizedCard = allCards[index];
        showCurrentCardIndexMaximized();
    }

    public void closeMaximizedCard()
    {
        (this.view as CardsCardView).closeMaximizedCard();
    }

    public void availableCardClicked(int _index)
    {
        if (_index < 0 || _index >= allCards.Count)
            return;
        // Grid slots count from zero, so the slot index is shifted by the selected count before
        // the lookup: with two selected cards, slot 0 opens allCards[2].
        _index += selectedCards.Count;

        this.maximizedCard = allCards[_index];

        showCurrentCardIndexMaximized();
    }

    private void showCurrentCardIndexMaximized()
    {
        (this.view as CardsCardView).showMaximizedCard(this.maximizedCard, selectedCards.Contains(maximizedCard));

    }
}
