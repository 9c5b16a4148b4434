/*
 * Stores one slot of the player's army: a BoardEntityType and how many units are stacked in it,
 * addressed by an index. It saves and loads itself through StoredData under keys built from the
 * player character type and the one-based slot number. It can also save and load a separate
 * level-start copy under keys with a Copy prefix. Lowering the stack count logs the call stack.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class UnitStackedData : IIndexedObject, IStoreable, INamedObject
{
    public int StackedUnits
    {
        get
        {
            return stackedUnits;
        }

        set
        {
            // Only decreases are logged; raising the count or setting the same value is silent.
            if (stackedUnits > value)
            {
                string stackTrace = StackTraceUtility.ExtractStackTrace();
                Debug.Log("Stack for " + type.ToString() + " changed by: \n" + stackTrace);
            }

            stackedUnits = value;

        }
    }

    [SerializeField]
    private BoardEntityType type;
    [SerializeField]
    private int stackedUnits;

    /// <summary>
    /// Not serialized, so it must be set through a constructor or through Index after Unity
    /// deserializes the object.
    /// </summary>
    private int index;

    public UnitStackedData(int _idx)
    {   
        index = _idx;
    }

    public UnitStackedData(int _idx, string _name, int _stackedValue = 1)
        : this(_idx)
    {
        // Enum.Parse is case-sensitive here and throws for a name that is not a BoardEntityType
        // member.
        type = (BoardEntityType)Enum.Parse(typeof(BoardEntityType), _name);
        stackedUnits = _stackedValue;
    }

    #region IStoreable Implementation

    public void loadDefaultData()
    {
    }

    public void loadData(){
		string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        
        // Keys use index+1 padded to two digits, so index 0 reads _PlayerUnits_Unit_01 and index 9
        // reads _PlayerUnits_Unit_10. The stored name is parsed back with Enum.Parse, so a missing
        // or unknown name throws.
        type = (BoardEntityType)Enum.Parse(typeof(BoardEntityType), StoredData.LoadStringValue(prefix + "_PlayerUnits_Unit_" + (index + 1).ToString("00")));
        stackedUnits = StoredData.LoadIntValue(prefix + "_PlayerUnits_UnitStacked_" + (index + 1).ToString("00"));        
    }
    public void saveData(){
		string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        
        StoredData.SaveStringValue(prefix + "_PlayerUnits_Unit_" + (index + 1).ToString("00"), type.ToString());
        StoredData.SaveIntValue(prefix + "_PlayerUnits_UnitStacked_" + (index + 1).ToString("00"), stackedUnits);
    }

    public void saveLevelStartDataCopy()
    {
        string copyPrefix = CopyPrefix();
        // Uses the same keys as saveData with the copy prefix in front, for example Copy000Of_
        // followed by the character type, so the copy never overwrites the live save.
        string prefix = copyPrefix + GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();

        StoredData.SaveStringValue(prefix + "_PlayerUnits_Unit_" + (index + 1).ToString("00"), type.ToString());
        StoredData.SaveIntValue(prefix + "_PlayerUnits_UnitStacked_" + (index + 1).ToString("00"), stackedUnits);        
    }

    public void loadLevelStartDataCopy()
    {
        string copyPrefix = CopyPrefix();
        string prefix = copyPrefix + GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();

        type = (BoardEntityType)Enum.Parse(typeof(BoardEntityType), StoredData.LoadStringValue(prefix + "_PlayerUnits_Unit_" + (index + 1).ToString("00")));
        stackedUnits = StoredData.LoadIntValue(prefix + "_PlayerUnits_UnitStacked_" + (index + 1).ToString("00"));   
    }


    #endregion

    #region IIndexedObject Implementation

    public int Index
    {
        get{ return index;}
        set{ index = value;}
    }

    #endregion

    #region INamedObject Implementation

    public string Name
    {
        get{return type.ToString();}
        set { type = (BoardEntityType)Enum.Parse(typeof(BoardEntityType), value);}
    }

    #endregion

    private static string CopyPrefix(int copyId = 0)
    {
        // Pads copyId to three digits: 0 gives Copy000Of_ and 7 gives Copy007Of_.
        return string.Format("Copy{0:000}Of_", copyId);
    }
}
