/*
 * Deactivates its game object in Awake depending on a stored setting. The key's enum name is the
 * storage key, and the key counts as present only when it is stored with the value 1. The action
 * runs when that presence equals actionIfKeyPresent. Unity calls Awake only on active objects, so
 * the object has to start active in the scene.
 */
using UnityEngine;

public class SettingDependentState : MonoBehaviour
{
    public enum Key
    {
        USE_FREE_CAMERA = 0
    }

    public enum Action
    {
        LEAVE_ACTIVE = 0,
        DEACTIVATE_ON_AWAKE = 1,
    }

    [Header("Aby skrypt dzialal poprawnie, obiekt musi byc ustawiony jako aktywny na scenie.")]
    [SerializeField]
    private Key keyToCheck;
    [SerializeField]
    private Action actionToTake;
    [SerializeField, Tooltip("On - podejmie akcje, jesli klucz jest zapisany w ustawieniach. Off - podejmie akcje, jesli klucz NIE jest zapisany w ustawieniach")]
    private bool actionIfKeyPresent = true;

    private void Awake()
    {
        bool keyPresent = false;

        if (StoredData.HasKey(keyToCheck.ToString()))
        {
            if (StoredData.LoadIntValue(keyToCheck.ToString()) == 1)
            {
                keyPresent = true;
            }
        }

        // Trace: with actionIfKeyPresent off and no stored key, false equals false, so the action
        // runs.
        if (keyPresent == actionIfKeyPresent)
        {
            TakeAction();
        }
    }

    private void TakeAction()
    {
        // LEAVE_ACTIVE has no case, so it does nothing.
        switch (actionToTake)
        {
            case Action.DEACTIVATE_ON_AWAKE:
                this.gameObject.SetActive(false);
                break;
        }
    }
}
