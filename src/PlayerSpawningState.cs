/*
 * Holds a serialized spawn type for the player and an optional cutscene. PlayCutscene hides the
 * player's model and starts the cutscene, and does nothing when no cutscene is assigned.
 */
using UnityEngine;

public class PlayerSpawningState : MonoBehaviour
{   
    [SerializeField]
    private PlayerSpawningType spawnType;

    [SerializeField]
    private CutscenePlayer cutscene;

    public PlayerSpawningType SpawnType
    {
        get
        {
            return spawnType;
        }
        set
        {
            spawnType = value;
        }
    }
    
    public void PlayCutscene()
    {
        if(cutscene != null)
        {
            GameMaster.Instance.Player.HideModel();
            cutscene.Play();
        }
    }
}
