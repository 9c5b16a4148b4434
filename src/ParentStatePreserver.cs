/*
 * Stores a "done" flag (value 1) for a parent object under a key built from the scene index, the
 * object name and its position. On a later play of the level it turns the collider off and reruns
 * Start on inactive child preservers so they apply their saved states. SetDisabledState writes the
 * flag and saves player data. Destroying the object during a level restart deletes the flag.
 */
using System;
using UnityEngine;

public class ParentStatePreserver : MonoBehaviour
{
    #region Fields
    private string hash = string.Empty;
    public ObjectStatePreserver[] childStatesObjects;
    #endregion

    private void Start()
    {
        hash = getHashValue();
        // All three conditions are required: the key exists, its value is 1, and the level has
        // been played before.
        if (StoredData.HasKey(hash) && 
            StoredData.LoadIntValue(hash) == 1 && GameSavedData.HasLevelBeenAlreadyPlayed())
        {
            if (Have(collider))
            {
                collider.enabled = false;
            }

            foreach (var o in childStatesObjects)
            {
                if (o.gameObject.activeSelf)
                {
                    continue;
                }
                // Unity does not run Start on inactive objects, so it is called here so that those
                // children restore their stored state.
                o.Start();
            }
        }
    }

    public void SetDisabledState()
    {
        StoredData.SaveIntValue(hash, 1);
        PlayerData.Instance.saveData();
    }

    public void RemoveSavedState()
    {
        StoredData.RemoveKey(hash);
    }

    private string getHashValue()
    {
        return Application.loadedLevel.ToString() + "_" + gameObject.name + "_" + transform.position.ToString();
    }

    private bool Have(UnityEngine.Object o)
    {
        return null != o;
    }

    void OnDestroy()
    {
        if (GameMaster.Instance.IsRestartingLevel)
        {
            RemoveSavedState();
        }
    }
}
