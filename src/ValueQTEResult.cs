/// <summary>
/// Holds an integer score, such as a count of popped bubbles or connected points, lasting a set
/// number of turns.
/// </summary>
public class ValueQTEResult : IQTEResult {
    public int IntValue { get; private set; }

    public ValueQTEResult(int _value, int turns = 1) {
        IntValue = _value;
        this.turns = turns;
    }
    private int turns;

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
