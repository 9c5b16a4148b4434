using UnityEngine;

/// <summary>
/// Model for <see cref="BattlePopupController"/>.
/// </summary>
public class BattlePopupModel : Model
{
    public void hideRetreat()
    {
        (this.view as BattlePopupView).hideRetreat();
    }

    /// <summary>
    /// Setups the popup view.
    /// </summary>
    /// <param name="_npc">NPC which fight should we show.</param>
    public void setupPopup(FightPropertiesNPC _npc)
    {
        BattlePopupView v = this.view as BattlePopupView;

        v.initializeView();

        // The mage panel stays hidden (from initializeView) when the NPC has no mage.
        if(_npc.MageType != BoardEntityType.Undefined)
            v.showMage(UnitSettings.Instance.getUnitProperties(_npc.MageType.ToString()).NguiSpriteName, _npc.MageLevel);

        v.setUnitData(_npc.FightUnits);
        
        // Both sides are scored as the sum of UnitValue times stack count, plus 10 per level. For
        // example, 20 units worth 5 each at player level 3 gives 100 + 30 = 130.
        float player_level = 0;
        float enemy_level = 0;
        for (int i = 0; i < PlayerData.Instance.Units.Count; i++)
        {
            player_level += UnitSettings.Instance.getUnitProperties(PlayerData.Instance.Units[i].Name).UnitValue * PlayerData.Instance.Units[i].StackedUnits;
        }
        player_level += PlayerData.Instance.Stats.Level * 10;

        for (int i = 0; i < _npc.FightUnits.Count; i++)
        {           
            enemy_level += UnitSettings.Instance.getUnitProperties(_npc.FightUnits[i].UnitType.ToString()).UnitValue * _npc.FightUnits[i].StackedUnits;
        }
        enemy_level += _npc.MageLevel * 10;

        // This is the player's strength over the enemy's. An enemy with no units and mage level 0
        // divides by zero, giving infinity or NaN.
        float successrate = player_level / enemy_level;

        // Bands of the ratio: below 0.5 is Ultra, then Heroic up to 0.8, Challenging up to 1.5,
        // Moderate up to 2.5, and Small for anything above that, including 4 or more and NaN.
        if (successrate < 0.5f)
        {
            v.setSuccessRate(LanguageManager.Instance.getValue("Ultra"));
        }
        else if(successrate >= 0.5f && successrate < 0.8f)
        {
            v.setSuccessRate(LanguageManager.Instance.getValue("Heroic"));
        }
        else if(successrate >= 0.8f && successrate < 1.5f)
        {
            v.setSuccessRate(LanguageManager.Instance.getValue("Challenging"));
        }
        else if(successrate >= 1.5f && successrate < 2.5f)
        {
            v.setSuccessRate(LanguageManager.Instance.getValue("Moderate"));
        }
        else
        {
            v.setSuccessRate(LanguageManager.Instance.getValue("Small"));
        }
    }
}
