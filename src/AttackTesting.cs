/*
 * Runs one damage calculation at start between two unit types picked in the inspector, each backed
 * by a mage whose attack, defense and magic levels are also set there. Unit properties are looked
 * up in UnitSettings by the enum's name, and mage stats are built from LevelUpSettings. Stack
 * sizes and mage bonuses are then applied to both sides, and BattleCalculator computes the damage.
 */
using UnityEngine;

public class AttackTesting : MonoBehaviour
{
  public BoardEntityType attacker;
  public BoardEntityType defender;

  public int AttackerMageAttackLevel = 1;  
  public int AttackerMageDefenseLevel = 1;
  public int AttackerMageMagicLevel = 1;

  public int DefenderMageAttackLevel = 1;
  public int DefenderMageDefenseLevel = 1;
  public int DefenderMageMagicLevel = 1;
    
  public int attackerStack = 1;
  public int defenderStack = 1;

  public void Start()
  {
      PerformAttack();
  }

  public void PerformAttack()
  {
    UnitProperties attackerProps = UnitSettings.Instance.getUnitProperties( attacker.ToString() );
    UnitProperties defenderProps = UnitSettings.Instance.getUnitProperties( defender.ToString() );

    MageProperties attackerMPs = new MageProperties( LevelUpSettings.Instance.BasePointsStats );
    updatePlayerMageProperties( attackerMPs, AttackerMageAttackLevel, AttackerMageDefenseLevel, AttackerMageMagicLevel );

    MageProperties defenderMPs = new MageProperties( LevelUpSettings.Instance.BasePointsStats );
    // The defender's mage bonuses are filled in only when all three levels are non-zero; setting
    // any of them to 0 leaves the base stats from BasePointsStats.
    if( DefenderMageAttackLevel != 0 && DefenderMageDefenseLevel != 0 && DefenderMageMagicLevel != 0 )
    {
        updatePlayerMageProperties( defenderMPs, DefenderMageAttackLevel, DefenderMageDefenseLevel, DefenderMageMagicLevel );
    }
    
    attackerProps.setStackedUnits( attackerStack );
    attackerProps.applyBonusMageProperties( attackerMPs );

    defenderProps.setStackedUnits( defenderStack );
    defenderProps.applyBonusMageProperties( defenderMPs );

    int dmg = BattleCalculator.GetHitHpForEntity( attackerProps, defenderProps );
  }

  /// <summary>
  /// Overwrites the mage's stats. Attack, defense, MP, spellpower and bonus effect turns come from
  /// LevelUpSettings for the given levels, while dexterity, HP, stack maximum and luck are fixed
  /// numbers.
  /// </summary>
  private void updatePlayerMageProperties( MageProperties _mageProperties, int _attackLevel, int _defenseLevel, int _magicLevel )
  {
    _mageProperties.BonusUnitsAttackPoints = LevelUpSettings.Instance.getAttackBonus( _attackLevel );
    _mageProperties.BonusUnitsDefensePoints = LevelUpSettings.Instance.getDefenseBonus( _defenseLevel );
    _mageProperties.BonusUnitsDexterityPoints = 1;
    _mageProperties.HP = 1000;
    _mageProperties.MP = LevelUpSettings.Instance.getMP( _magicLevel );
    _mageProperties.StackedUnitsMax = 100;
    _mageProperties.Spellpower = LevelUpSettings.Instance.getSpellpower( _magicLevel );
    _mageProperties.LuckPoints = 1;
    _mageProperties.BonusTurnsForEffect = LevelUpSettings.Instance.getBonusTurns( _magicLevel );
  }
}
