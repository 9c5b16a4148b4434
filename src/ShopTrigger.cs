/*
 * When the player enters, asks the HUD to open the configured shop after a frame, then pushes the
 * player back.
 */
using UnityEngine;

public class ShopTrigger : MapTrigger
{
    [SerializeField]
    private ShopDefinitions unitsShopDefinitions;

    protected override void playerEntered(GameObject _player)
    {
        GameGUIController.Instance.HUD.OpenShopAfterFrame(unitsShopDefinitions);
        ShiftBackPlayer(_player);
    }
}
