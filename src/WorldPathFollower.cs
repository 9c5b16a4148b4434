/*
 * Steers an owner along a BoardPath by exposing a unit MoveDirection toward the next node; it
 * never moves the owner itself. setOwner must be called first, or setPath ignores the path. A
 * per-frame coroutine pops nodes as they are reached. It zeroes MoveDirection once the path
 * empties or the distance to the current node grows or barely changes.
 */
using UnityEngine;
using System.Collections;

public class WorldPathFollower : MonoBehaviour {

	private Vector3 direction;
	private Vector3 moveDirection;
	private Transform owner;
	private BoardPath currentPath;
	public Vector3 MoveDirection
	{
		get { return moveDirection;}
	}
	/// <summary>
	/// A rise in distance sets DrifftedAway and a change smaller than NoMovementError sets
	/// BellowNoMovementError; either one ends following. Reset puts the last distance at
	/// float.MaxValue, so the first update raises neither flag.
	/// </summary>
	private class FollowErrorController
	{
		[System.Flags]
		public enum State {Ok = 0, DrifftedAway = 1 << 0, BellowNoMovementError = 1 << 1}
		private float lastDistanceToNode;
		private State state = State.Ok;

		public FollowErrorController()
		{
			Reset();
		}

		public State CurrentState
		{
			get {return state;}
		}

		public void UpdateDistance(float newDistance)
		{
			if(newDistance > lastDistanceToNode)
			{
				state |= State.DrifftedAway;
			}
			if(Mathf.Abs(newDistance-lastDistanceToNode) < MovementSettings.Instance.NoMovementError)
			{
				state |= State.BellowNoMovementError;
			}
			lastDistanceToNode = newDistance;
		}
		
		public void NodeHasChanged()
		{
			Reset();
		}

		private void Reset()
		{
			lastDistanceToNode = float.MaxValue;
			state = State.Ok;
		}
	}

	public void setOwner(Transform _owner)
	{
		owner = _owner;
	}

	public bool isEndingFollowing()
	{
		if(currentPath != null && currentPath.Length <= 1 && direction.magnitude < 0.5f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops by name, which works because setPath starts the coroutine by the same string.
	/// </summary>
	public void stop()
	{
		StopCoroutine("followPath");
		currentPath = null;
		moveDirection = Vector3.zero;
	}

	public void setPath(BoardPath _newPath)
	{
		if(_newPath == null || _newPath.Length == 0)
			return;
		if(owner != null)
		{
			StopCoroutine("followPath");
			currentPath = _newPath;
			StartCoroutine("followPath");
		}
	}

	private IEnumerator followPath()
	{
		BoardNode _nextNode = currentPath.popFirstNode();
		if(_nextNode == null)
		{
			currentPath = null;
			moveDirection = Vector3.zero;
			yield break;
		}

		direction = _nextNode.WorldPosition-owner.position;
		yield return null;
		
		FollowErrorController errorController = new FollowErrorController();
		while(errorController.CurrentState == FollowErrorController.State.Ok)
		{
			// Within 0.1 units it takes the next node and resets the tracker, since the distance
			// jumps when the target changes.
			if(direction.magnitude < 0.1f)
			{
				_nextNode = currentPath.popFirstNode();
				errorController.NodeHasChanged();
				if(_nextNode == null)
					break;
			}
			direction = _nextNode.WorldPosition-owner.position;
			moveDirection = direction.normalized;
			errorController.UpdateDistance(direction.magnitude);
			yield return null;
		}

		currentPath = null;
		moveDirection = Vector3.zero;
	}
}
