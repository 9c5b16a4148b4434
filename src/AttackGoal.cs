/// <summary>
/// Passes its owner and primary group to AIGoal and adds no behaviour.
/// </summary>
public class AttackGoal : AIGoal
{
	

	public AttackGoal(BoardEntity owner, ObjectiveGroup primary)
        : base(owner, primary)
    {
		
    }
}
