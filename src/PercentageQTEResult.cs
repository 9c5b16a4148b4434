/// <summary>
/// Holds a score that boosts HP and lasts a set number of turns, counted down like the other
/// results.
/// </summary>
public class PercentageQTEResult : IBoostAttack, IQTEResult {
    public float Percentage {
        get;
        private set;
    }

    public PercentageQTEResult(float _percentage, int turns = 1) {
        Percentage = _percentage;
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

    public void ApplyHPBonus(ref float _hpPoints) {
        // A percentage of 0.5 turns 100 HP into 150; 0 leaves it unchanged.
        _hpPoints = _hpPoints * (1 + Percentage);
    }
}
