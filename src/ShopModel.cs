/*
 * Keeps the world-map shop definition being shown, if any, and pushes gold changes to the view
 * while enabled.
 */
using UnityEngine;

public class ShopModel : Model
{
    private ShopDefinitions currentDefinition;

    public ShopDefinitions CurrentDefinition { get { return currentDefinition; } set { currentDefinition = value; } }

    public override void initialize()
    {
        base.initialize();
    }

    public void SetDefinition(ShopDefinitions definition)
    {
        this.currentDefinition = definition;
    }

    public void saveData()
    {
        PlayerData.Instance.saveData();
        if (currentDefinition != null)
        {
            // Passing the definition to itself keeps its list and only saves and rechecks
            // emptiness. Clearing it afterwards makes the next opening a storyboard shop unless
            // SetDefinition is called again.
            currentDefinition.UpdateShopState(currentDefinition);
            currentDefinition = null;
        }
    }

    private void goldChanged(int _gold)
    {
        ((ShopView)view).setGold(_gold);
    }

    void OnEnable()
    {
        PlayerData.Instance.OnGoldChanged += goldChanged;
    }

    void OnDisable()
    {
        PlayerData.Instance.OnGoldChanged -= goldChanged;
    }
}
