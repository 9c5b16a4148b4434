using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager and wrapper class for player units storage, exposing load & save capabilities
/// </summary>
[System.Serializable]
public class PlayerUnitsData : IStoreable
{

    #region Public Fields and Properties

    /// <summary>
    /// Accessor for the total amount of available units the player has
    /// </summary> 
    public int TotalUnits 
    { 
        get
        {
            return units.Count;
        }
    }

    /// <summary>
    /// Accessor and setter for the list of available units the player has
    /// </summary>
    public List<UnitStackedData> Units 
    { 
        get
        {
            return units;
        }
        set
        {
            // The setter replaces the list reference itself, so the caller's list is what later
            // gets saved.
            units = value;
        }
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// List of stacked && stored data defining the available player units at that point
    /// </summary>
    [SerializeField]
    private List<UnitStackedData> units = new List<UnitStackedData>();

    #endregion

    #region IStoreable Interface Implementation

    /// <summary>
    /// No default data to load, the list starts empty
    /// </summary>
    public void loadDefaultData()
    {
    }

    /// <summary>
    /// Load from memory the player unit information
    /// </summary>
    public void loadData()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();

        // The total key decides how many stacks are rebuilt. A total of zero leaves the list empty
        // after the Clear.
        int tot = StoredData.LoadIntValue(prefix + "_PlayerUnits_Total");
        units.Clear();
        for (int i = 0; i < tot; i++)
        {
            // Each stack is created with its position in the list, then loads its own values. This
            // keeps stack i paired with what was stored for stack i.
            units.Add(new UnitStackedData(i));
            units[i].loadData();
        }
    }

    /// <summary>
    /// Save the player list of units to memory
    /// </summary>
    public void saveData()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();

        // Only the total is stored here. Each stack writes its own values, and stacks beyond this
        // total are not read back.
        StoredData.SaveIntValue(prefix + "_PlayerUnits_Total", units.Count);
        for (int i = 0; i < units.Count; i++)
        {
            units[i].saveData();
        }
    }

    /// <summary>
    /// Save a copy of the data for restoring at levels restart
    /// </summary>
    public void saveLevelStartDataCopy()
    {
        // The "Copy000Of_" prefix keeps the restart total separate from the regular total. Each
        // stack stores its own copy.
        string prefix = CopyPrefix() + GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        StoredData.SaveIntValue(prefix + "_PlayerUnits_Total", units.Count);
        for (int i = 0; i < units.Count; i++)
        {
            units[i].saveLevelStartDataCopy();
        }
    }

    /// <summary>
    /// Load a copy of the data for restoring at levels restart
    /// </summary>
    public void loadLevelStartDataCopy()
    {
        string prefix = CopyPrefix() + GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        int tot = StoredData.LoadIntValue(prefix + "_PlayerUnits_Total");
        // Clearing first makes the restored army exactly the level-start army.
        units.Clear();
        for (int i = 0; i < tot; i++)
        {
            units.Add(new UnitStackedData(i));
            units[i].loadLevelStartDataCopy();
        }
    }

    #endregion

    /// <summary>
    /// Helper function to build the string prefix used when storing the copy of the level start level
    /// copy to then be used on mission data or battle resume
    /// </summary>
    /// <param name="copyId">The number identifying which copy it is</param>
    /// <returns></returns>
    private static string CopyPrefix(int copyId = 0)
    {
        // This must produce the same prefix as the other stored classes, so a restart restores all
        // of them together.
        return string.Format("Copy{0:000}Of_", copyId);
    }
}
