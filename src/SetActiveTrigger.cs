using UnityEngine;

/// <summary>
/// When the player enters, raises the base action, activates each listed object, then deactivates
/// the second list, so an object in both lists ends up inactive. Exit only raises the exited
/// action.
/// </summary>
public class SetActiveTrigger : MapTrigger
{
    [SerializeField]
    GameObject[] toActivate = new GameObject[0];

    [SerializeField]
    GameObject[] toDeactivate = new GameObject[0];

    protected override void playerEntered(GameObject _player)
    {
        base.playerEntered(_player);

        foreach(GameObject go in toActivate)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in toDeactivate)
        {
            go.SetActive(false);
        }
    }

    protected override void playerExited(GameObject _player)
    {
        base.playerExited(_player);
    }
}
