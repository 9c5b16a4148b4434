/*
 * Holds one grid cell: its coordinates, world position, occupancy state, current scene visual, and
 * scratch values used by searches. Assigning a visual moves it to the cell's world position, and
 * visibility is toggled by activating or deactivating that object. Nodes compare by F for sorting,
 * through the static Comparer instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Clasa retine informatii referitoare la finite de pe tabla de joc (pozitia, starea campului, caracteristici, reprezentarea grafica, etc.).
/// </summary>
public class BoardNode : IComparer<BoardNode>, IIndexedObject
{
    #region private fields

    private int xPos, yPos;
    private Vector3 worldPosition;
    private GameObject visualRepresentation;
    private BoardNodeState nodeState;
    /// <summary>
    /// Path-search scratch costs. Compare orders nodes by F.
    /// </summary>
    private float gPathValue, hPathValue, fPathValue;
    private int index;
    /// <summary>
    /// Best remaining move budget recorded by BoardField's flood fill.
    /// </summary>
    private float distance;

    #endregion

    #region constructor

    public BoardNode(int x, int y)
    {
        this.setNode(x, y);
    }

    public BoardNode(Vector2 _tile) : this((int)_tile.x, (int)_tile.y)
    {
    }

    /// <summary>
    /// The copy shares the same visual GameObject. Distance is not copied, so it starts at 0.
    /// </summary>
    public BoardNode(BoardNode _node)
    {
        this.xPos = _node.xPos;
        this.yPos = _node.yPos;
        this.worldPosition = _node.worldPosition;
        this.visualRepresentation = _node.visualRepresentation;
        this.fPathValue = _node.fPathValue;
        this.gPathValue = _node.gPathValue;
        this.hPathValue = _node.hPathValue;
        this.nodeState = _node.nodeState;
        this.index = _node.index;
    }

    #endregion

    #region public properties

    public int X { get { return this.xPos; } set { this.xPos = value; } }
    public int Y { get { return this.yPos; } set { this.yPos = value; } }

    public Vector3 WorldPosition { get { return this.worldPosition; } set { this.worldPosition = value; } }

    /// <summary>
    /// The setter also moves the new visual to worldPosition.
    /// </summary>
    public GameObject VisualRepresentation { get { return this.visualRepresentation; } set { this.visualRepresentation = value; this.updateVisualTile(); } }

    public BoardNodeState NodeState { get { return this.nodeState; } set { this.nodeState = value; } }

    public float G { get { return this.gPathValue; } set { this.gPathValue = value; } }
    public float F { get { return this.fPathValue; } set { this.fPathValue = value; } }
    public float H { get { return this.hPathValue; } set { this.hPathValue = value; } }

    public int Index { get { return this.index; } set { this.index = value; } }

	public float Distance { get { return this.distance; } set { this.distance = value; } }

    #endregion

    /// <summary>
    /// Compares coordinates only, not state or visual.
    /// </summary>
    public bool isTheSameNode(BoardNode _other)
    {
        if (this.xPos != _other.xPos || this.yPos != _other.yPos)
            return false;

        return true;
    }

    public void hideNode()
	{
		this.setNodeVisibility(false);
	}

	public void showNode()
	{
		this.setNodeVisibility(true);
	}

    public override string ToString()
    {
        return string.Format("X={0}, Y={1}, NodeStateType={2}]", this.X, this.Y, this.NodeState);
    }

    #region private methods

	void setNodeVisibility(bool visible)
    {
        if (this.visualRepresentation != null)
            this.visualRepresentation.SetActive(visible);
    }

    void setNode(int _x, int _y)
    {
        this.xPos = _x;
        this.yPos = _y;

        // World position is computed only during a fight; otherwise it stays at Vector3.zero.
        if (GameMaster.Instance.CurrentGameState == GameMaster.GameState.FIGHT)
        {
            this.worldPosition = BoardHelper.GridToWorldPosition(new Vector2(_x, _y));
        }

        this.updateVisualTile();
    }

    void updateVisualTile()
    {
        if (this.visualRepresentation != null)
            this.visualRepresentation.transform.position = this.worldPosition;
    }

    #endregion

    #region IComparer

    // dummy object to sort with
    public static readonly BoardNode Comparer = new BoardNode(0, 0);

    /// <summary>
    /// Orders by ascending F, so nodes with lower total cost sort first.
    /// </summary>
    public int Compare(BoardNode _first, BoardNode _second)
    {
		if (_first.F < _second.F)
			return -1;
		
		if (_first.F > _second.F)
			return 1;
		
		return 0;
    }

    #endregion
}
