using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitQueueView : View
{
	/**
	 * The name of background sprite for units.
	 */
	[SerializeField]
	private string unitBackground;

	/**
	 * The name of background sprite for sorcerer.
	 */
	[SerializeField]
	private string sorcererBackground;

	/**
	 * Player unit queue slot color.
	 */
	[SerializeField]
	private Color playerUnitColor = Color.green;

	/**
	 * Enemy unit queue slot color.
	 */
	[SerializeField]
	private Color enemyUnitColor = Color.red;

	/**
	 * Unit slots.
	 */
	[SerializeField]
	private List<QueueSlot> slots = new List<QueueSlot>();

	/**
	 * Unit queue model.
	 */
	private UnitQueueModel queueModel;

	/**
	 * Indicates if the slot is playing.
	 */
	private bool isPlaying;

	/**
	 * Indicates the double event queue times.
	 */
	private int repeatTimes;

	/**
	 * Already reset unit slot.
	 */
	private List<int> slotBegin = new List<int>();

	/**
	 * Unit to be destroy.
	 */
	private List<BoardEntity> unitsToDestroy = new List<BoardEntity>();

	/**
	 * Indicates if first unit begin to be destroyed.
	 */
	private bool destroyingUnit;


	/*==============================================================================================
	PUBLIC
	==============================================================================================*/
	/**
	 * Gets the unit queue background sprite.
	 */
	public string UnitBackground
	{
		get {return unitBackground;}
	}

	/**
	 * Gets the unit queue background sprite for player.
	 */
	public string SorcererBackground
	{
		get {return sorcererBackground;}
	}

	/**
	 * Gets the player unit slot color.
	 */
	public Color PlayerUnitColor
	{
		get {return playerUnitColor;}
	}

	/**
	 * Gets the enemy unit slot color.
	 */
	public Color EnemyUnitColor
	{
		get {return enemyUnitColor;}
	}

	/**
	 * Initialize unit queue view using base method. 
	 */
	public override void initializeView()
	{
		queueModel = (UnitQueueModel)model;

		// Stops any running slide or removal coroutine, so it cannot touch slots while they are
		// being reset.
		StopAllCoroutines();

		isPlaying = false;
		repeatTimes = 0;

		List<BoardEntity> battleQueue = queueModel.BattleQueue;

		for (int i = 0; i < slots.Count; i++) 
		{
			slots[i].initialize(this);
			slots[i].resetAlpha();
			slots[i].resetPosition();
			// Slots wrap around the queue; with 7 slots and 3 units they show A,B,C,A,B,C,A. An
			// empty queue would divide by zero.
			slots[i].setUnit(battleQueue[i % battleQueue.Count]);
		}
	}

	/**
	 * Queue will be moved.
	 */
	public void moveQueue()
	{
		// No animation is started while the battle GUI is inactive, because coroutines cannot run
		// on an inactive object.
		if(GameGUIController.Instance.BattleGUI.gameObject.activeSelf)
		{
			StartCoroutine(moveQueueAsync());
		}
	}

	/**
	 * Refresh all slot units.
	 */
	public override void refreshView()
	{
		List<BoardEntity> battleQueue = queueModel.BattleQueue;
		
		for (int i = 0; i < slots.Count; i++) 
		{
			slots[i].setUnit(battleQueue[i % battleQueue.Count]);
		}
	}

	/**
	 * Disable view using base method.
	 */
	public override void disableView()
	{
		gameObject.SetActive(false);
	}

	/**
	 * The unit killed will be destroyed.
	 */
	public void destroyUnit(QueueSlot _slot)
	{
		_slot.hideSlot();
		unitsToDestroy.Add(_slot.OwnedEntity);
		// Restarting the coroutine by name makes a burst of deaths share one pass instead of
		// several racing over the same slots.
		StopCoroutine("updateQueue");
		StartCoroutine("updateQueue");
	}

	/**
	 * Slot queue will be update.
	 */
	private IEnumerator updateQueue()
	{
		yield return new WaitForSeconds(0.1f);

		List<BoardEntity> queue = queueModel.BattleQueue;

		while(true)
		{
			int idx = -1;

			// Finds the rightmost slot that has started fading; this loop repeats until no slot is
			// below full alpha.
			for (int i = slots.Count -1; i >= 0; i--) 
			{
				if(slots[i].AlphaTweenValue < 1) 
				{
					idx = i;
					break;
				}
			}

			if(idx == -1) 
			{
				yield break;
			}

			while(slots[idx].AlphaTweenValue > 0) 
			{
				yield return null;
			}

			// When the faded slot is the last one, nothing shifts and it is only faded back in.
			if(idx < (slots.Count - 1))
			{
				for (int i = idx +1; i < slots.Count; i++) 
				{
					slots[i].moveLeft();
				}
				
				yield return new WaitForSeconds(slots[idx+1].PositionTweenDuration);
				
				int queueIdx = idx;
				for(int i = idx; i < slots.Count; ++i)
				{
					// Dead units are skipped so they are not reloaded into a slot. unitsToDestroy
					// is never cleared, so it only grows during a battle.
					while(unitsToDestroy.Contains(queue[queueIdx % queue.Count]))
					{
						queueIdx++;
					}

					slots[i].setUnit(queue[queueIdx % queue.Count]);
					slots[i].resetAlpha();
					slots[i].resetPosition();
					queueIdx++;
				}
			}
			
			slots[slots.Count - 1].showSlot();
			
			yield return new WaitForSeconds(slots[slots.Count - 1].AlphaTweenDuration);
		}
	}

	/**
	 * Move the unit queue.
	 */
	private IEnumerator moveQueueAsync(int _slotId = 0)
	{
		// Waiting one frame lets a second call in the same frame see isPlaying and queue itself.
		yield return null;

		if(isPlaying)
		{
			// A move that arrives during an animation is stored and replayed once this one ends.
			repeatTimes++;
			slotBegin.Add(_slotId);
			yield break;
		}
		
		isPlaying = true; 
		
		slots[_slotId].hideSlot();
		yield return new WaitForSeconds(slots[_slotId].AlphaTweenDuration);
		
		for(int i = _slotId + 1; i < slots.Count; ++i)
		{
			slots[i].moveLeft();
		}
		
		// Reads the slot after _slotId, so at least two slots are needed.
		yield return new WaitForSeconds(slots[_slotId + 1].PositionTweenDuration);
		
		List<BoardEntity> queue = queueModel.BattleQueue;
		
		for(int i = _slotId; i < slots.Count; ++i)
		{
			// Slot i is loaded with queue entry i, which matches the queue already rotated by the
			// model.
			slots[i].setUnit(queue[i % queue.Count]);
			slots[i].resetAlpha();
			slots[i].resetPosition();
		}
			
		slots[slots.Count - 1].showSlot();
			
		yield return new WaitForSeconds(slots[_slotId].AlphaTweenDuration);
		
		if(repeatTimes > 0)
		{
			repeatTimes--;
			// The next stored move starts before isPlaying is cleared, but it waits a frame first,
			// so by the time it checks isPlaying the flag is already false.
			StartCoroutine(moveQueueAsync(slotBegin[0]));
			slotBegin.RemoveAt(0);
		}
		
		isPlaying = false;
	}
}
