/*
 * Wraps PlayerPrefs in static save, load and delete helpers used across the game, and detects the
 * first launch. Awake decides whether this is the first execution and marks the flag as done.
 * Start then either applies the default audio volumes or calls loadData.
 */
using UnityEngine;

public class StoredData : MonoBehaviour, IStoreable
{
    private static StoredData _instance = null;
    public static StoredData Instance
    {
        get
        {
            return _instance;
        }
    }
    public bool FirstExecution
    {
        get
        {
            return firstExecution;
        }
    }

    /// <summary>
    /// Overwritten in Awake, so the inspector value has no effect at runtime.
    /// </summary>
    [SerializeField]
    private bool firstExecution;

    [SerializeField] float defaultSoundVolume = 0.5f;
    [SerializeField] float defaultMusicVolume = 0.5f;

    #region general methods
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public static void RemoveKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void SaveFloatValue(string name, float val)
    {
        PlayerPrefs.SetFloat(name, val);
    }
    public static float LoadFloatValue(string name)
    {
        // PlayerPrefs returns 0 for a missing float or int key, so callers check HasKey when 0 is
        // also a valid stored value.
        return PlayerPrefs.GetFloat(name);
    }
    public static void SaveIntValue(string name, int val)
    {
        PlayerPrefs.SetInt(name, val);
    }
    public static int LoadIntValue(string name)
    {
        return PlayerPrefs.GetInt(name);
    }
    
    public static void SaveStringValue(string name, string val)
    {
        PlayerPrefs.SetString(name, val);
    }
    public static string LoadStringValue(string name)
    {
        return PlayerPrefs.GetString(name);
    }

    #endregion

    #region unity methods
    void Awake()
    {
        _instance = this;
        checkForFirstExecution();
    }
    void Start()
    {
        // Uses GameAudioSettings.Instance, which must already be set when Start runs on a first
        // launch.
        if (firstExecution)
            loadDefaultData();
        else
            loadData();
    }
    #endregion

    void checkForFirstExecution()
    {
        // A missing flag or a flag of 0 means a first run. The flag is written as 1 straight away,
        // so every later launch sees 1 until DeleteAll clears it.
        if (!HasKey("FirstExecution") || LoadIntValue("FirstExecution") == 0)
            firstExecution = true;
        else
            firstExecution = false;

        SaveIntValue("FirstExecution", 1);
    }

    #region IStoreable implementation

    public void loadDefaultData()
    {
        GameAudioSettings.Instance.Music.Volume = defaultMusicVolume;
        GameAudioSettings.Instance.Sound.Volume = defaultSoundVolume;
    }
    public void loadData()
    {
    }
    public void saveData()
    {
    }

    public void saveLevelStartDataCopy()
    {
    }

    public void loadLevelStartDataCopy()
    {
    }


    #endregion
}
