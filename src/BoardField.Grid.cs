/*
 * Keeps the battle grid's node states and the scene objects that draw them. InitializeBoard builds
 * a node for every cell of BattleSettings.Instance.size. It then fills two pools of pre-made
 * visuals, one for free cells and one for occupied cells, and hands every node a free-cell visual.
 * setNodes and setNodesVisibility move visuals between the pools and the nodes as states change or
 * the board is redrawn. getNodeWithinReach does a budgeted flood fill over the grid, and
 * showTempEnemyField uses it to show an enemy's reach for three seconds. Most grid methods require
 * InitializeBoard to have run, because boardData stays null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Clasa ce retine informatii referitoare la nodurile de pe tabla de joc (pozitia lor, campurile vizuale, starea, reprezentarea grafica, etc.).
/// </summary>
public partial class BoardField : MonoBehaviour
{
	/// <summary>
	/// Bit mask for physics layer 12 only. The downward raycasts in initializeCollisionNodes and
	/// initializeAdditionalCollisionFields hit colliders on that layer and ignore all others.
	/// </summary>
	private static int ARENA_COLLISION_BITMASK = 1 << 12;

    /// <summary>
    /// When true, getNodeWithinReach returns at once, so every walkable-area query comes back
    /// empty.
    /// </summary>
    public bool DisablePaths { get; set; }

    #region private fields

	/// <summary>
	/// Set in Awake, so whichever BoardField wakes last becomes Instance.
	/// </summary>
	static BoardField _instance;

    /// <summary>
    /// Templates cloned for free cells, occupied cells and highlighted cells. DestroyBoard keeps
    /// these three under their parent and destroys every other child.
    /// </summary>
    [SerializeField] private GameObject emptyField, takenField, specialField;

    /// <summary>
    /// Indexed as [x, y], with x below size.x and y below size.y. It is null before InitializeBoard
    /// and after DestroyBoard, and most loops check for that.
    /// </summary>
    BoardNode[,] boardData;

    /// <summary>
    /// emptyFields and takenFields are pools of spare visuals, taken from the front and returned to
    /// the back. tempEnemyNodes holds the enemy-preview markers, and specialFields holds the
    /// highlight clones that HideWholeField destroys.
    /// </summary>
    List<GameObject> emptyFields = new List<GameObject>(), takenFields = new List<GameObject>(), tempEnemyNodes = new List<GameObject>(), specialFields = new List<GameObject>();

    /// <summary>
    /// Entity whose preview is currently shown. A new request for the same entity keeps its markers
    /// instead of rebuilding them.
    /// </summary>
    BoardEntity lastTempNodesEntity;
	#endregion
	#region public properties

	/// <summary>
	/// Gets the board field instance.
	/// </summary>
	/// <value>The instance.</value>
	public static BoardField Instance { get { return _instance; } }

    #endregion

    #region public methods

    public BoardNodeState GetNodeState(int _x, int _y)
    {
        // Coordinates off the board read as INACCESSIBLE, so callers can probe neighbours without
        // their own bounds checks.
        if (_x >= (int)BattleSettings.Instance.size.x || _y >= (int)BattleSettings.Instance.size.y || _x < 0 || _y < 0)
            return BoardNodeState.INACCESSIBLE;

        return this.boardData[_x, _y].NodeState;
    }

    /// <summary>
    /// The order matters. Nodes must exist before setBoardVisualFields gives each one a pooled
    /// empty visual, and initializeVisualFields fills the pools first so that no extra clones are
    /// needed. The board then starts hidden.
    /// </summary>
    public void InitializeBoard()
    {
        this.boardData = new BoardNode[(int)BattleSettings.Instance.size.x, (int)BattleSettings.Instance.size.y];

        // create a node entry for each position on the grid and initialize it;
        for (int x = 0; x < (int)BattleSettings.Instance.size.x; x++)
        {
            for (int y = 0; y < (int)BattleSettings.Instance.size.y; y++)
            {
                this.boardData[x, y] = new BoardNode(x, y);
            }
        }

        this.initializeVisualFields();
        this.setBoardVisualFields();
        this.HideWholeField();
    }

    public void DestroyBoard()
    {
		// childIdx only moves past the three templates, so the child picked is always at index 0
		// to 2.
		int childIdx = 0;

		while (this.emptyField.transform.parent.childCount > 3)
		{
			var child = this.emptyField.transform.parent.GetChild(childIdx).gameObject;

			if (child != this.emptyField && child != this.specialField && child != this.takenField)
			{
				// Destroy is deferred to the end of the frame, so detaching the child is what
				// lowers childCount right away. Without it, the loop condition and
				// GetChild(childIdx) would not change within this frame.
				child.transform.parent = null;

				UnityEngine.Object.Destroy(child);
			}
			else
			{
				// It is one of the initial children
				childIdx++;
			}
		}

		// The pooled visuals were just destroyed as children, so the pools are emptied to drop the
		// dead references.
		this.emptyFields.Clear();
		this.takenFields.Clear();

        this.boardData = null;
    }

    #endregion

    #region public methods

    /// <summary>
    /// Returns the live array, not a copy, so writes through it change the board.
    /// </summary>
    public BoardNode[,] GetCurrentGrid()
	{
		return this.boardData;
	}

	public void HideField(Vector2 _position, Vector2 _size)
	{
		this.setNodesVisibility(_position, _size, false);
	}

	/// <summary>
	/// Returns every on-board node of the rectangle, now shown.
	/// </summary>
	public List<BoardNode> ShowField(Vector2 _position, Vector2 _size)
	{
		return this.setNodesVisibility(_position, _size, true);
	}

    public void ShowWholeField()
    {
        this.setNodesVisibility(Vector2.zero, BattleSettings.Instance.size, true);
    }

    public void HideWholeField()
    {
        this.setNodesVisibility(Vector2.zero, BattleSettings.Instance.size, false);

		if (this.specialFields.Count > 0)
		{
			// The i--, i++ pair nets to zero, so i stays 0. Each pass destroys and removes the
			// front element until the list is empty.
			for (int i = 0; i < this.specialFields.Count; i--, i++)
			{
				UnityEngine.Object.Destroy(this.specialFields[i]);
				this.specialFields.RemoveAt(i);
			}
		}
    }

    private void OnDisable()
    {
		// Destroys any preview markers left by showTempEnemyField when the component is disabled.
		for (int i = 0; i < this.tempEnemyNodes.Count; i++)
		{
			UnityEngine.Object.Destroy(this.tempEnemyNodes[i]);
		}

		this.tempEnemyNodes.Clear();
    }

    #endregion

    #region private methods
	/// <summary>
	/// The rectangle runs from position to position + size - 1 inclusive. For example, position
	/// (2,3) with size (2,1) visits (2,3) and (3,3). Off-board cells are skipped, and the nodes
	/// visited are returned.
	/// </summary>
	List<BoardNode> setNodesVisibility(Vector2 _position, Vector2 _size, bool visible)
	{
		int width = (int)BattleSettings.Instance.size.x,
            height = (int)BattleSettings.Instance.size.y;

		var nodes = new List<BoardNode>();

		if (this.boardData == null)
			return nodes;

		for (int x = (int)_position.x; x <= (int)(_position.x + (_size.x - 1)); x++)
		{
			for (int y = (int)_position.y; y <= (int)(_position.y + (_size.y - 1)); y++)
			{
				if (x < 0 || x >= width || y < 0 || y >= height)
					continue;

                // A destroyed special clone compares equal to null in Unity. In that case a pooled
                // base visual matching the node's state is swapped in.
                if (this.boardData[x, y].VisualRepresentation == null)
                {
                    // Has been made at some point invalid, choose a new base one
                    if (this.boardData[x, y].NodeState != BoardNodeState.FREE)
                        this.boardData[x, y].VisualRepresentation = this.getTakenFieldVisual();
                    else
                        this.boardData[x, y].VisualRepresentation = this.getEmptyFieldVisual();
                }

				if (visible)
					this.boardData[x, y].showNode();
				else
					this.boardData[x, y].hideNode();

				nodes.Add(this.boardData[x, y]);
			}
		}

		return nodes;
	}

    void setNodes(Vector2 _position, Vector2 _size, BoardNodeState _newFieldState, bool updateVisibility = true)
    {
        int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;

        if (boardData == null)
        {
            return;
        }

        for (int x = (int)_position.x; x <= (int)(_position.x + (_size.x - 1)); x++)
        {
            for (int y = (int)_position.y; y <= (int)(_position.y + (_size.y - 1)); y++)
            {
                if (x < 0 || x >= width || y < 0 || y >= height)
                    continue;

                var node = this.boardData[x, y];
				
				// Skipping cells already in the target state keeps a visual that is in use from
				// being released into a pool.
				if (node.NodeState == _newFieldState)
					continue;

                // With updateVisibility false only the states change. GetWalkableArea and
                // IsPlaceEmpty rely on this for temporary flips that leave the visuals alone.
                if (updateVisibility)
                {
					// Going from FREE to any other state swaps the empty visual for a taken one. A
					// change between two non-free states keeps the current visual.
					if (node.NodeState == BoardNodeState.FREE)
					{
						this.releaseEmptyField(node.VisualRepresentation);
						node.VisualRepresentation = this.getTakenFieldVisual();
                        
                        if (_newFieldState == BoardNodeState.UNIT)
                        {
                            var pa = node.VisualRepresentation.GetComponentInChildren<PlayAnimationOnShield>();
                            var setup = node.VisualRepresentation.GetComponentInChildren<SetupShieldIfTag>();

                            if (setup != null)
                                setup.Initialize();

                            // The shield animation plays only when Initialize leaves the setup
                            // reporting IsSetup.
                            if (setup != null && setup.IsSetup && pa != null)
                            {
                                pa.PlayAnimation();
                            }
                        }
					}
					else if (_newFieldState == BoardNodeState.FREE)
					{
						this.releaseTakenField(node.VisualRepresentation);
						node.VisualRepresentation = this.getEmptyFieldVisual();
					}
				}

                node.NodeState = _newFieldState;
            }
        }
    }

    /// <summary>
    /// Pre-fills both pools with one clone per cell, all parented like the templates. For example,
    /// an 8x6 board gets 48 empty and 48 taken clones.
    /// </summary>
    void initializeVisualFields()
    {
        int size = (int)BattleSettings.Instance.size.x * (int)BattleSettings.Instance.size.y;
        Transform parent = this.takenField.transform.parent;

        for (int i = 0; i < size; i++)
        {
            this.takenFields.Add((GameObject)Instantiate(this.takenField));
            this.emptyFields.Add((GameObject)Instantiate(this.emptyField));
            this.takenFields[this.takenFields.Count - 1].transform.parent = parent;
            this.emptyFields[this.emptyFields.Count - 1].transform.parent = parent;
        }
    }

    void setBoardVisualFields()
    {
        for (int x = 0; x < (int)BattleSettings.Instance.size.x; x++)
        {
            for (int y = 0; y < (int)BattleSettings.Instance.size.y; y++)
            {
                this.boardData[x, y].VisualRepresentation = this.getEmptyFieldVisual();
            }
        }
    }

    /// <summary>
    /// Takes the front of the pool. When the pool is empty it makes one fresh clone, which is not
    /// reparented like the pre-filled ones.
    /// </summary>
    GameObject getEmptyFieldVisual()
    {
        if (this.emptyFields.Count == 0)
            this.emptyFields.Add((GameObject)Instantiate(this.emptyField));

        var field = this.emptyFields[0];
        this.emptyFields.RemoveAt(0);

        return field;
    }

    void releaseEmptyField(GameObject _field)
    {
        if (_field == null)
            return;

        // Parks the object at the world origin before pooling it. It is not deactivated here.
        _field.transform.position = Vector3.zero;
        this.emptyFields.Add(_field);
    }

    GameObject getTakenFieldVisual()
    {
        if (this.takenFields.Count == 0)
            this.takenFields.Add((GameObject)Instantiate(this.takenField));

        var field = this.takenFields[0];
        this.takenFields.RemoveAt(0);

        return field;
    }

    void releaseTakenField(GameObject _field)
    {
        if (_field == null)
            return;

        _field.transform.position = Vector3.zero;
        this.takenFields.Add(_field);
    }

    /// <summary>
    /// Special visuals are never pooled: each call makes a new clone, and releaseSpecialField
    /// destroys it.
    /// </summary>
    GameObject getSpecialFieldVisual()
    {
        return (GameObject)Instantiate(this.specialField);
    }

    void releaseSpecialField(GameObject _specialField)
    {
        if (_specialField != null)
            Destroy(_specialField);
    }

    /// <summary>
    /// Recursive four-way flood fill. _distance is the remaining budget, and each step spends one.
    /// Node.Distance keeps the best budget seen at a cell, so a cell is expanded again only when
    /// reached with more budget. For example, budget 2 at (3,3) adds (3,3) with 2, (2,3) with 1 and
    /// (1,3) with 0.
    /// </summary>
    void getNodeWithinReach(EntityMovementType _movementType, int _x, int _y, Vector2 _size, float _distance, ref List<BoardNode> _nodes, bool _resetSaveDistance = false)
    {
        int width = (int)BattleSettings.Instance.size.x,
            height = (int)BattleSettings.Instance.size.y;

        if (this.boardData == null || DisablePaths)
            return;

		// Only the first call resets the distances; the recursive calls pass the default false.
		if (_resetSaveDistance)
		{
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					this.boardData[x, y].Distance = 0;
				}
			}
		}

        // Only single-cell entities collect nodes. Larger ones still recurse but add nothing.
        if (_size == Vector2.one && this.boardData[_x, _y].NodeState == BoardNodeState.FREE)
        {
            if (!_nodes.Contains(this.boardData[_x, _y]))
            {
                _nodes.Add(this.boardData[_x, _y]);
                this.boardData[_x, _y].Distance = _distance;
            }
            else if (this.boardData[_x, _y].Distance < _distance)
            {
                // An equal or smaller budget returns early, which ends the recursion on cells
                // already visited.
                this.boardData[_x, _y].Distance = _distance;
            }
            else
                return;
        }

		// Stops when the budget is spent, when a ground mover stands on any non-free cell, or when
		// a flyer stands on a unit cell. Flyers can cross INACCESSIBLE cells, but those cells
		// never enter the list.
		if (_distance <= 0 
            || (this.boardData[_x, _y].NodeState != BoardNodeState.FREE && _movementType == EntityMovementType.GROUND) 
			|| (this.boardData[_x, _y].NodeState == BoardNodeState.UNIT && _movementType == EntityMovementType.FLYING))
            return;

        _distance--;

        if (_x > 0)
            this.getNodeWithinReach(_movementType, _x - 1, _y, _size, _distance, ref _nodes);

        if (_x < width - 1)
            this.getNodeWithinReach(_movementType, _x + 1, _y, _size, _distance, ref _nodes);

        if (_y > 0)
            this.getNodeWithinReach(_movementType, _x, _y - 1, _size, _distance, ref _nodes);

        if (_y < height - 1)
            this.getNodeWithinReach(_movementType, _x, _y + 1, _size, _distance, ref _nodes);
    }

    /// <summary>
    /// True when any of the four neighbours that lie on the board is FREE.
    /// </summary>
    bool isAnyNodeFreeAround(int _x, int _y)
    {
        int width = (int)BattleSettings.Instance.size.x,
            height = (int)BattleSettings.Instance.size.y;

        if (_x > 0 && this.boardData[_x - 1, _y].NodeState == BoardNodeState.FREE)
            return true;

        if (_x < width - 1 && this.boardData[_x + 1, _y].NodeState == BoardNodeState.FREE)
            return true;

        if (_y > 0 && this.boardData[_x, _y - 1].NodeState == BoardNodeState.FREE)
            return true;

        if (_y < height - 1 && this.boardData[_x, _y + 1].NodeState == BoardNodeState.FREE)
            return true;

        return false;
    }

    /// <summary>
    /// Checks every footprint cell. Ground movers need all cells FREE, while flyers only need no
    /// UNIT cell. Running past the right or top edge fails.
    /// </summary>
    bool IsPlaceWalkable(EntityMovementType _enityType, Vector2 _position, Vector2 _size)
    {
        int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;

        for (int x = (int)_position.x; x <= (int)(_position.x + (_size.x - 1)); x++)
        {
            for (int y = (int)_position.y; y <= (int)(_position.y + (_size.y - 1)); y++)
            {
                if (x >= width || y >= height ||
                    (_enityType == EntityMovementType.GROUND && this.boardData[x, y].NodeState != BoardNodeState.FREE) ||
                    (_enityType == EntityMovementType.FLYING && this.boardData[x, y].NodeState == BoardNodeState.UNIT))
                    return false;
            }
        }

        return true;
    }

    void initializeCollisionNodes()
    {
        int width = (int)BattleSettings.Instance.size.x, height = (int)BattleSettings.Instance.size.y;
        Vector3 pivot = BoardHelper.BoardPivot;
        Vector3 tileSize = BoardHelper.CellSize;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Casts a 5-unit ray downward from one unit above tileSize.y over each cell, on
                // layer 12 only. A hit marks the cell INACCESSIBLE.
                if (Physics.Raycast(pivot + new Vector3(tileSize.x * (float)x, tileSize.y + 1, tileSize.z * (float)y), Vector3.down, 5f, ARENA_COLLISION_BITMASK))
                {
                    this.SetNodes(new Vector2(x, y), Vector2.one, BoardNodeState.INACCESSIBLE, true );
                }
            }
        }
    }

    IEnumerator showTempEnemyField(BoardEntity _entity)
    {
        // Markers belonging to a different entity are cleared at once. For the same entity they
        // stay, and only the 3-second timer restarts.
        if (this.tempEnemyNodes != null && this.tempEnemyNodes.Count > 0 && this.lastTempNodesEntity != _entity)
        {
            for (int i = 0; i < this.tempEnemyNodes.Count; i++)
            {
                Destroy(this.tempEnemyNodes[i]);
            }

            this.tempEnemyNodes.Clear();
        }

        yield return null;

        if (this.lastTempNodesEntity != _entity && _entity != null)
        {
            this.lastTempNodesEntity = _entity;
            int movePointsForPath = _entity.Properties.MovePoints;
            Vector2 position = _entity.Properties.BoardPosition,
			        size = _entity.Properties.BoardSize;

			var nodes = new List<BoardNode>();
			// The entity's own cells are freed without any visual change so the fill can start
			// there, then set back to UNIT.
			this.setNodes(position, size, BoardNodeState.FREE, false);
			this.getNodeWithinReach(_entity.Properties.MovementProperties.MovementType, (int)position.x, (int)position.y, size, movePointsForPath, ref nodes, true);
			this.setNodes(position, size, BoardNodeState.UNIT, false);

            yield return null;

            this.tempEnemyNodes = new List<GameObject>();
            int fieldIdx = 0;
            
            for (int i = 0; i < nodes.Count; i++)
            {
                // The footprint is UNIT again at this point, so the entity's own cell gets no
                // marker.
                if (nodes[i].NodeState == BoardNodeState.FREE)
                {
                    this.tempEnemyNodes.Add((GameObject)Instantiate(this.takenField));
                    this.tempEnemyNodes[fieldIdx].transform.position = nodes[i].WorldPosition;
                    fieldIdx++;
                }
            }
        }

        yield return new WaitForSeconds(3);

        // Clearing the stored entity after the wait lets the same entity's preview be built again
        // later.
        this.lastTempNodesEntity = null;

        if (this.tempEnemyNodes != null && this.tempEnemyNodes.Count > 0)
        {
            for (int i = 0; i < this.tempEnemyNodes.Count; i++)
            {
                Destroy(this.tempEnemyNodes[i]);
            }

            this.tempEnemyNodes.Clear();
        }
    }

    private void Awake()
    {
		_instance = this;
    }
    #endregion
}
