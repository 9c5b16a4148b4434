using Weldedex.Achievements;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Manager and wrapper class for player data storage and stats management, exposing load & save capabilities
/// </summary>
[System.Serializable]
public class PlayerStats : IStoreable
{

    #region Public Fields and Properties

    /// <summary>
    /// Event raised when a new special becomes available
    /// </summary>
    public System.Action<UnitProperties> OnSpecialUnlocked;

    /// <summary>
    /// Accessor for the current player xp
    /// </summary>
    public int XP
    {
        get
        {
            return xp;
        }
        set
        {
            xp = value;
        }
    }

    /// <summary>
    /// Accessor for the current player level
    /// </summary>
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    /// <summary>
    /// Accessor for the current available stat points that the player can spend
    /// </summary>
    public int CurrentStatPoints
    {
        get
        {
            return currentStatPoints;
        }
        set
        {
            currentStatPoints = value;
        }
    }

    /// <summary>
    /// Accessor for the current gold player has
    /// </summary>
    public int Gold
    {
        get
        {
            return gold;
        }
        set
        {
            gold = value;
        }
    }

    /// <summary>
    /// Accessor for the current health level of the player character (number of extra sadsacks)
    /// </summary>
    public int HealthLevel
    {
        get
        {
            return healthLevel;
        }
        set
        {
            healthLevel = value;
        }
    }

    /// <summary>
    /// Accessor for the current leadership level of the player (initial size of stack)
    /// </summary>
    public int LeadershipLevel
    {
        get
        {
            return leadershipLevel;
        }
        set
        {
            leadershipLevel = value;
        }
    }

    /// <summary>
    /// Accessor for the attack level (number of points required unlock unit stack specials abilities)
    /// </summary>
    public int AttackLevel
    {
        get
        {
            return attackLevel;
        }
        private set
        {
            // Only increases do anything. Setting an equal or lower value changes nothing and
            // raises no event.
            if (value > attackLevel)
            {
                // Stepping through each level in turn lets a jump from 2 to 5 check levels 3, 4
                // and 5. Without this, a special whose threshold lies between the old and new
                // level would never be announced.
                for (int i = (attackLevel + 1); i <= value; i++)
                {
                    // The field must be updated before the check, because the check compares unit
                    // thresholds against AttackLevel.
                    attackLevel = i;
                    CheckIfUnitSpecialAttackHasBeenUnlocked();
                }

                // The achievement is evaluated once after the whole increase, not once per step.
                UpdateCharacterStatsAchievement();
            }
        }
    }

    /// <summary>
    /// Acessor for the defense level of the player (needed to unlock spells to the spellbook)
    /// </summary>
    public int DefenseLevel
    {
        get
        {
            return defenseLevel;
        }
        private set
        {
            // Unlike attack, any assignment here re-evaluates the achievement, even when the value
            // does not rise.
            defenseLevel = value;
            UpdateCharacterStatsAchievement();
        }
    }

    /// <summary>
    /// Accessor for the magic level (needed to get the amount of mana regenerated per turn)
    /// </summary>
    public int MagicLevel
    {
        get
        {
            return magicLevel;
        }
        private set
        {
            magicLevel = value;
            UpdateCharacterStatsAchievement();
        }
    }

    /// <summary>
    /// Enum type indicating which playable character is this
    /// </summary>
    public PlayerCharacterType CurrentCharacter
    {
        get
        {
            return character;
        }
        set
        {
            character = value;
        }
    }

    /// <summary>
    /// Accessor for the current character name
    /// </summary>
    public string CurrentCharacterName
    {
        get
        {
            return CurrentCharacter.ToString();
        }
    }
    #endregion

    #region Private Fields

    [SerializeField]
    private PlayerCharacterType character = PlayerCharacterType.Paladin;
    [SerializeField]
    private int xp;
    [SerializeField]
    private int level;
    [SerializeField]
    private int currentStatPoints;
    [SerializeField]
    private int gold;
    [SerializeField]
    private int healthLevel;
    [SerializeField]
    private int leadershipLevel;
    [SerializeField]
    private int attackLevel;
    [SerializeField]
    private int defenseLevel;
    [SerializeField]
    private int magicLevel;

