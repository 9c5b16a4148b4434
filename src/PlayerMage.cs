/*
 * Player-controlled mage. It starts in a fixed corner with a fixed rotation, builds its properties
 * from the LevelUpSettings base stats and the player's stat levels, and takes its spells and a
 * shuffled list of card names from PlayerData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerMage : Mage
{
    public PlayerMage()
    {
    }

    public override void setupInitialBoardPosition(bool enemy)
    {
        Vector2 position = new Vector2(0f, BattleSettings.Instance.size.y - 1);
        properties.setBoardPosition(position);
        setTilePosition(position);
        // The rotation is fixed at 135 degrees of yaw instead of facing the board centre, and the
        // enemy argument has no effect.
        mesh.transform.rotation = Quaternion.Euler(0f, 135f, 0f);
    }

    public void updatePlayerMageProperties(MageProperties _mageProperties)
    {
        // This starts from the base stats and overwrites the level-based fields before installing
        // them. Mage.updateEntityProperties then derives MP regeneration from the MP set here.
        mageProperties = new MageProperties(LevelUpSettings.Instance.BasePointsStats);
        updatePlayerMageProperties();

        base.updateEntityProperties(mageProperties);
        properties.setStackedUnits(1);

        // Spells and cards get copies of the player data lists, so shuffling never reorders the
        // saved card list.
        spells = PlayerData.Instance.PlayerSpells;
        cards = PlayerData.Instance.PlayerCards.Select(x => x.Name).ToList();

        ShuffleCards(cards);
    }

    protected void ShuffleCards(List<string> list)
    {
        // Fisher–Yates shuffle, with a new Random each call. For 3 items, count 2 swaps with an
        // index in 0..2 and then count 1 with an index in 0..1.
        System.Random rng = new System.Random();

        var count = list.Count;
        while (count > 1)
        {
            count--;
            var k = rng.Next(count + 1);
            var value = list[k];
            list[k] = list[count];
            list[count] = value;
        }
    }

    protected override void initialize()
    {
        base.initialize();
        // The player flag is set after base initialization.
        player = true;
    }

    private void updatePlayerMageProperties()
    {
        Level = PlayerData.Instance.Stats.Level;
        mageProperties.BonusUnitsAttackPoints = LevelUpSettings.Instance.getAttackBonus(PlayerData.Instance.Stats.AttackLevel);
        mageProperties.BonusUnitsDefensePoints = LevelUpSettings.Instance.getDefenseBonus(PlayerData.Instance.Stats.DefenseLevel);
        mageProperties.BonusUnitsDexterityPoints = LevelUpSettings.Instance.getDexterityBonus();
        mageProperties.HP = LevelUpSettings.Instance.getHP(PlayerData.Instance.Stats.HealthLevel);
        mageProperties.MPMax = LevelUpSettings.Instance.getMP(PlayerData.Instance.Stats.MagicLevel);
        // MP starts full, at the same value as MPMax.
        mageProperties.MP = LevelUpSettings.Instance.getMP(PlayerData.Instance.Stats.MagicLevel);
        mageProperties.StackedUnitsMax = LevelUpSettings.Instance.getUnitStack(PlayerData.Instance.Stats.LeadershipLevel);
        mageProperties.Spellpower = LevelUpSettings.Instance.getSpellpower(PlayerData.Instance.Stats.MagicLevel);
        mageProperties.LuckPoints = LevelUpSettings.Instance.getLuckPoints();
        mageProperties.BonusTurnsForEffect = LevelUpSettings.Instance.getBonusTurns(PlayerData.Instance.Stats.MagicLevel);
    }
}
