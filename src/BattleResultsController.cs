using UnityEngine;

/// <summary>
/// Battle results controller.
/// </summary>
public class BattleResultsController : Controller
{
    /// <summary>
    /// This must be called before the battle ends, because displayResults subtracts the remaining
    /// stacks from this snapshot.
    /// </summary>
    public void setPreFightData()
    {
        (this.model as BattleResultsModel).setPreFightUnits();
    }

    /// <summary>
    /// Sets the results.
    /// </summary>
    /// <param name="_result">Result can be only Win or Lose.</param>
    /// <param name="_xp">Count of earned xp points.</param>
    public void showResults(BattleMaster.BattleResult _result, int _xp)
    {
        // Views and model must exist before the XP and results are pushed into them.
        this.setupModelAndView();
        (this.view as BattleResultsView).setXp(_xp);
        (this.view as BattleResultsView).setResult(_result);
        (this.model as BattleResultsModel).displayResults();
    }

    /// <summary>
    /// Hides all elements and waits for call from completion.
    /// </summary>
    public void hideAll()
    {
        (this.view as BattleResultsView).hideAll();
    }
}
