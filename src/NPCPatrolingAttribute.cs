using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NPC patroling attribute.
/// Implements patroling for enemy object in overworld
/// </summary>
public class NPCPatrolingAttribute : DynamicEnemyAttribute
{
	private GameObject baseTarget;
	[SerializeField]
	private GameObject[] pointsOfInterest;
	[SerializeField]
	private float minWaitTime = 2f;
	[SerializeField]
	private float maxWaitTime = 5f;
	
	private bool holdForPlayerToGetAway = false;
	private float holdForPlayerUntil;

	/// <summary>
	/// Wait the specific amount of time
	/// </summary>
	/// <param name="minHoldTime">Minimum hold time.</param>
	public virtual void Wait(float minHoldTime)
	{
		// Sets the deadline before the base call so the patrol loop sees the hold at once.
		holdForPlayerToGetAway = true;
		holdForPlayerUntil = Time.realtimeSinceStartup + minHoldTime;
		base.Wait(minHoldTime);
	}

	/// <summary>
	/// Enemy with this behaivour will try to follow player
	/// </summary>
	public override void Hold()
	{
		holdForPlayerToGetAway = true;
		base.Hold();
	}

	private void OnEnable()
	{
		// Every enable restarts patrolling from a fresh target choice.
		activate();
		StartCoroutine(StartPatroling());
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
		deactivate();
	}

	/// <summary>
	/// Set new target for comming to.
	/// Selected between point of interests (with random factor)
	/// </summary>
	private void SetNextTarget()
	{
		// With no points of interest the patrol coroutine is stopped for good.
		if (pointsOfInterest.Length == 0) 
		{
			StopAllCoroutines();
			return;
		}

		GameObject newTarget = pointsOfInterest [UnityEngine.Random.Range (0, pointsOfInterest.Length)];
		// A same point pick keeps the current target without refollowing it.
		if (baseTarget == null || baseTarget != newTarget) 
		{
			baseTarget = newTarget;
			SetTarget (baseTarget);
		}
	}

	private IEnumerator StartPatroling()
	{
		SetNextTarget ();

		while (true) 
		{
			if (holdForPlayerToGetAway)
			{
				// Clamped at zero so a passed deadline does not give a negative wait.
				float timeToWait = Mathf.Max(0f, holdForPlayerUntil - Time.realtimeSinceStartup);
				yield return new WaitForSeconds(timeToWait);
				
				// Patrol resumes only once the player is over 8 units away; otherwise the hold
				// check repeats every frame.
				if (Vector3.Magnitude(transform.position - GameMaster.Instance.Player.transform.position) > 8f)
				{
					holdForPlayerToGetAway = false;
					activate();
				}
			}
			else if (baseTarget == null || Vector3.Magnitude (transform.position - baseTarget.transform.position) < 1f) 
			{
				yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
				SetNextTarget ();
			}
			
			yield return null;
		}
	}
}
