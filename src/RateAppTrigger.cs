using UnityEngine;

/// <summary>
/// When the player enters, raises the base entered action, then asks for an app rating if the GUI
/// controller has a rating popup.
/// </summary>
public class RateAppTrigger : MapTrigger
{
    protected override void playerEntered(GameObject _player)
    {
        base.playerEntered(_player);

        RateAppController rateAppPopup = GameGUIController.Instance.RateAppPopup;

        if(rateAppPopup != null)
        {
            rateAppPopup.AskForRating();
        }
        
    }
}
