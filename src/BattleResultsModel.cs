using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Model for <see cref="BattleResultsController"/>.
/// </summary>
public class BattleResultsModel : Model
{

    /// <summary>
    /// Helper class for storing how many enitity stacks there was before the fight.
    /// </summary>
    public class BoardEntityStack
    {
        /// <summary>
        /// Entity to store.
        /// </summary>
        public BoardEntity Entity;

        /// <summary>
        /// How many stacked units there was.
        /// </summary>
        public int Stack;

        /// <summary>
        /// Initial value of Stack. Needed for updating levelups and achievements. 
        /// </summary>
        public int BaseStack;

        /// <summary>
        /// Initializes a new instance of the <see cref="BattleResultsModel+BoardEntityStack"/> class.
        /// </summary>
        /// <param name="_entity">Entity to store.</param>
        public BoardEntityStack(BoardEntity _entity)
        {
            this.Entity = _entity;
            // Stack starts as the count before the fight. displayResults then turns it into the
            // number lost.
            this.Stack = this.Entity.Properties.getCurrentStackedUnits();
            this.BaseStack = this.Stack;
        }
    }

    // We need to store units count of board entities BEFORE the end of battle.
    private List<BoardEntityStack> playerUnitsLost = new List<BoardEntityStack>();
    private List<BoardEntityStack> enemyUnitsDefeated = new List<BoardEntityStack>();

    public void setPreFightUnits()
    {
        // Lists are cleared so a previous battle's snapshot does not add to this one.
        playerUnitsLost.Clear();
        enemyUnitsDefeated.Clear();

        List<BoardEntity> playerBoardUnits = BattleMaster.Instance.UnitsController.getPlayerUnits();
        for (int i = 0; i < playerBoardUnits.Count; i++)
        {
            this.playerUnitsLost.Add(new BoardEntityStack(playerBoardUnits[i]));
        }

        List<BoardEntity> enemyBoardUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();
        for (int i = 0; i < enemyBoardUnits.Count; i++)
        {
            this.enemyUnitsDefeated.Add(new BoardEntityStack(enemyBoardUnits[i]));
        }
    }

    public void displayResults()
    {
        // Count lost units
        List<BoardEntity> playerBoardUnits = BattleMaster.Instance.UnitsController.getPlayerUnits();
        List<BoardEntity> enemyBoardUnits = BattleMaster.Instance.UnitsController.getEnemyUnits();
        for (int i = 0; i < this.playerUnitsLost.Count; i++)
        {
            int boardEntityId = -1;
            for (int j = 0; j < playerBoardUnits.Count; j++)
            {
                // Entities are matched by reference. An entity no longer in the board list keeps
                // its full pre-fight stack, so it counts as wholly lost.
                if (playerBoardUnits[j] == this.playerUnitsLost[i].Entity)
                {
                    boardEntityId = j;
                    break;
                }
            }
            if (boardEntityId > -1)
            {
                this.playerUnitsLost[i].Stack = this.playerUnitsLost[i].Stack - playerBoardUnits[boardEntityId].Properties.getCurrentStackedUnits();
            }
        }
        for (int i = 0; i < this.enemyUnitsDefeated.Count; i++)
        {
            int boardEntityId = -1;
            for (int j = 0; j < enemyBoardUnits.Count; j++)
            {
                if (enemyBoardUnits[j] == this.enemyUnitsDefeated[i].Entity)
                {
                    boardEntityId = j;
                    break;
                }
            }
            if (boardEntityId > -1)
            {
                this.enemyUnitsDefeated[i].Stack = this.enemyUnitsDefeated[i].Stack - enemyBoardUnits[boardEntityId].Properties.getCurrentStackedUnits();
            }
        }

        (this.view as BattleResultsView).setUnitsLost(this.playerUnitsLost);
        (this.view as BattleResultsView).setUnitsDefeated(this.enemyUnitsDefeated);

        // show stars
        (this.view as BattleResultsView).setNumerOfStarsEarned(this.getStarsForFight(this.playerUnitsLost, this.enemyUnitsDefeated));

        // this must be last, since we change visibility here
        (this.view as BattleResultsView).showResultsBoard();
    }    

    private int getStarsForFight(List<BattleResultsModel.BoardEntityStack> unitsLost, List<BattleResultsModel.BoardEntityStack> enemiesDefeated)
    {
        // no losses = three stars
        if (unitsLost.Count == 0)
        {
            return 3;
        }
       
        float playerPower = 0;
        float enemyPower = 0;
        for(int j = 0; j < unitsLost.Count; j++)
        {
            playerPower += UnitSettings.Instance.getUnitProperties(unitsLost[j].Entity.Properties.Name).UnitValue * unitsLost[j].Stack;
        }
        for (int k = 0; k < enemiesDefeated.Count; k++)
        {
            enemyPower += UnitSettings.Instance.getUnitProperties(enemiesDefeated[k].Entity.Properties.Name).UnitValue * enemiesDefeated[k].Stack;
        }

        // Enemy value defeated divided by player value lost. Zero player losses gives infinity,
        // which earns 3 stars. If both are zero, NaN fails every test and also gives 3 stars. For
        // example, 300 defeated over 100 lost is 3.0, which gives 2 stars.
        float ratewin = enemyPower / playerPower;

        if(ratewin <= 1.0f)
        {
            return 1;
        }
        else if(ratewin > 1.0f && ratewin <= 3.0f)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }    
}
