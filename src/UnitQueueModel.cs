using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitQueueModel : Model
{
	/**
	 * Last battle queue snapshoot.
	 */
	private List<BoardEntity> lastQueue;

	/**
	 * Unit Queue View instance.
	 */
	private UnitQueueView queueView;

	/**
	 * Indicates that initialization is needed.
	 */
	private bool initializeNeeded = true;

	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Gets the current battle queue..
	 */
	public List<BoardEntity> BattleQueue
	{   
		get { return lastQueue; }
	}

	/**
	 * Initialize model using base method. 
	 */
	public override void initialize()
	{
		if(initializeNeeded)
		{
			BattleMaster.Instance.UnitsController.OnQueueChanged += unitQueueChanged;
			BattleMaster.Instance.UnitsController.OnUnitChanged += unitChanged;
			BattleMaster.Instance.UnitsController.OnBattleEnd += battleEnded;
			// Takes a copy, so later changes to the controller's list do not reach the queue shown
			// here.
			lastQueue = new List<BoardEntity>(BattleMaster.Instance.UnitsController.getAvailableUnits());
			queueView = (UnitQueueView) view;
			queueView.initializeView();
			initializeNeeded = false;
		}
		else
		{
			// On later calls the event handlers are already attached, so only the view is rebuilt.
			queueView.initializeView();
		}
	}

	/*==============================================================================================
	PRIVATE
	==============================================================================================*/
	/**
	 * Check unit has been changed.
	 */
	private void unitChanged(BoardEntity _currentUnit)
	{
		// When a new unit takes its turn, the head moves to the tail; for example A,B,C becomes
		// B,C,A. This assumes the queue is not empty.
		if(lastQueue != null && lastQueue[0] != _currentUnit)
		{
			//First unit go to last position
			BoardEntity firstUnit = lastQueue[0];
			lastQueue.RemoveAt(0);
			lastQueue.Insert(lastQueue.Count, firstUnit);
			queueView.moveQueue();
		}
	}

	/**
	 * Unit queue has been changed.
	 */
	private void unitQueueChanged(List<BoardEntity> _queue)
	{
		// Holds the caller's list itself, not a copy.
		lastQueue = _queue;
		queueView.refreshView();
	}

	/**
	 * Battle has been ended.
	 */
	private void battleEnded(BattleMaster.BattleResult _result)
	{
		queueView.disableView();
		gameObject.SetActive(false);
		// Handlers are removed so that the next initialize, after initializeNeeded is reset, does
		// not attach them twice.
		BattleMaster.Instance.UnitsController.OnBattleEnd -= battleEnded;
		BattleMaster.Instance.UnitsController.OnQueueChanged -= unitQueueChanged;
		BattleMaster.Instance.UnitsController.OnUnitChanged -= unitChanged;

		initializeNeeded = true;
	}

	/**
	 * Check that queue has been changed.
	 */
	private bool areQueuesDifferent(List<BoardEntity> _firstQueue, List<BoardEntity> _secondQueue) 
	{
		// Only the counts are compared, so two queues of the same length with different units
		// count as equal.
		if(_firstQueue.Count != _secondQueue.Count)
		{
			return true;
		}

		return false;
	}
}
