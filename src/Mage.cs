/*
 * Board entity for a mage, holding its MageProperties, level, spell and card names, and an MP
 * regeneration added at the start of each turn. updateEntityProperties installs the properties and
 * derives that regeneration. canBeAttacked is recomputed from whether the mage still has units on
 * the board.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mage : BoardEntity
{
    [SerializeField]
    protected MageProperties mageProperties = new MageProperties();

    protected int level = 1;

    /// <summary>
    /// Set in updateEntityProperties to 10% of MP, truncated: MP 45 gives 4 per turn.
    /// </summary>
    protected int mpRegeneration;

    protected int mpMax;

    [SerializeField]
    protected List<BoardEntityType> validUnitTypes;

    [SerializeField]
    protected List<string> spells;

    [SerializeField]
    protected List<string> cards;

    private bool canBeAttacked;

    public Mage()
    {
    }

    public MageProperties MageProperties
    {
        get { return mageProperties; }
    }

    public List<string> Cards
    {
        // The getter returns a copy, so callers can't change the stored list through it; the
        // setter stores the given reference.
        get { return new List<string>(cards); }
        set { cards = value; }
    }

    public List<string> Spells
    {
        get { return new List<string>(spells); }
        set { spells = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public List<BoardEntityType> ValidUnitTypes
    {
        get { return validUnitTypes; }
    }

    /// <summary>
    /// Returns true only when the mage has just become attackable, not when it stays attackable or
    /// stops being so.
    /// </summary>
    public bool UpdateCanBeAttacked()
    {
        return UpdateCanBeAttackedState();
    }

    public bool CanBeAttacked()
    {
        return canBeAttacked;
    }

    public void setAvailableSpells(List<Spell> _spells)
    {
        spells = new List<string>();
        for (int i = 0; i < _spells.Count; i++)
            spells.Add(_spells[i].Name);
    }

    public void setAvailableCards(List<Card> _cards)
    {
        cards = new List<string>();
        for (int i = 0; i < _cards.Count; i++)
            cards.Add(_cards[i].Name);
    }

    /// <summary>
    /// Refills the existing list in place rather than replacing it, so holders of that list
    /// instance see the new contents.
    /// </summary>
    public void setAvailableCards(List<string> _cards)
    {
        if (cards == null)
            cards = new List<string>();

        cards.Clear();
        cards.AddRange(_cards);
    }

    public void removeAvailableCard(string _card)
    {
        // List.Remove drops only the first matching name, so duplicate cards are removed one per
        // call.
        if (cards != null)
            cards.Remove(_card);
    }

    public override float getAiStrength()
    {
        // Weighted sum: spellpower 10 with multiplier 2 plus HP 50 with multiplier 0.5 gives 45.
        float strength = mageProperties.Spellpower * AISettings.Instance.mageSpellpowerMultiplier + mageProperties.HP * AISettings.Instance.mageHpMultiplier;
        return strength;
    }

    public override void preUpdateTurn()
    {
        mageProperties.MP += mpRegeneration;
    }

    public virtual void setupInitialBoardPosition(bool enemy)
    {
        Vector2 position = new Vector2();
        if (!enemy)
        {
            // The player corner is (0, size.y-1) and the enemy corner is (size.x-1, size.y-1). The
            // mage then faces the truncated centre: a size of 8x6 gives (4,3).
            position = new Vector2(0f, BattleSettings.Instance.size.y - 1);
        }
        else
        {
            position = new Vector2(BattleSettings.Instance.size.x - 1, BattleSettings.Instance.size.y - 1);
        }
        properties.setBoardPosition(position);
        setTilePosition(position);
        rotateToTile(new Vector2((int)(BattleSettings.Instance.size.x / 2f), (int)(BattleSettings.Instance.size.y / 2f)));
    }

    public override void updateEntityProperties(MageProperties _mageProperties)
    {
        // The base call receives null, and the fight properties are then taken from the mage
        // properties.
        base.updateEntityProperties(null);
        mageProperties = _mageProperties;
        properties.setFightProperties(mageProperties);
        mpRegeneration = (int)(mageProperties.MP * 0.1f);
    }

    private bool UpdateCanBeAttackedState()
    {
        bool stateChanged = false;
        List<BoardEntity> units = BattleMaster.Instance.UnitsController.GetUnitsOfMage(this);
        // Any unit still on the board keeps the mage unattackable. The switch from attackable back
        // to protected does not count as a change.
        if (units.Count > 0)
        {
            canBeAttacked = false;
        }
        else
        {
            if (!canBeAttacked)
                stateChanged = true;

            canBeAttacked = true;
        }

        return stateChanged;
    }
}
