/*
 * Public grid queries and highlights, built on the pools and node states kept by the other part of
 * BoardField. The walkable-area and placement checks briefly set the moving entity's own cells to
 * FREE without touching visuals, run their test, and then set those cells back to UNIT. Highlight
 * methods replace a node's pooled visual with a new special clone, and HideWholeField later
 * destroys these clones. GetNodeAt assumes on-board coordinates, while the TryGet variants return
 * null when the coordinates are off the board.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class BoardField
{
	/// <summary>
	/// Requires InitializeBoard to have run first. Units are marked first, so a raycast hit on a
	/// unit's cell then turns that cell INACCESSIBLE.
	/// </summary>
	public void InitializeUnitAndCollisionNodes()
	{
		foreach (var unit in BattleMaster.Instance.UnitsController.getAvailableUnits())
		{
			this.SetNodes(unit.Properties.BoardPosition, unit.Properties.BoardSize, BoardNodeState.UNIT, true);
		}

		this.initializeCollisionNodes();
	}
    
	#region PUBLIC METHODS


	public void ReleaseNodes(Vector2 _position, Vector2 _size, bool _updateVisibility = true)
	{
		this.setNodes(_position, _size, BoardNodeState.FREE, _updateVisibility);
	}
    
	public void SetNodes(Vector2 _position, Vector2 _size, BoardNodeState _nodeState = BoardNodeState.UNIT, bool _updateVisibility = true)
	{
		this.setNodes(_position, _size, _nodeState, _updateVisibility);
	}

	/// <summary>
	/// Steps from the owner's position along the direction for up to _length cells. It stops before
	/// an off-board cell, an inaccessible cell or an ally's anchor cell; enemy cells do not stop
	/// it. For example, length 3 east from (2,2) with (4,2) inaccessible highlights only (3,2).
	/// </summary>
	public List<BoardNode> ShowChargePathForDirection(BoardDirection _direction, BoardEntity _owner, int _length)
	{
		var allies = BattleMaster.Instance.UnitsController.getAlliesOfEntity(_owner);
		var shownNodes = new List<BoardNode>();
		var vec = BoardHelper.TryGetVectorFromDirection(_direction).Value;

		for (int i = 1; i <= _length; i++)
		{
			var step = this.TryGetNodeAt(_owner.Properties.BoardPosition + vec * i);

			if (step == null || step.NodeState == BoardNodeState.INACCESSIBLE || this.IsNodeTakenByEntity(step, allies))
				break;

			this.SetNodeAsSpecial(step);
			shownNodes.Add(step);
		}

		return shownNodes;
	}

	/// <summary>
	/// Compares only each entity's anchor cell at BoardPosition, so other cells of a larger
	/// footprint do not count. GetNodeAt has no bounds check, so every position must lie on the
	/// board.
	/// </summary>
	public bool IsNodeTakenByEntity(BoardNode _node, List<BoardEntity> _entities)
	{
		foreach (var ent in _entities)
		{
			if (_node == this.GetNodeAt(ent.Properties.BoardPosition))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Highlights four straight arms of _length cells each, with nothing blocking them and
	/// off-board cells skipped. For example, owner at (0,0) with length 2 gives (0,1), (0,2), (1,0)
	/// and (2,0).
	/// </summary>
	public List<BoardNode> ShowCrossArea(BoardEntity _owner, int _length)
	{
		var owner = _owner.Properties.BoardPosition;
		var shownNodes = new List<BoardNode>();
		int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;

		for (int i = 1; i <= _length; i++)
		{
			var up = this.TryGetNodeAt((int)owner.x, (int)owner.y + i);
			var down = this.TryGetNodeAt((int)owner.x, (int)owner.y - i);
			var left = this.TryGetNodeAt((int)owner.x - i, (int)owner.y);
			var right = this.TryGetNodeAt((int)owner.x + i, (int)owner.y);

			if (up != null)
			{
				this.SetNodeAsSpecial(up);
				shownNodes.Add(up);
			}

			if (down != null)
			{
				this.SetNodeAsSpecial(down);
				shownNodes.Add(down);
			}

			if (left != null)
			{
				this.SetNodeAsSpecial(left);
				shownNodes.Add(left);
			}

			if (right != null)
			{
				this.SetNodeAsSpecial(right);
				shownNodes.Add(right);
			}

		}

		return shownNodes;
	}

	/// <summary>
	/// Returns the current visual to the pool matching the node's state, then gives the node a new
	/// special clone. The property setter moves that clone to the node's world position. Recording
	/// it in specialFields lets HideWholeField destroy it.
	/// </summary>
	public void SetNodeAsSpecial(BoardNode _node)
	{
		if (_node.NodeState != BoardNodeState.FREE)
			this.releaseTakenField(_node.VisualRepresentation);
		else
			this.releaseEmptyField(_node.VisualRepresentation);

		_node.VisualRepresentation = this.getSpecialFieldVisual();
		_node.showNode();

		this.specialFields.Add(_node.VisualRepresentation);
	}

	public BoardNode TryGetNodeAt(Vector2 _node)
	{
		return TryGetNodeAt((int)_node.x, (int)_node.y);
	}

	public BoardNode TryGetNodeAt(int _x, int _y)
	{
		if (_x < 0 || _y < 0 || _x >= (int)BattleSettings.Instance.size.x || _y >= (int)BattleSettings.Instance.size.y)
			return null;

		return this.boardData[_x, _y];
	}

    public BoardNode GetNodeAt(Vector2 _node)
    {
        return this.GetNodeAt((int)_node.x, (int)_node.y);
    }

    /// <summary>
    /// No bounds check, so out-of-range coordinates throw IndexOutOfRangeException.
    /// </summary>
    public BoardNode GetNodeAt(int _x, int _y)
    {
        return this.boardData[_x, _y];
    }

    public BoardNode TryGetEmptyNodeAround(Vector2 _node)
    {
        return TryGetEmptyNodeAround((int)_node.x, (int)_node.y);
    }

    /// <summary>
    /// Scans squares of radius 1 to 4 around the cell, skipping the centre and off-board cells. It
    /// returns the first FREE cell, going row by row from the lowest y. Inner cells are rescanned
    /// each round, and the result is null if nothing is free within radius 4.
    /// </summary>
    public BoardNode TryGetEmptyNodeAround(int _x, int _y)
	{
        int range,
            width = (int)BattleSettings.Instance.size.x,
            height = (int)BattleSettings.Instance.size.y;

        for (range = 1; range < 5; range++)
        {
            var startX = _x - range;
            var stopX = _x + range;

            var startY = _y - range;
            var stopY = _y + range;

            // Upper bounds are inclusive, so the whole square is checked; with range 1 around
            // (5,5) x and y in 4..6 are scanned.
            for (int y = startY; y <= stopY; y++)
            {
                for (int x = startX; x <= stopX; x++)
                {
                    if (x < 0 || y < 0 || x >= width || y >= height || (y == _y && x == _x))
                        continue;

                    if (this.boardData[x, y].NodeState == BoardNodeState.FREE)
                        return this.boardData[x, y];
                }
            }
        }

		return null;
	}

	public List<BoardNode> GetWalkableArea(BoardEntity _entity, int movePoints = 0)
	{
        int movePointsForPath = _entity.Properties.MovePoints;
        Vector2 position = _entity.Properties.BoardPosition,
		        size = _entity.Properties.BoardSize;

		// A positive movePoints overrides the entity's own MovePoints.
		if (movePoints > 0)
			movePointsForPath = movePoints;

		var walkableArea = new List<BoardNode>();
		// Without this, a ground mover would stop at once on its own UNIT cell. The footprint is
		// set back to UNIT afterwards, whatever state it held before.
		this.setNodes(position, size, BoardNodeState.FREE, false);
		this.getNodeWithinReach(_entity.Properties.MovementProperties.MovementType, (int)position.x, (int)position.y, size, movePointsForPath, ref walkableArea, true);
		this.setNodes(position, size, BoardNodeState.UNIT, false);

		return walkableArea;
	}

    /// <summary>
    /// Shows a footprint-sized rectangle at each reachable FREE node. An empty result is replaced
    /// by the entity's own node, so callers always get at least one node.
    /// </summary>
    public List<BoardNode> ShowWalkableArea(BoardEntity _entity, int movePoints = 0)
    {
		List<BoardNode> walkableArea = _instance.GetWalkableArea(_entity, movePoints);
		Vector2 entitySize = _entity.Properties.BoardSize;

		for (int i = 0; i < walkableArea.Count; i++)
		{
			if (walkableArea[i].NodeState == BoardNodeState.FREE)
				this.setNodesVisibility(new Vector2(walkableArea[i].X, walkableArea[i].Y), entitySize, true);
		}

        if (walkableArea.Count == 0)
            walkableArea.Add(_instance.GetNodeAt(_entity.Properties.BoardPosition));

        return walkableArea;
    }

    public void ShowTemporaryEnemyWalkableArea(BoardEntity _entity)
	{
		// Stopping every coroutine on this component first means only one preview timer runs at a
		// time.
		this.StopAllCoroutines();
		this.StartCoroutine(this.showTempEnemyField(_entity));
	}

	/// <summary>
	/// With _releaseAndSetCurrent, the entity's current cells count as free. For example, a 2x2
	/// entity at (3,3) may move to (4,3) even though column 4 overlaps. The footprint is restored
	/// to UNIT on both return paths.
	/// </summary>
	public bool IsPlaceEmpty(Vector2 _position, Vector2 _size, Vector2 _currentPosition, bool _releaseAndSetCurrent = true)
	{
		int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;

		if (_releaseAndSetCurrent)
			this.setNodes(_currentPosition, _size, BoardNodeState.FREE, false);

		for (int x = (int)_position.x; x <= (int)(_position.x + (_size.x - 1)); x++)
		{
			for (int y = (int)_position.y; y <= (int)(_position.y + (_size.y - 1)); y++)
			{
				if (x >= width || y >= height || this.boardData[x, y].NodeState != BoardNodeState.FREE)
				{
					if (_releaseAndSetCurrent)
						this.setNodes(_currentPosition, _size, BoardNodeState.UNIT, false);

					return false;
				}
			}
		}

		if (_releaseAndSetCurrent)
			this.setNodes(_currentPosition, _size, BoardNodeState.UNIT, false);

		return true;
	}

	public bool IsPlaceEmptyWithinArea(Vector2 _position, Vector2 _size, Rect _area, Vector2 _currentPosition)
	{
		int width = (int)BattleSettings.Instance.size.x,
			height = (int)BattleSettings.Instance.size.y;

		// Clamps the area to the board, and keeps each maximum at least equal to its minimum.
		_area.xMin = Mathf.Clamp(_area.xMin, 0f, width);
		_area.xMax = Mathf.Clamp(_area.xMax, _area.xMin, width);

		_area.yMin = Mathf.Clamp(_area.yMin, 0f, height);
		_area.yMax = Mathf.Clamp(_area.yMax, _area.yMin, height);

		// The whole footprint must fit inside the area. For example, xMax 5 with position.x 4 and
		// size.x 2 gives 6 > 5, so it fails.
		if (_position.x < _area.xMin || (_position.x + _size.x) > _area.xMax || _position.y < _area.yMin || (_position.y + _size.y) > _area.yMax)
			return false;

		return this.IsPlaceEmpty(_position, _size, _currentPosition);
	}

	public bool IsPlaceEmptyWithinReach(Vector2 _position, Vector2 _size, int _distance, Vector2 _currentPosition)
	{
		// Manhattan distance between the anchors, e.g. (2,2) to (4,3) costs 3. The occupancy of
		// cells in between is not considered.
		int moves = Mathf.Abs((int)(_position.x - _currentPosition.x)) + Mathf.Abs((int)(_position.y - _currentPosition.y));

		if (moves > _distance)
			return false;

		return this.IsPlaceEmpty(_position, _size, _currentPosition);
	}

	/// <summary>
	/// Same raycast as initializeCollisionNodes, but only FREE cells are tested, so unit and
	/// already-inaccessible cells keep their state.
	/// </summary>
	public void initializeAdditionalCollisionFields()
	{
		int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;
		Vector3 pivot = BoardHelper.BoardPivot;
		Vector3 tileSize = BoardHelper.CellSize;

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				var node = this.boardData[x, y];

                if (node.NodeState == BoardNodeState.FREE)
                {
				    if (Physics.Raycast(pivot + new Vector3(tileSize.x * (float)x, tileSize.y + 1, tileSize.z * (float)y), Vector3.down, 5f, ARENA_COLLISION_BITMASK))
                    {
                        this.SetNodes(new Vector2(x, y), Vector2.one, BoardNodeState.INACCESSIBLE, true );
                    }
                }
			}
		}
	}

	#endregion
}
