/*
 * Tracks the player's respawn point and persists its scene name and point name in StoredData. It
 * also keeps the ObjectStatePreserver objects registered since the last checkpoint. Setting a
 * point saves their state and empties the list; resetting to the checkpoint restores their state,
 * reloads player data and looks the spawn point up again. Spawn points are found by name among
 * objects tagged "Respawn", falling back to "StartPoint".
 */
using System.Collections.Generic;
using UnityEngine;

public class RespawnManager
{
    private string startPoint = "StartPoint";
    private Transform respawnPoint;
    
    public Transform RespawnPoint {
        get {
            return respawnPoint;
        }
    }
    
    private List<ObjectStatePreserver> objectsToSave = new List<ObjectStatePreserver>();
    private Transform[] respawns;

	/// <summary>
	/// Reports IDLE when there is no respawn point or the point has no PlayerSpawningState.
	/// </summary>
	public PlayerSpawningType SpawnType {
		get {
			if (null == respawnPoint) {
				return PlayerSpawningType.IDLE; 
			}
			var spawningState = respawnPoint.GetComponent<PlayerSpawningState>();
			if (null != spawningState) {
				return spawningState.SpawnType;
			}
			return PlayerSpawningType.IDLE;
		}
	}

    #region API
    
    public void setRespawnPoint(Transform _newRespawnPoint)
    {
        respawnPoint = _newRespawnPoint;
        StoredData.SaveStringValue("SpawnLevel",Application.loadedLevelName);
        StoredData.SaveStringValue("SpawnPoint",respawnPoint.name);
        saveObjectsState();

    }
    
    public void saveObjectsState()
    {        
        for (int i = 0; i < objectsToSave.Count; i++)
        {
            objectsToSave[i].saveState();
        }
        
        objectsToSave.Clear();
    }
    
    public void resetToLastCheckpoint()
    {
        for (int i = 0; i < objectsToSave.Count; i++)
        {
            objectsToSave[i].loadState();
        }
        
        objectsToSave.Clear();
        
        PlayerData.Instance.loadData();
        
        loadSpawnPoint();
    }
    
    /// <summary>
    /// Duplicates are ignored, so each object saves or restores its state once per checkpoint.
    /// </summary>
    public void addObjectToSave(ObjectStatePreserver _object)
    {
        if (!objectsToSave.Contains(_object))
        {
            objectsToSave.Add(_object);
        }
    }
    
    public void spawnPlayer()
    {
        // The stored point is resolved only when none is set yet. CreatePlayer then moves the new
        // player there through transfomPlayerTo.
        if (respawnPoint == null)
        {
            loadSpawnPoint();
        }
        GameMaster.Instance.CreatePlayer ();
    }
    
    public void transfomPlayerTo(Transform _newTransform)
    {
        GameMaster.Instance.Player.TransformTo(_newTransform);
        setRespawnPoint(_newTransform);

		// FALLING plays ELF_FALL; every other spawn type plays ELF_POP_OUT.
		GameMaster.Instance.Player.AnimationController.playAnimationOnce ((SpawnType == PlayerSpawningType.FALLING ? EntityAnimation.ELF_FALL : EntityAnimation.ELF_POP_OUT), 0f, force:false);

		// For a RISING spawn, control stays off until the animation returns to idle. The handler
		// then unsubscribes itself, so it runs only once.
		if (SpawnType == PlayerSpawningType.RISING) {
			GameMaster.Instance.DisablePlayerController(inputOnly:false);
			GameMaster.Instance.Player.AnimationController.OnReturnToIdle += ReturnToIdleHandler;
		} else if (SpawnType == PlayerSpawningType.PLAY_CUTSCENE) {
			respawnPoint.GetComponent<PlayerSpawningState> ().PlayCutscene ();
		}
    }
    
    public void ClearRespawnData()
    {
        if (StoredData.HasKey("SpawnPoint")) {
            StoredData.RemoveKey("SpawnPoint");
        }
        for (int i = 0; i < objectsToSave.Count; i++) {
            objectsToSave[i].removeSavedState();
        }
        objectsToSave.Clear();
    }

	private void ReturnToIdleHandler()
	{
		GameMaster.Instance.Player.AnimationController.OnReturnToIdle -= ReturnToIdleHandler;
		GameMaster.Instance.EnablePlayerController(withInput:true);
	}
    
    #endregion API

    #region private

    private void loadSpawnPoint()
    {
        string levelName = StoredData.LoadStringValue("SpawnLevel");
        string spawnPoint = StoredData.LoadStringValue("SpawnPoint");
        
        // A point saved in a different scene is discarded: a save made in another level always
        // spawns at StartPoint.
        if (Application.loadedLevelName != levelName)
        {
            spawnPoint = string.Empty;
        }
        
        loadRespawns();
        
        // Pending objects are dropped without restoring their state.
        objectsToSave.Clear();
        
        respawnPoint = null;
        if (spawnPoint != string.Empty)
        {
            respawnPoint = findRespawn(spawnPoint);
        }
        
        if (respawnPoint == null)
        {
            respawnPoint = findRespawn(startPoint);
        }
        
        PlayerData.Instance.AddDataIfNecessary();
    }
    
    private void loadRespawns()
    {
        respawns = new List<GameObject>(GameObject.FindGameObjectsWithTag("Respawn")).ConvertAll<Transform>(_obj => _obj.transform).ToArray();
    }
    
    /// <summary>
    /// Returns the first respawn whose name matches exactly, or null if none does; loadRespawns
    /// must have filled the array first.
    /// </summary>
    private Transform findRespawn(string _respawnPoint)
    {
		foreach (var r in respawns)
        {
            if (r.name == _respawnPoint)
            {
                return r;
            }
        }
        
        return null;
    }

    #endregion private
}
