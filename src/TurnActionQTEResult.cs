/// <summary>
/// Holds a turn description that PerformTurnActions runs for an entity while turns remain, counted
/// down like the other results.
/// </summary>
public class TurnActionQTEResult : IQTEResult, ITurnAction  {
    private ITurnDescription turnDescription;
    private int turns = 1;
    public ITurnDescription TurnDescription { get { return this.turnDescription; } }

    public TurnActionQTEResult(ITurnDescription _turnDescription, int _turns = 1) {
        turns = _turns;
        turnDescription = _turnDescription;
    }

    public void UpdateAfterTurn() {
        turns--;
    }

    public bool HasWithdrawn() {
        if (turns > 0)
            return false;
        // Clearing it makes later PerformTurnActions calls withdraw instead of acting.
        turnDescription = null;
        return true;
    }

    /** Zawsze można wycofać spell */
    public void ForceWithdrawn() {
        turns = -1;
    }

    public void PerformTurnActions(BoardEntity _entity) {
        // With no description left, the result expires at once rather than acting.
        if (turnDescription == null) {
            ForceWithdrawn();
            return;
        }
        turnDescription.PerformTurn(_entity);
    }
}