    #endregion

    #region IStoreable Interface Implementation

    /// <summary>
    /// Make sure the current character is the same as that of the level
    /// </summary>
    public void loadDefaultData()
    {
        // Aligning the character with the level matters because every save and load key below
        // starts with CurrentCharacterName.
        character = GameMaster.Instance.GetPlayerCharacterTypeForLevel();
    }

    #endregion

    /// <summary>
    /// Increment one of the three abilities (magic, defense, attack)
    /// </summary>
    /// <param name="_stat">The stat to increment</param>
    public void IncrementStat(HeroCardModel.MageStat _stat)
    {
        // A point is spent only when the chosen stat is below its configured maximum. Choosing a
        // maxed stat keeps the point.
        if (currentStatPoints <= 0) return;

        switch (_stat)
        {
            case HeroCardModel.MageStat.ATTACK:
                if(AttackLevel < LevelUpSettings.Instance.MaxAttackPoints)
                {
                    // This goes through the property setter so that special unlocks and the
                    // achievement check run.
                    AttackLevel++;
                    currentStatPoints--;
                }
                break;
            case HeroCardModel.MageStat.DEFENSE:
                if (DefenseLevel < LevelUpSettings.Instance.MaxDefencePoints)
                {
                    DefenseLevel++;
                    currentStatPoints--;
                }
                break;
            case HeroCardModel.MageStat.MAGIC:
                if (MagicLevel < LevelUpSettings.Instance.MaxMagicPoints)
                {
                    MagicLevel++;
                    currentStatPoints--;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Load from player prefs the player data (level, xp, gold and stats)
    /// </summary>
    public void loadData()
    {
        // Fields are assigned directly, bypassing the setters, so loading never raises
        // special-unlocked events or touches achievements.
        gold = StoredData.LoadIntValue(CurrentCharacterName + "_Player_Gold");
        xp = StoredData.LoadIntValue(CurrentCharacterName + "_Player_XP");
        level = StoredData.LoadIntValue(CurrentCharacterName + "_Player_Level");
        currentStatPoints = StoredData.LoadIntValue(CurrentCharacterName + "_Player_StatPoints");

        healthLevel = StoredData.LoadIntValue(CurrentCharacterName + "_Player_HealthLevel");
        leadershipLevel = StoredData.LoadIntValue(CurrentCharacterName + "_Player_LeadershipLevel");
        magicLevel = StoredData.LoadIntValue(CurrentCharacterName + "_Player_MagicLevel");
        attackLevel = StoredData.LoadIntValue(CurrentCharacterName + "_Player_AttackLevel");
        defenseLevel = StoredData.LoadIntValue(CurrentCharacterName + "_Player_DefenseLevel");
    }

    /// <summary>
    /// Save to player prefs the player data (level, xp, gold and stats)
    /// </summary>
    public void saveData()
    {
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_Gold", gold);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_XP", xp);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_Level", level);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_StatPoints", currentStatPoints);

        StoredData.SaveIntValue(CurrentCharacterName + "_Player_HealthLevel", healthLevel);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_LeadershipLevel", leadershipLevel);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_AttackLevel", attackLevel);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_DefenseLevel", defenseLevel);
        StoredData.SaveIntValue(CurrentCharacterName + "_Player_MagicLevel", magicLevel);
    }

