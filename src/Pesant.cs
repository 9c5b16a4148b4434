/// <summary>
/// Peasant entity that flags itself to run away after surviving a hit that removes a large enough
/// share of its current HP.
/// </summary>
public class Pesant : BoardEntity
{
    private bool runawayFromAttack;

    public Pesant()
    {
    }

    public bool RunawayFromAttack
    {
        get
        {
            return this.runawayFromAttack;
        }

        protected set
        {
            this.runawayFromAttack = value;
        }
    }

    public override void performHit(int _hitHP)
    {
        // The share of current HP the hit removes, taken before base.performHit lowers HP: HP 20
        // and a hit of 15 give 0.75. The flag is set only if the unit survives and this share
        // reaches the threshold.
        float hitPersent = 1 - ((float)properties.HP - _hitHP) / (float)properties.HP;
        
        base.performHit(_hitHP);

        if (properties.HP > 0 && hitPersent >= SpecialsSettings.Instance.PesantRunningAwayThreshold)
        {
            RunawayFromAttack = true;
        }
    }

    public void ClearRunawayFlag()
    {
        RunawayFromAttack = false;
    }

    protected override bool CreateSpecialAttack()
    {
        special = new PesantSpecialAttack();
        return true;
    }
}
