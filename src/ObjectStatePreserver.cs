/*
 * Remembers, for each scene object, whether it was enabled, disabled or destroyed. The state is
 * stored as an int under a key built from the scene index, the object name, and either a numbered
 * id or the object's position. The enable, disable and destroy callbacks record the new state in
 * memory and register this component with the respawn manager, which can later call saveState.
 * Start and OnLevelWasLoaded read a stored value back only when the level has been played before.
 * Restarting the level deletes the key, along with any ShopDefinitions state on this object or a
 * child.
 */
using UnityEngine;

public class ObjectStatePreserver : MonoBehaviour
{
	public enum ObjectState { Disabled, Enabled, Destroyed, NotSet }
	
	public void setState(ObjectState _state)
	{
		// Kept only in memory until saveState writes it under the hash.
		presaveState = (int)_state;
		
		GameMaster.Instance.RespawnManager.addObjectToSave(this);
	}
	
	public void saveState()
	{
		StoredData.SaveIntValue(hash,presaveState);
	}
	
	public void removeSavedState()
	{
		StoredData.RemoveKey(hash);

		ShopDefinitions shopDefinitions = GetComponent<ShopDefinitions>();
		if (null == shopDefinitions)
		{
			// Falls back to a child so shop state stored lower in the hierarchy is also cleared.
			shopDefinitions = GetComponentInChildren<ShopDefinitions>();
		}

		if (null != shopDefinitions)
		{
			shopDefinitions.removeSavedState();
		}
	}
	
	public void loadState()
	{
		int loadedState = StoredData.LoadIntValue(hash);
		// Stored ints follow the enum order: Disabled 0, Enabled 1, Destroyed 2, NotSet 3. NotSet
		// and any unknown value leave the object as it is.
		switch(loadedState)
		{
		case (int)ObjectState.Enabled:
			gameObject.SetActive(true);
			break;
		case (int)ObjectState.Disabled:
			gameObject.SetActive(false);
			break;
		case (int)ObjectState.Destroyed:
			Destroy(gameObject);
			// Returns early so presaveState is not updated on an object that is being destroyed.
			return;
		default:
			break;
		}
		
		presaveState = loadedState;
	}
	
	private string getHashValue()
	{
		if (moveable)
		{
			// Moveable objects change position, so they use a three-digit id instead. For example,
			// scene 4, object "Crate", id 7 gives "4_Crate_Moveable_007". Fixed objects use their
			// position text.
			return string.Format("{0}_{1}_Moveable_{2:000}", Application.loadedLevel.ToString(), gameObject.name, moveableId);
		}
		else
		{
			return string.Format("{0}_{1}_{2}", Application.loadedLevel.ToString(), gameObject.name, transform.position.ToString());
		}
	}
	
	/// <summary>
	/// Null until Start or OnLevelWasLoaded computes it.
	/// </summary>
	private string hash;
	private int presaveState;
	[SerializeField]
	private bool moveable;
	[Range(0, 999)]
	[SerializeField]
	private int moveableId;
	[SerializeField]
	private ObjectState initialState = ObjectState.NotSet;

	private void OnEnable()
	{
		setState(ObjectState.Enabled);
	}

	private void OnDisable()
	{
		// Skips recording while the level reloads, so objects torn down by a reload are not saved
		// as disabled.
		if (!GameMaster.Instance.LevelReloading)
		{
			setState(ObjectState.Disabled);
		}
	}

	void OnDestroy ()
	{
		// A restart records NotSet and deletes the stored key, so the level starts again from
		// scene defaults.
		if (GameMaster.Instance.IsRestartingLevel)
		{
			setState(ObjectState.NotSet);
			removeSavedState();
		}
		else if (!GameMaster.Instance.LevelReloading)
		{
			setState(ObjectState.Destroyed);
		}
	}
	
	public void Start()
	{
		hash = getHashValue();
		if(StoredData.HasKey(hash))
		{
			// Restores the stored state only if it is not NotSet and the level was played before.
			// Otherwise the current active flag is saved as the baseline.
			if (StoredData.LoadIntValue(hash) != (int)ObjectState.NotSet && GameSavedData.HasLevelBeenAlreadyPlayed())
			{
				loadState();
				return;
			}
		}

		presaveState = gameObject.activeSelf ? (int)ObjectState.Enabled : (int)ObjectState.Disabled;

		saveState();
	}

	private void OnLevelWasLoaded (int levelId)
	{
		hash = getHashValue();
		if(StoredData.HasKey(hash))
		{
			if (StoredData.LoadIntValue(hash) != (int)ObjectState.NotSet && GameSavedData.HasLevelBeenAlreadyPlayed())
			{
				return;
			}
		}

		// Applies the inspector's initialState only when no usable stored state exists. NotSet
		// leaves the object untouched.
		switch(initialState)
		{
		case ObjectState.Enabled:
			gameObject.SetActive(true);
			break;
		case ObjectState.Disabled:
			gameObject.SetActive(false);
			break;
		case ObjectState.Destroyed:
			Destroy(gameObject);
			return;
		default:
			break;
		}
	}
}
