/*
 * Singleton that spawns or reuses the Cedric follower beside the player and records in stored data
 * that he follows. He is respawned after each campaign level load and forgotten when the level
 * restarts.
 */
using UnityEngine;
using UnityExtentions;

public class FollowingCharacterFactory : MonoBehaviour
{
    [Header("Podac nazwy prefabow znajdujacych sie w:")]
    [Header("Resources/Characters/Followers")]
    public string cedricPrefabName;

    /// <summary>
    /// Saved as 1 while Cedric follows; respawn needs the key present with the value 1.
    /// </summary>
    private readonly string CedricFollowerKey = "CedricIsFollowing";

    private static FollowingCharacterFactory _Instance = null;

    public static FollowingCharacterFactory Instance
    {
        get
        {
            return _Instance;
        }
    }

    public void CreateCedric()
    {
        // Reuses any FollowingCharacterAttribute already in the scene before loading the prefab
        // named by cedricPrefabName.
        FollowingCharacterAttribute cedric = FindObjectOfType<FollowingCharacterAttribute>();
        if (null == cedric)
        {
            cedric =
                ((GameObject)Instantiate(Resources.Load("Characters/Followers/" + cedricPrefabName))).GetComponent<FollowingCharacterAttribute>();
        }
        // Places him FollowOffset back and FollowOffset to the right of the player; an offset of 2
        // puts him 2 units behind and 2 to the right.
        cedric.transform.position = GameMaster.Instance.Player.transform.position - GameMaster.Instance.Player.transform.forward * cedric.FollowOffset + GameMaster.Instance.Player.transform.right * cedric.FollowOffset;
        cedric.activate();
        StoredData.SaveIntValue(CedricFollowerKey, 1);
    }

    /// <summary>
    /// A duplicate destroys its object and leaves the instance and the restart subscription untouched.
    /// </summary>
    private void Awake()
    {
        if (_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _Instance = this;
        // Clearing the flag on restart stops Cedric from being respawned after the reload.
        GameMaster.Instance.OnLevelRestart += () =>
        {
            StoredData.RemoveKey(CedricFollowerKey);
        };
    }

    private void OnLevelWasLoaded(int levelId)
    {
        if (GameMaster.Instance.IsCurrentlyACampaignLevel())
        {
            // Spawning is deferred by 0.1 seconds through the Delay extension instead of running
            // inside the load callback.
            this.Delay(SpawnStoredFollowers, 0.1f);
        }
    }

    private void SpawnStoredFollowers()
    {
        if (StoredData.HasKey(CedricFollowerKey) && StoredData.LoadIntValue(CedricFollowerKey) == 1)
        {
            CreateCedric();
        }
    }
}