    /// <summary>
    /// Save an unique copy of the player data at level / mission start
    /// </summary>
    public void saveLevelStartDataCopy()
    {
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_Gold", gold);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_XP", xp);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_Level", level);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_StatPoints", currentStatPoints);

        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_HealthLevel", healthLevel);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_LeadershipLevel", leadershipLevel);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_AttackLevel", attackLevel);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_DefenseLevel", defenseLevel);
        StoredData.SaveIntValue(CopyPrefix() + CurrentCharacterName + "_Player_MagicLevel", magicLevel);
    }

    /// <summary>
    /// Load the unique copy of the player data saved at level / mission start
    /// </summary>
    public void loadLevelStartDataCopy()
    {
        // The copy keys are the regular keys behind the "Copy000Of_" prefix, so restoring the
        // restart copy leaves the regular save untouched.
        gold = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_Gold");
        xp = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_XP");
        level = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_Level");
        currentStatPoints = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_StatPoints");

        healthLevel = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_HealthLevel");
        leadershipLevel = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_LeadershipLevel");
        magicLevel = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_MagicLevel");
        attackLevel = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_AttackLevel");
        defenseLevel = StoredData.LoadIntValue(CopyPrefix() + CurrentCharacterName + "_Player_DefenseLevel");
    }

    #region Private Methods

    /// <summary>
    /// Check if the attack level is equal to the points required to unlock the special on a given unit
    /// If there is one particular, notify anyone listening for the event
    /// </summary>
    private void CheckIfUnitSpecialAttackHasBeenUnlocked()
    {
        List<UnitProperties> unitTypes = UnitSettings.Instance.units;
        Mage playetMageTemp = null;

        GameObject playerGameObject = GameMaster.Instance.Player.gameObject;

        // The component that supplies the valid unit types depends on which playable character
        // this is.
        switch (character)
        {
            case PlayerCharacterType.Elf:
                playetMageTemp = playerGameObject.GetComponent<PlayerElfMage>();
                break;
            case PlayerCharacterType.Mage:
                playetMageTemp = playerGameObject.GetComponent<PlayerMage>();
                break;
            case PlayerCharacterType.Paladin:
                playetMageTemp = playerGameObject.GetComponent<PlayerPaladin>();
                break;
            default:
                break;
        }

        // Only units that this character can field are considered for special notifications.
        List<BoardEntityType> playerUnits = playetMageTemp.ValidUnitTypes;
        List<UnitProperties> playerUnitProperties = new List<UnitProperties>();

        foreach (UnitProperties unit in unitTypes)
        {
            if (playerUnits.Contains(unit.Type))
            {
                playerUnitProperties.Add(unit);
            }
        }

        foreach (UnitProperties unit in playerUnitProperties)
        {
            // The check uses equality, not >=, so each unit's special is announced only at the
            // exact level that reaches its threshold, once per step of the setter loop.
            if (unit.AttackPointsRequiredForSpecial == AttackLevel)
            {
                NotifySpecialUnlocked(unit);
            }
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
        // copyId 0 gives "Copy000Of_". This must match the prefix used by the other stored classes
        // so one restart restores all of them together.
        return string.Format("Copy{0:000}Of_", copyId);
    }

    /// <summary>
    /// Notify whoever is listening for changes in the player special abilities
    /// </summary>
    private void NotifySpecialUnlocked(UnitProperties unlockedSpecialFor)
    {
        if (OnSpecialUnlocked != null)
        {
            OnSpecialUnlocked(unlockedSpecialFor);
        }
    }

    /// <summary>
    /// Check if player has reached max level in the three stats and, if so, set the
    /// max stats achievement value for the current character
    /// </summary>
    private void UpdateCharacterStatsAchievement()
    {
        // Comparing with >= counts a stat as maxed even if it somehow exceeds the configured
        // maximum.
        bool magicMax = MagicLevel >= LevelUpSettings.Instance.MaxMagicPoints;
        bool attackMax = AttackLevel >= LevelUpSettings.Instance.MaxAttackPoints;
        bool defenceMax = DefenseLevel >= LevelUpSettings.Instance.MaxDefencePoints;

        bool maxStats = magicMax && attackMax && defenceMax;

        // The achievement stat is set to 1 only when all three stats are maxed at once. It is
        // never reset here.
        if(maxStats)
        {
            switch (CurrentCharacter)
            {
                case PlayerCharacterType.Elf:
                    AchievementManager.Instance.SetStatsValue(AchievementKeys.Max_Stats_Istis, 1);
                    break;
                case PlayerCharacterType.Mage:
                    AchievementManager.Instance.SetStatsValue(AchievementKeys.Max_Stats_Dessan, 1);
                    break;
                case PlayerCharacterType.Paladin:
                    AchievementManager.Instance.SetStatsValue(AchievementKeys.Max_Stats_Cedric, 1);
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}
