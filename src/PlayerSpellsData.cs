using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager and wrapper class for player spells management and storage, exposing load & save capabilities
/// </summary>
[System.Serializable]
public class PlayerSpellsData : IStoreable
{

    #region Public Fields and Properties

    /// <summary>
    /// Event raised when a new spell is added to the player spellbook
    /// </summary>
    public System.Action<string> OnSpellAdded;

    /// <summary>
    /// Accessor for the player list of spells
    /// </summary>
    public List<string> PlayerSpells
    {
        get
        {
            return spells;
        }
    }

    /// <summary>
    /// Accessor for the current amount of unlocked spells the player has
    /// </summary>
    public int AvailableSpells
    {
        get
        {
            return spells.Count;
        }
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// List of the names of all the spells the player has
    /// </summary>
    [SerializeField]
    private List<string> spells = new List<string>();

    #endregion

    #region IStoreable Interface Implementation

    /// <summary>
    /// For the level store copy, just call the Load routine
    /// </summary>
    public void loadDefaultData()
    {
        // The level-start default for spells is just the regular saved spellbook of the current
        // level's character, so this reuses loadData rather than keeping separate defaults.
        loadData();
    }

    /// <summary>
    /// Load from memory the player spell information
    /// </summary>
    public void loadData()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        // The stored count decides how many spell keys are read. A count of zero leaves the
        // spellbook empty after the Clear below.
        int availableSpells = StoredData.LoadIntValue(prefix + "_PlayerSpells_AvailableSpells");
        spells.Clear();
        for (int i = 0; i < availableSpells; i++)
        {
            // Spell keys are numbered from 1 with at least two digits, so the first spell is
            // "Paladin_PlayerSpells_Spell_01" for a Paladin. Past 99 the number simply widens
            // ("100"), and keys stay unique.
            spells.Add(StoredData.LoadStringValue(prefix + "_PlayerSpells_Spell_" + (i + 1).ToString("00")));
        }
    }

    /// <summary>
    /// Save the player list of spells to memory
    /// </summary>
    public void saveData()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        // The count is written first and bounds every later read. Spell keys left over from a
        // longer, older list are never removed, but they are ignored because reads stop at this
        // count.
        StoredData.SaveIntValue(prefix + "_PlayerSpells_AvailableSpells", spells.Count);
        for (int i = 0; i < spells.Count; i++)
        {
            StoredData.SaveStringValue(prefix + "_PlayerSpells_Spell_" + (i + 1).ToString("00"), spells[i]);
        }
    }

    /// <summary>
    /// Save a copy of the data for restoring at levels restart
    /// </summary>
    public void saveLevelStartDataCopy()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        // The copy uses the same key layout as saveData behind the "Copy000Of_" prefix, so the
        // regular save and the restart copy never overwrite each other.
        StoredData.SaveIntValue(CopyPrefix() + prefix + "_PlayerSpells_AvailableSpells", spells.Count);
        for (int i = 0; i < spells.Count; i++)
        {
            StoredData.SaveStringValue(
                CopyPrefix() + prefix + "_PlayerSpells_Spell_" + (i + 1).ToString("00"), spells[i]
            );
        }
    }

    /// <summary>
    /// Load a copy of the data for restoring at levels restart
    /// </summary>
    public void loadLevelStartDataCopy()
    {
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();
        int availableSpells = StoredData.LoadIntValue(CopyPrefix() + prefix + "_PlayerSpells_AvailableSpells");
        // Clearing before the reads makes the restored list exactly the copy, with no spells
        // carried over from the current session.
        spells.Clear();
        for (int i = 0; i < availableSpells; i++)
        {
            spells.Add(
                StoredData.LoadStringValue(
                    CopyPrefix() + prefix + "_PlayerSpells_Spell_" + (i + 1).ToString("00")
                )
            );
        }

    }

    #endregion

    /// <summary>
    /// Add a spell to the player spell list
    /// </summary>
    /// <param name="spellName">The spell to be added</param>
    /// <returns>True if the spell was added and False if not</returns>
    public bool AddSpell(string spellName)
    {
        bool spellAdded = false;
        // Duplicates are ignored and raise no event, so listeners only hear about spells that are
        // really new.
        if (!spells.Contains(spellName))
        {
            spells.Add(spellName);
            spellAdded = true;
            NotifySpellAdded(spellName);
        }
        return spellAdded;
    }

    /// <summary>
    /// Add the new spells that are unlocked at the player's current level
    /// </summary>
    /// <param name="_magicLevel">The player magic level to check for unlocked spells</param>
    /// <param name="_defenseLevel">The player defense level to check for unlocked spells</param>
    public void AddLevelSpells(int _magicLevel, int _defenseLevel)
    {
        // gets player character type (name as string for easy conversion later)
        string prefix = GameMaster.Instance.GetPlayerCharacterTypeForLevel().ToString();

        // gets the spells lists for this character based on the player's current magic and defense levels
        List<string> offenceSpells = LevelUpSettings.Instance.GetOffenceSpells(prefix, _magicLevel);
        // Both lists are looked up by the character name and the levels passed in by the caller.
        List<string> defenceSpells = LevelUpSettings.Instance.GetDefenseSpells(prefix, _defenseLevel);

        // add new spells to book, alternating one offence spell and one defence spell per round
        // until one of the lists gets exhausted, then just finish off the remaining spells of the other list
        int maxSpells = offenceSpells.Count > defenceSpells.Count ? offenceSpells.Count : defenceSpells.Count;
        // The interleave order gives, for offence [A,B,C] and defence [X], the sequence A, X, B,
        // C. Spells already in the book are skipped by AddSpell.
        for (int i = 0; i < maxSpells; i++)
        {
            if (i < offenceSpells.Count)
            {
                AddSpell(offenceSpells[i]);
            }
            if( i < defenceSpells.Count)
            {
                AddSpell(defenceSpells[i]); 
            }

        }
    }

    /// <summary>
    /// Notify whoever is listening for changes in the player spell book
    /// </summary>
    private void NotifySpellAdded(string spellName)
    {
        // With no subscribers the delegate is null, so the check avoids invoking it.
        if (OnSpellAdded != null)
        {
            OnSpellAdded(spellName);
        }
    }

    /// <summary>
    /// Helper function to build the string prefix used when storing the copy of the level start level
    /// copy to then be used on mission data or battle resume
    /// </summary>
    /// <param name="copyId">The number identifying which copy it is</param>
    /// <returns></returns>
    private static string CopyPrefix(int copyId = 0)
    {
        // copyId 0 gives "Copy000Of_" and 7 gives "Copy007Of_". The three-digit padding keeps the
        // prefix a fixed width up to 999.
        return string.Format("Copy{0:000}Of_", copyId);
    }

}
