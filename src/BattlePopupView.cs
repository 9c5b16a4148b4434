using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// View for <see cref="BattlePopupController"/>.
/// </summary>
public class BattlePopupView : View
{
    [SerializeField]
    private UILabel successRate;

    /// <summary>
    /// The mage field.
    /// </summary>
    [SerializeField]
    private GameObject mageField;

    /// <summary>
    /// The mage level.
    /// </summary>
    [SerializeField]
    private UILabel mageLevel;

    /// <summary>
    /// The mage sprite.
    /// </summary>
    [SerializeField]
    private UISprite mageSprite;

    /// <summary>
    /// The retreat button.
    /// </summary>
    [SerializeField]
    private GameObject retreatButton;

    /// <summary>
    /// The unit slot objects.
    /// </summary>
    [SerializeField]
    private List<GameObject> unitSlots = new List<GameObject>();

    /// <summary>
    /// The unit stacks.
    /// </summary>
    [SerializeField]
    private List<UILabel> unitStack = new List<UILabel>();

    /// <summary>
    /// The unit sprites.
    /// </summary>
    [SerializeField]
    private List<UISprite> unitSprite = new List<UISprite>();

    /// <summary>
    /// Hide retreat button.
    /// </summary>
    public void hideRetreat()
    {
        this.retreatButton.SetActive(false);
    }

    /// <summary>
    /// Implementation of <see cref="View.initializeView"/>.
    /// </summary>
    public override void initializeView()
    {
        this.mageField.SetActive(false);
        this.retreatButton.SetActive(true);
    }  

    /// <summary>
    /// Shows the mage.
    /// </summary>
    /// <param name="_spriteName">Name of the sprite.</param>
    /// <param name="_level">Mage level.</param>
    public void showMage(string _spriteName, int _level)
    {
        this.mageLevel.text = _level.ToString();
        this.mageSprite.spriteName = _spriteName;
        this.mageField.SetActive(true);
    }

    /// <summary>
    /// Sets the success rate text.
    /// </summary>
    /// <param name="_successRate">Sucess rate.</param>
    public void setSuccessRate(string _successRate)
    {
        this.successRate.text = _successRate;
    }

    /// <summary>
    /// Sets the unit data.
    /// </summary>
    /// <param name="entities">Units in battle.</param>
    public void setUnitData(List<UnitsPropertiesNPC> entities)
    {
        // Only three enemy stacks are shown; any beyond the first three are left out.
        int count = entities.Count > 3 ? 3: entities.Count;
        // set units             
        for (int i = 0; i < count; ++i)
        {
            this.unitSprite[i].spriteName= UnitSettings.Instance.getUnitProperties(entities[i].UnitType.ToString()).NguiSpriteName;
            this.unitStack[i].text = entities[i].StackedUnits.ToString();
            this.unitSlots[i].SetActive(true);
        }

        // hide other units
        for (int i = entities.Count; i < this.unitSlots.Count ; i++)
        {
            this.unitSlots[i].SetActive(false);            
        }
    }
}
