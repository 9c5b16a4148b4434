/*
 * Queued action that passes its stored Action to the battle FSM when reached; after an END_TURN
 * one, ActionsQueuer clears the rest of the queue.
 */
using UnityEngine;

public class NextStateAfterAction : QueuedAction 
{
	private Action action;
	
	public Action Action
	{
		get
		{
			return action;	
		}
	}
	
	public NextStateAfterAction(BoardEntity _owner, Action _action) : base(_owner)
	{
		action = _action;
	}
	
	public override void performAction()
	{
		BattleMaster.Instance.BattleFSM.selectAction(action);
	}
	
	public override string ToString ()
	{
		return string.Format("[NextStateAfterAction]: " + action.ToString());
	}
}
