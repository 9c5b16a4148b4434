/*
 * rememberData stores the unit and card lists that PlayerData returns. Units exposes the unit
 * list, which is null until rememberData has run.
 */
using System.Collections.Generic;

public class PreBattleProgressState
{
    private List<CardSaved> playerCards;
    private List<UnitStackedData> unitsData;

    #region accesors

    public List<UnitStackedData> Units
    {
        get { return unitsData; }
    }

    #endregion accesors

    public PreBattleProgressState()
    {
    }

    public void rememberData()
    {
        unitsData = PlayerData.Instance.Units;
        playerCards = PlayerData.Instance.PlayerCards;
    }

    public void restoreData()
    {
    }
}
