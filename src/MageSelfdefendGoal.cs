/// <summary>
/// Reuses the mage attack logic unchanged, forwarding only its owner and group.
/// </summary>
public class MageSelfdefendGoal : MageAttackGoal
{
	
	public MageSelfdefendGoal(BoardEntity owner, ObjectiveGroup primary)
            : base(owner, primary)
    {
		
    }
}
