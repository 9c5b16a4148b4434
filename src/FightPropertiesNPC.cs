/*
 * Inspector description of an NPC opponent (mage type, level, properties, spells, cards, unit
 * stacks and fight mode) exposed through getters. The list getters return the live lists, so
 * callers can change their contents. It also picks the FightNPC that runs the fight.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FightPropertiesNPC : MonoBehaviour
{
    [SerializeField]
    private BoardEntityType mageType;

    [SerializeField]
    private int mageLevel;

    [SerializeField]
    private MageProperties mageProperties;

    [SerializeField]
    private List<Spell> availableSpells = new List<Spell>();

    [SerializeField]
    private List<Card> availableCards = new List<Card>();

    [SerializeField]
    private List<UnitsPropertiesNPC> fightUnits = new List<UnitsPropertiesNPC>();

    [SerializeField]
    FightMode fightMode;

    [SerializeField]
    FightNPC optionalExternalFightNPC;
    FightNPC fightNPC;

    public BoardEntityType MageType
    {
        get
        {
            return mageType;
        }
    }

    public int MageLevel
    {
        get
        {
            return mageLevel;
        }
    }

    public MageProperties MageProperties
    {
        get
        {
            return mageProperties;
        }
    }

    public List<Spell> AvailableSpells
    {
        get
        {
            return availableSpells;
        }
    }

    public List<Card> AvailableCards
    {
        get
        {
            return availableCards;
        }
    }

    public List<UnitsPropertiesNPC> FightUnits
    {
        get
        {
            return fightUnits;
        }
    }

    public FightMode CurrentFightMode { get { return fightMode; } }

    public FightNPC FightNPC
    {
        get
        {
            // An assigned external FightNPC takes priority; otherwise the FightNPC on this object
            // is fetched once and cached.
            if (optionalExternalFightNPC != null) { return optionalExternalFightNPC; }
            if (fightNPC == null)
            {
                fightNPC = this.GetComponent<FightNPC>();
            }
            return fightNPC;
        }
    }

    /// <summary>
    /// Chosen per NPC in the inspector and read through CurrentFightMode.
    /// </summary>
    public enum FightMode
    {
        NormalFight,
        Tutorial1,
        Tutorial2,
        Tutorial3
    }
}
