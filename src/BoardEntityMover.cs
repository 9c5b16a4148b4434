/*
 * Walks an entity along a BoardPath one node at a time in a coroutine, then queues the MOVE_END
 * step when it arrives. A single static instance, set in Awake, runs all of these coroutines, so
 * one must be awake before any move starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Board entity mover moves entities
/// </summary>
public class BoardEntityMover : MonoBehaviour
{
	private static BoardEntityMover _instance;

	/// <summary>
	/// Moves the entity along path.
	/// </summary>
	/// <param name="_entity">Entity.</param>
	/// <param name="_path">Path.</param>
	public static void MoveEntityAlongPath(BoardEntity _entity, BoardPath _path)
	{
		_instance.StartCoroutine(_instance.moveEntity(_entity, _path));
	}

	private IEnumerator moveEntity(BoardEntity _entity, BoardPath _path)
	{
		// Waits one frame first. The first path node is then dropped, and the second node becomes
		// the first target.
		yield return null;
		_path.popFirstNode();
		BoardNode nextNode = _path.popFirstNode();
		if (nextNode == null || _entity == null)
		{
			// When there is no node to move to, MOVE_END goes straight to the battle state machine
			// instead of through the queue.
			BattleMaster.Instance.BattleFSM.selectAction(Action.MOVE_END);
			yield break;
		}

		while (true)
		{
			if (!_entity)
			{
				// If the entity is destroyed partway along the path, the coroutine ends and no
				// MOVE_END is sent.
				yield break;
			}

			Vector3 direction = nextNode.WorldPosition - _entity.transform.position;
			// A node counts as reached once the entity is within 0.2 units of it.
			if (direction.magnitude < .2f)
			{
				Vector2 lastTile = new Vector2(nextNode.X, nextNode.Y);
				nextNode = _path.popFirstNode();
				if (nextNode == null)
				{
					_entity.Move(Vector3.zero);
					_entity.setTilePosition(lastTile);
					_entity.adjustFinalRotation();
					ActionsQueuer.Instance.addAction(new NextStateAfterAction(_entity, Action.MOVE_END));
					yield break;
				}
			}

			_entity.Move(direction.normalized * Time.deltaTime * 300);
			yield return null;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
