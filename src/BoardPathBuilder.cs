using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* over a grid of BoardNodes: the battle board (Initialize) or a grid a caller lays out
/// (InitializeForData, then CalculatePath with that grid). A path starts with the start node and
/// ends with the target node; an unreachable target gives an empty path. Steps go to the four
/// neighbours at a cost of 1, as the walkable area of BoardField does.
/// </summary>
public class BoardPathBuilder : MonoBehaviour
{
	/// <summary>
	/// The obstacles of the world map, as WorldPathfinder's sphere cast sees them.
	/// </summary>
	private const int WORLD_OBSTACLES_BITMASK = (1 << 16) | (1 << 8);

	private static BoardNode[,] boardNodes;
	private static bool[,] closedNodes;
	private static BoardNode[,] parentNodes;

	/// <summary>
	/// Takes the battle board built by BoardField.InitializeBoard.
	/// </summary>
	public static void Initialize()
	{
		boardNodes = BoardField.Instance.GetCurrentGrid();
		allocateSearchData(boardNodes.GetLength(0), boardNodes.GetLength(1));
	}

	/// <summary>
	/// Prepares the search for a grid of that size given later to CalculatePath.
	/// </summary>
	public static void InitializeForData(Vector2 _size)
	{
		allocateSearchData((int)_size.x, (int)_size.y);
	}

	public static void ClearUnusedElements()
	{
		boardNodes = null;
		closedNodes = null;
		parentNodes = null;
	}

	/// <summary>
	/// Without a grid the battle board is searched. Nodes are walkable by their state: a walker
	/// needs FREE cells, a flyer only avoids units, for the whole footprint of the entity (a null
	/// entity walks with size 1). The target node is always entered; callers free it or their own
	/// cells first when needed. With _checkWorldObstacles, a step is also refused when a sphere
	/// cast between the two nodes hits an obstacle of the world map, and diagonal steps are allowed.
	/// </summary>
	public static BoardPath CalculatePath(BoardEntity _entity, Vector2 _from, Vector2 _to, BoardNode[,] _nodesField = null, bool _checkWorldObstacles = false)
	{
		BoardNode[,] nodes = _nodesField;
		if (nodes == null)
		{
			nodes = boardNodes != null ? boardNodes : BoardField.Instance.GetCurrentGrid();
		}

		int width = nodes.GetLength(0), height = nodes.GetLength(1);
		if (closedNodes == null || closedNodes.GetLength(0) != width || closedNodes.GetLength(1) != height)
		{
			allocateSearchData(width, height);
		}
		else
		{
			System.Array.Clear(closedNodes, 0, closedNodes.Length);
			System.Array.Clear(parentNodes, 0, parentNodes.Length);
		}

		BoardPath path = new BoardPath();
		// Cells are the nearest whole indices: WorldPathfinder's start and goal rows are halves for an odd length.
		int fromX = (int)(_from.x + 0.5f), fromY = (int)(_from.y + 0.5f), toX = (int)(_to.x + 0.5f), toY = (int)(_to.y + 0.5f);
		if (!isInside(fromX, fromY, width, height) || !isInside(toX, toY, width, height))
		{
			return path;
		}

		EntityMovementType movementType = EntityMovementType.GROUND;
		Vector2 size = Vector2.one;
		if (_entity != null)
		{
			movementType = _entity.Properties.MovementProperties.MovementType;
			size = _entity.Properties.BoardSize;
		}

		BoardNode start = nodes[fromX, fromY], target = nodes[toX, toY];
		start.G = 0;
		start.H = heuristic(start, target, _checkWorldObstacles);
		start.F = start.H;
		List<BoardNode> open = new List<BoardNode>();
		open.Add(start);

		while (open.Count > 0)
		{
			BoardNode current = popBest(open);
			if (current == target)
			{
				for (BoardNode node = target; node != null; node = parentNodes[node.X, node.Y])
				{
					path.addAtBegining(node);
				}
				return path;
			}
			closedNodes[current.X, current.Y] = true;

			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					bool diagonal = dx != 0 && dy != 0;
					if ((dx == 0 && dy == 0) || (diagonal && !_checkWorldObstacles))
					{
						continue;
					}

					int x = current.X + dx, y = current.Y + dy;
					if (!isInside(x, y, width, height) || closedNodes[x, y])
					{
						continue;
					}

					BoardNode next = nodes[x, y];
					if (next != target && !isWalkable(nodes, x, y, size, movementType))
					{
						continue;
					}
					if (_checkWorldObstacles && isWorldStepBlocked(current, next))
					{
						continue;
					}

					float g = current.G + (diagonal ? 1.41421356f : 1f);
					bool opened = open.Contains(next);
					if (!opened || g < next.G)
					{
						next.G = g;
						next.H = heuristic(next, target, _checkWorldObstacles);
						next.F = next.G + next.H;
						parentNodes[x, y] = current;
						if (!opened)
						{
							open.Add(next);
						}
					}
				}
			}
		}

		return path;
	}

	#region private methods

	private static void allocateSearchData(int _width, int _height)
	{
		closedNodes = new bool[_width, _height];
		parentNodes = new BoardNode[_width, _height];
	}

	private static bool isInside(int _x, int _y, int _width, int _height)
	{
		return _x >= 0 && _y >= 0 && _x < _width && _y < _height;
	}

	/// <summary>
	/// The open node of lowest F; of equal ones, the lowest H, then the first opened.
	/// </summary>
	private static BoardNode popBest(List<BoardNode> _open)
	{
		int best = 0;
		for (int i = 1; i < _open.Count; i++)
		{
			if (_open[i].F < _open[best].F || (_open[i].F == _open[best].F && _open[i].H < _open[best].H))
			{
				best = i;
			}
		}
		BoardNode node = _open[best];
		_open.RemoveAt(best);
		return node;
	}

	/// <summary>
	/// Manhattan distance on the board, octile distance when diagonal steps are allowed.
	/// </summary>
	private static float heuristic(BoardNode _node, BoardNode _target, bool _diagonal)
	{
		int dx = Mathf.Abs(_node.X - _target.X), dy = Mathf.Abs(_node.Y - _target.Y);
		if (!_diagonal)
		{
			return dx + dy;
		}
		return Mathf.Max(dx, dy) + 0.41421356f * Mathf.Min(dx, dy);
	}

	/// <summary>
	/// As BoardField.IsPlaceWalkable: the whole footprint inside the grid, FREE for walkers, not
	/// UNIT for flyers.
	/// </summary>
	private static bool isWalkable(BoardNode[,] _nodes, int _x, int _y, Vector2 _size, EntityMovementType _movementType)
	{
		int width = _nodes.GetLength(0), height = _nodes.GetLength(1);
		for (int x = _x; x < _x + (int)_size.x; x++)
		{
			for (int y = _y; y < _y + (int)_size.y; y++)
			{
				if (!isInside(x, y, width, height))
				{
					return false;
				}

				BoardNodeState state = _nodes[x, y].NodeState;
				if ((_movementType == EntityMovementType.GROUND && state != BoardNodeState.FREE) ||
					(_movementType == EntityMovementType.FLYING && state == BoardNodeState.UNIT))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A sphere of half a world cell swept from one node to the next.
	/// </summary>
	private static bool isWorldStepBlocked(BoardNode _from, BoardNode _to)
	{
		Vector3 step = _to.WorldPosition - _from.WorldPosition;
		RaycastHit hit;
		return Physics.SphereCast(_from.WorldPosition, WorldPathfindingSettings.Instance.cellSize * 0.5f, step, out hit, step.magnitude, WORLD_OBSTACLES_BITMASK);
	}

	#endregion
}
