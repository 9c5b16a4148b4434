/*
 * When the player enters, this registers the checkpoint. It can set the respawn point and start an
 * asynchronous player-data save, then marks itself as the current checkpoint with the checkpoints
 * manager and switches itself off.
 */
using UnityEngine;

public class Checkpoint : MapTrigger
{
    [SerializeField]
    Transform respawnPoint;

    [SerializeField]
    bool respawnWhenDead = true;

    [SerializeField]
    bool savePlayerData = true;

    protected override void playerEntered(GameObject _player)
    {
        Debug.Log("Checkpoint: " + gameObject.name);
        setupCheckpoint();
    }

    void setupCheckpoint()
    {
        if (respawnWhenDead)
        {
            setRespawnPoint();
        }
        if (savePlayerData)
        {
            PlayerData.Instance.saveDataAsynchronously();
        }
        setAsCurrentCheckpoint();
        // Turning off the collider and reporting here stops later entries from repeating the save
        // and the respawn setup.
        deactivate();
    }

    void setRespawnPoint()
    {
        if (respawnPoint != null)
        {
            GameMaster.Instance.RespawnManager.setRespawnPoint(respawnPoint);
        }
        else
        {
            GameMaster.Instance.RespawnManager.setRespawnPoint(this.gameObject.transform);
        }
    }

    void setAsCurrentCheckpoint()
    {
        GameMaster.Instance.CheckpointsManager.setCurrentCheckpoint(this);
    }
}
