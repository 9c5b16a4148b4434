/*
 * Scene singleton holding level-up tuning: XP thresholds per level, per-stat bonus rates added to
 * the base mage stats, and per-class spell unlock tables. Callers pass a stat or level count and
 * get back either the base plus the rate times the count, or the list of spells unlocked at that
 * level. XP thresholds are scaled by a multiplier picked from the current act through GameMaster,
 * so the same XP can map to different levels in different acts.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpSettings : MonoBehaviour
{
    private static LevelUpSettings _instance;

    public static LevelUpSettings Instance { get { return _instance; } }

    [System.Serializable]
    internal class MageSkilltree
    {
        [SerializeField]
        public LevelToSpell[] defennseSpellsToLearn;
        [SerializeField]
        public LevelToSpell[] offenceSpellsToLearn;
        public string mageType = "Paladin";
    }

    [System.Serializable]
    internal class LevelToSpell
    {
        public int level;
        public string spellToLearn;
    }

    /// <summary>
    /// The constructor argument is only an initial capacity; the number of levels is the number of
    /// entries set in the inspector.
    /// </summary>
    [SerializeField]
    private List<int> xpPerLevel = new List<int>(30);
    public int BattleTotalXpMultiplier { get { return battleTotalXpMultiplier; } }
    [SerializeField]
    private int battleTotalXpMultiplier;
    public int BattleXpPerMageLevel { get { return battleXpPerMageLevel; } }
    [SerializeField]
    private int battleXpPerMageLevel;
    public int BattleXpPerUnitStack { get { return battleXpPerUnitStack; } }
    [SerializeField]
    private int battleXpPerUnitStack;
    public MageProperties BasePointsStats { get { return basePointsStats; } }
    [SerializeField]
    private MageProperties basePointsStats;

    [SerializeField]
    private int hpBonusPerHealth;
    [SerializeField]
    private int mpBonusPerMagic;
    [SerializeField]
    private int stackedUnitsBonusPerLeadership;
    [SerializeField]
    private float spellpowerBonusPerMagic;
    [SerializeField]
    private int bonusTurnPerMagic = 100;
    [SerializeField]
    private int dexterityBonusPerDexterity;
    [SerializeField]
    private float attackBonusPerAttack;
    [SerializeField]
    private float defenseBonusPerDefense;
    public int BonusStatPointsPerLevel { get { return bonusStatPointsPerLevel; } }
    [SerializeField]
    private int bonusStatPointsPerLevel;

    /// <summary>
    /// Attack, defence and magic caps are fixed at 10 and do not come from the inspector.
    /// </summary>
    public int MaxAttackPoints { get { return 10; } }
    public int MaxDefencePoints { get { return 10; } }
    public int MaxMagicPoints { get { return 10; } }

    [SerializeField]
    private MageSkilltree paladinSkillTree;
    [SerializeField]
    private MageSkilltree necromancerSkilltree;
    [SerializeField]
    private MageSkilltree elfSkilltree;

    public float LevelUpTextDelay { get { return levelUpTextDelay; } }
    [SerializeField]
    private float levelUpTextDelay = 3.5f;
    [SerializeField]
    private float act1RequiredXPMultiplier = 1f;
    [SerializeField]
    private float act2RequiredXPMultiplier = 1.5f;
    [SerializeField]
    private float act3RequiredXPMultiplier = 2.0f;

    public int XPLevelCount { get { return xpPerLevel.Count; } }

    public List<string> GetDefenseSpells(string _mageType, int _defenseLevel)
    {
        if (_mageType == "Paladin")
            return GetSpells(_defenseLevel, paladinSkillTree.defennseSpellsToLearn);

        // The "Mage" type reads the necromancer tree.
        if (_mageType == "Mage")
            return GetSpells(_defenseLevel, necromancerSkilltree.defennseSpellsToLearn);

        if (_mageType == "Elf")
            return GetSpells(_defenseLevel, elfSkilltree.defennseSpellsToLearn);

        // An unknown mage type yields an empty list rather than null.
        return new List<string>();
    }

    public List<string> GetOffenceSpells(string _mageType, int _magicLevel)
    {
        if (_mageType == "Paladin")
            return GetSpells(_magicLevel, paladinSkillTree.offenceSpellsToLearn); 
        
        if (_mageType == "Mage")
            return GetSpells(_magicLevel, necromancerSkilltree.offenceSpellsToLearn);

        if (_mageType == "Elf")
            return GetSpells(_magicLevel, elfSkilltree.offenceSpellsToLearn);

        return new List<string>();
    }

    /// <summary>
    /// Returns every spell whose unlock level is at most the given level, in table order; e.g.
    /// entries at levels 1, 3 and 5 with level 3 give the first two.
    /// </summary>
    private List<string> GetSpells(int _level, LevelToSpell[] _levelSpells)
    {
        List<string> spells = new List<string>();

        for (int i = 0; i < _levelSpells.Length; i++)
        {
            if (_levelSpells[i].level <= _level)
            {
                spells.Add(_levelSpells[i].spellToLearn);
            }
        }

        return spells;
    }

    public int getHP(int _healthLevel)
    {
        // Linear growth: a base HP of 100 with 10 per health point gives 140 at health level 4.
        return basePointsStats.HP + hpBonusPerHealth * _healthLevel;
    }

    public int getMP(int magicLevel)
    {
        return basePointsStats.MP + mpBonusPerMagic * magicLevel;
    }

    public int getUnitStack(int _leadershipLevel)
    {
        return basePointsStats.StackedUnitsMax + stackedUnitsBonusPerLeadership * _leadershipLevel;
    }

    public float getSpellpower(int magicLevel)
    {
        return basePointsStats.Spellpower + spellpowerBonusPerMagic * magicLevel;
    }

    public int getBonusTurns(int magicLevel)
    {
        // Integer division: with the default of 100, a magic level of 250 gives 2 bonus turns and
        // anything below 100 gives none.
        return magicLevel / bonusTurnPerMagic;
    }

    public float getAttackBonus(float attackLevel)
    {
        return basePointsStats.BonusUnitsAttackPoints + attackBonusPerAttack * attackLevel;
    }

    public float getDefenseBonus(float defenseLevel)
    {
        return basePointsStats.BonusUnitsDefensePoints + defenseBonusPerDefense * defenseLevel;
    }

    public int getDexterityBonus()
    {
        return basePointsStats.DexterityPoints;
    }

    public float getLuckPoints()
    {
        return basePointsStats.LuckPoints;
    }

    public int getNextLevelXP(int _currentLevel)
    {
        // Level n reads the threshold stored at index n - 1, clamped to the list, so level 0 and
        // level 1 both read the first entry and levels past the end read the last; the list must
        // not be empty.
        _currentLevel--;

        if (_currentLevel < 0)
        {
            _currentLevel = 0;
        }
        else if (_currentLevel >= xpPerLevel.Count)
        {
            _currentLevel = xpPerLevel.Count - 1;
        }

        return getLevelXPWithMultiplier(_currentLevel);
    }

    public int getLevelForXP(int _xp)
    {
        // Returns the first level whose scaled threshold exceeds the XP. For example, thresholds
        // of 100 and 250 in act 2 (times 1.5) become 150 and 375, so 200 XP gives level 1; XP at
        // or above every threshold gives the level count.
        for (int i = 0; i < xpPerLevel.Count; i++)
        {
            if (_xp < getLevelXPWithMultiplier(i))
            {
                return i;
            }
        }

        return xpPerLevel.Count;
    }

    private int getLevelXPWithMultiplier(int _level)
    {
        float mul = act1RequiredXPMultiplier;

        // Act 2 is checked before act 3, and any other level uses the act 1 multiplier.
        if (GameMaster.Instance.IsCurrentlyAAct2Level())
        {
            mul = act2RequiredXPMultiplier;
        }
        else if (GameMaster.Instance.IsCurrentlyAAct3Level())
        {
            mul = act3RequiredXPMultiplier;
        }

        // The product is truncated toward zero, e.g. 101 times 1.5 gives 151.
        return (int)(xpPerLevel[_level] * mul);
    }

    void Awake()
    {
        // Instance stays null until this object's Awake runs.
        _instance = this;
    }
}
