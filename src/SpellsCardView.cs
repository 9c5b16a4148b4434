/*
 * Switches the spells tab between a spells node and a cards node, asking the model to rebuild the
 * slots of whichever node opens. It also shows the hero's HP and mana.
 */
using UnityEngine;

public class SpellsCardView : View
{
    [SerializeField] private GameObject spellsNode;
    [SerializeField] private GameObject cardsNode;
    [SerializeField] private GameObject spellNext;
    [SerializeField] private GameObject spellPrev;
	
    [SerializeField] private UILabel hpLabel;
    [SerializeField] private UILabel manaLabel;

    private SpellsCardModel spellModel;

    public override void initializeView()
    {
        spellModel = (SpellsCardModel)this.model;
        refreshView();
    }

    public void SetupLabels()
    {
        // Same derivation as the hero tab: HP comes from the health level and mana from the magic
        // level, both through LevelUpSettings.
        hpLabel.text = LevelUpSettings.Instance.getHP(PlayerData.Instance.Stats.HealthLevel).ToString();
        manaLabel.text = LevelUpSettings.Instance.getMP(PlayerData.Instance.Stats.MagicLevel).ToString();
    }

    public void ShowCardsNode()
    {
        // A node that is already open returns early, so its slots are not rebuilt.
        if (cardsNode.activeSelf)
            return;

        spellNext.SetActive(false);
        spellPrev.SetActive(false);
        spellsNode.SetActive(false);
        cardsNode.SetActive(true);

        spellModel.SetupCardsNode();
	}

	public void ShowSpellsNode()
    {

        if (spellsNode.activeSelf)
            return;

        spellsNode.SetActive(true);
        cardsNode.SetActive(false);

        spellModel.SetupSpellsNode();
	}
}
