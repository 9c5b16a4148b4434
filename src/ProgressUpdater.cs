/*
 * Activates the quest object that matches the saved progress for a quest tag, and can move it to
 * the player first.
 */
using UnityEngine;

public class ProgressUpdater : MonoBehaviour {

    [SerializeField]
    private string questTag;

    [SerializeField]
    private GameObject[] progressObjects;

    [SerializeField]
    private bool placeToPlayerAfterActivation = true;

    public void UpdateProgress()
    {
        // For tag "Forest" it reads "QUEST_Forest"; with no key, progress is 0, so the first
        // object is used.
        string storedKey = string.Format("QUEST_{0}", questTag);

        int progress = 0;
        if (StoredData.HasKey(storedKey))
        {
            progress = StoredData.LoadIntValue(storedKey);
        }
        // A stored 2 activates progressObjects[2]; progress at or past the array length activates
        // nothing.
        if (progress < progressObjects.Length)
        {
            if (placeToPlayerAfterActivation)
            {
                progressObjects[progress].transform.position = GameMaster.Instance.Player.transform.position;
            }
            progressObjects[progress].SetActive(true);
        }
    }
}
