/*
 * Holds the spell and card slot components and rebuilds their slots when the view opens their
 * node; spell slots reset their page first.
 */
using UnityEngine;

public class SpellsCardModel : Model
{
    [SerializeField]
    private SpellSlots spellsSlot;

    [SerializeField]
    private CardSlots cardsSlot;

    [SerializeField]
    public override void initialize()
    {
        base.initialize();
    }

    public void SetupCardsNode()
    {
        cardsSlot.setupSlots();
    }

    public void SetupSpellsNode()
    {
        spellsSlot.resetPage();
        spellsSlot.setupSlots();
    }
}
