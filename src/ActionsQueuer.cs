/*
 * Runs queued IQueuedAction objects one at a time from a single coroutine. The head is performed
 * only once its owner reports ready, and OnQueueEnded is raised when the list empties. Actions may
 * queue more actions while running; these join the tail, so removing index 0 still removes the
 * action just performed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionsQueuer : MonoBehaviour 
{
	public event System.Action OnQueueEnded;
	
	private static ActionsQueuer _instance;
	private float refreshTime = 0.2f;
	private List<IQueuedAction> actionsList = new List<IQueuedAction>();
	private bool isRunning = false;
	
	public static ActionsQueuer Instance
	{ 
		get {return _instance;}
	} 
	
	public void flushQueue()
	{
		actionsList.Clear();
	}
	
	public void addAction(IQueuedAction _action)
	{
		actionsList.Add(_action);
		// The loop starts only when none is running. Later adds join the running
		// loop.
		if(!isRunning)
		{
			StartCoroutine("updateCheck");			
		}
	}
	
	public void removeAction(IQueuedAction _action)
	{
		actionsList.Remove(_action);
	}
	
	public bool IsQueuingActions()
	{
		return actionsList.Count > 0 ? true : false;
	}
	
	/// <summary>
	/// A head that isn't ready is retried after one refreshTime wait; after a performed head the
	/// loop waits twice. Heads with a null owner are dropped without being performed.
	/// </summary>
	private IEnumerator updateCheck()
	{
		isRunning = true;
		yield return new WaitForSeconds(refreshTime);
		while(actionsList.Count > 0)
		{
			if(actionsList[0].Owner == null)
			{
				actionsList.RemoveAt(0);
			}else if(actionsList[0].isOwnerReady())
			{
				actionsList[0].performAction();
				// Ending the turn drops every pending action, including the one just performed.
				if(actionsList[0] is NextStateAfterAction && (actionsList[0] as NextStateAfterAction).Action == Action.END_TURN)
				{
					flushQueue();
				}else
				{
					actionsList.RemoveAt(0);	
				}
				yield return new WaitForSeconds(refreshTime);
			}
			yield return new WaitForSeconds(refreshTime);
		}
		isRunning = false;
		NotifyQueueEnd();
	}
	
	private void NotifyQueueEnd()
	{
		if(OnQueueEnded != null)
		{
			OnQueueEnded();
		}
	}
	
	/// <summary>
	/// Resumes a queue that OnDisable interrupted; OnDisable stopped the loop and cleared
	/// isRunning.
	/// </summary>
	private void OnEnable()
	{
		if(_instance != null && actionsList.Count > 0)
		{
			StartCoroutine("updateCheck");	
		}
	}
	
	private void OnDisable()
	{
		StopCoroutine("updateCheck");	
		isRunning = false;
	}
	
	private void Awake()
	{
		_instance = this;	
	}
}
