/// <summary>
/// Holds a pass/fail outcome for a set number of turns: UpdateAfterTurn counts down, HasWithdrawn
/// turns true at zero or below, and ForceWithdrawn expires it.
/// </summary>
public class BooleanQTEResult : IQTEResult {
    public bool Result {
        get;
        private set;
    }

    public BooleanQTEResult(bool _result, int turns = 1) {
        Result = _result;
        this.turns = turns;
    }
    private int turns = 1;

    public void UpdateAfterTurn() {
        turns--;
    }

    public bool HasWithdrawn() {
        if (turns > 0)
            return false;
        return true;
    }

    /** Zawsze można wycofać spell */
    public void ForceWithdrawn() {
        turns = -1;
    }
}
