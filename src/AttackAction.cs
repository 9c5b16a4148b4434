/*
 * Queued attack: once the queue reaches it and the owner is ready, the owner attacks the stored
 * enemy.
 */
using UnityEngine;

public class AttackAction : QueuedAction
{
	private BoardEntity enemy;
	
	public AttackAction(BoardEntity _owner, BoardEntity _enemy) : base(_owner)
	{
		enemy = _enemy;
	}
	
	public override void performAction()
	{
		owner.performAttack(enemy);
	}
	
	public override string ToString ()
	{
		return string.Format("[AttackAction] {0} attacking {1}", owner, enemy);
	}
}
