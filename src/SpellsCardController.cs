/*
 * On each enable, sets up and initializes the spells tab and fills its HP and mana labels; the
 * private methods switch between the spells and cards nodes.
 */
using UnityEngine;

public class SpellsCardController : Controller
{
    private void OnEnable()
    {
        this.setupModelAndView();
        this.model.initialize();
        ((SpellsCardView)this.view).SetupLabels();
    }

    private void OnDisable()
    {

    }

    private void showCards()
    {
        ((SpellsCardView)this.view).ShowCardsNode();
    }

    private void showSpells()
    {
        ((SpellsCardView)this.view).ShowSpellsNode();
    }
}
