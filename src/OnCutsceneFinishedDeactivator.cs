/*
 * Hooks CutscenePlayer.OnStop in Awake and unhooks it on destroy. When the cutscene stops, it
 * deactivates the listed objects, activates the others, and can save player data asynchronously.
 */
using UnityEngine;

[RequireComponent(typeof(CutscenePlayer))]
public class OnCutsceneFinishedDeactivator : MonoBehaviour
{
    CutscenePlayer cutscenePlayer = null;
    [SerializeField] GameObject[] objectsToDeactivate = new GameObject[0];
    [SerializeField] GameObject[] objectsToActivate = new GameObject[0];
    [SerializeField] bool savePlayerData = true;

    void Awake()
    {
        cutscenePlayer = GetComponent<CutscenePlayer>();
        // OnStop is raised inside Stop before progress updaters run, so these changes happen
        // first.
        cutscenePlayer.OnStop += DeactivateObjects;
    }

    void DeactivateObjects()
    {
        foreach(GameObject objectToDeactivate in objectsToDeactivate)
        {
            objectToDeactivate.SetActive(false);
        }
        // Activation runs after deactivation, so an object in both arrays ends up active.
        foreach(GameObject objectToActivate in objectsToActivate)
        {
            objectToActivate.SetActive(true);
        }
        if(savePlayerData)
        {
            PlayerData.Instance.saveDataAsynchronously();
        }
    }

    void OnDestroy()
    {
        if(null != cutscenePlayer)
        {
            cutscenePlayer.OnStop -= DeactivateObjects;
        }
    }
}
