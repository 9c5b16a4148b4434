/*
 * Drives an overworld enemy through a FollowControl: each frame in the world-map state, Update
 * turns the controller's 2D input into movement of owner, while SetTarget and ClearTarget, called
 * by an attention trigger on player enter and exit, start and stop following. Hold and deactivate
 * pause both the controller and owner; activate resumes them, creating the controller if needed.
 */
using System;
using UnityEngine;

/// <summary>
/// Dynamic enemy attribute.
/// Used to change enemy behaivour from following player to waiting for him or since any conditions of attention state.
/// </summary>
public class DynamicEnemyAttribute : Attribute 
{
	[SerializeField]
	protected AttentionTrigger attentionTrigger;

	private FollowControl input;

	public virtual void Hold()
	{
		deactivate();
	}

	public virtual void Wait(float holdTime)
	{
		WaitWithFollowFor (holdTime);
	}

	public virtual void SetTarget(GameObject _target)
	{
		input.Follow (_target);
	}

	public virtual void ClearTarget(GameObject _target)
	{
		input.Unfollow ();
		input.Stop ();
	}

	public void WaitWithFollowFor(float minHoldTime)
	{
		input.WaitWithFollowFor (minHoldTime);
	}

	private void OnEnable()
	{
		createController();
	}

	private void createController()
	{
		input = new FollowControl(gameObject);
		input.Activate();
	}

	private void Update()
	{
		// The input's x and y map to world x and z with no vertical part, e.g. (0.5, -1) becomes
		// (0.5, 0, -1).
		if (owner!=null && input!=null && !owner.IsInRiskOfInfiniteFall() && GameMaster.Instance.CurrentGameState == GameMaster.GameState.WORLD_MAP)
		{
			Vector2 inputValue = input.InputValue;
			owner.Move(new Vector3(inputValue.x, 0.0f, inputValue.y));
		}
	}


	#region Activation and Deactivation

	public override void activate()
	{
		if (input != null)
		{
			input.Activate();
		}
		else
		{
			createController();
			input.Activate();
		}
		
		if (owner != null)
		{
			owner.Enable();
		}
	}
	
	public override void deactivate()
	{
		if (input != null)
		{
			input.Deactivate();
		}
		
		if (owner != null)
		{
			owner.Disable(false);
		}
	}
	
	#endregion
}
