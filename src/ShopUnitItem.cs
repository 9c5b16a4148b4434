/*
 * Shows a unit button only for units suited to the player and has its parent UIGrid reposition
 * once per batch.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class ShopUnitItem : MonoBehaviour
{
    public UILabel stockLabel;
    public UILabel priceLabel;
    public BoardEntityType Entity = BoardEntityType.Crossbowman;
    /// <summary>
    /// Static and shared by every item: each Awake resets it, and the first Start after that sets
    /// it.
    /// </summary>
    private static bool gridUpdated = false;

    public void Awake()
    {
        gridUpdated = false;
        if (!GameMaster.Instance.IsUnitAdequateForPlayer(Entity))
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    public void Start()
    {
        if (!gridUpdated)
        {
            gridUpdated = true;
            transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    
}
