/*
 * Records across sessions that a trigger was used, with a key built from the loaded level index,
 * the object name and the position at Start. Start calls the setAsUsed hook when the key holds 1
 * and the level has been played before. Subclasses store the key with saveAsUsed. Destroying the
 * object during a level restart deletes the key.
 */
using UnityEngine;

public class PreservedTrigger : MapTrigger
{
    private string hash;

    protected void saveAsUsed()
    {
        StoredData.SaveIntValue(hash, 1);
    }

    protected virtual void setAsUsed()
    {

    }

    void Start()
    {
        hash = getHashValue();
        if (StoredData.HasKey(hash))
        {
            if (StoredData.LoadIntValue(hash) == 1 && GameSavedData.HasLevelBeenAlreadyPlayed())
            {
                setAsUsed();
            }
        }
    }

    string getHashValue()
    {
        return Application.loadedLevel.ToString() + "_" + this.gameObject.name + "_" + this.transform.position.ToString();
    }

    void OnDestroy()
    {
        if (GameMaster.Instance.IsRestartingLevel)
        {
            removeSavedState();
        }
    }

    void removeSavedState()
    {
        StoredData.RemoveKey(hash);
    }
}
