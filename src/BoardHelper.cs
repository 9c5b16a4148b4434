/*
 * Converts between board grid cells and world positions through static methods backed by the
 * single instance stored in Awake. Start derives the pivot and cell size from the board
 * transform's scale and the BattleSettings size, so conversions are valid only after Start has
 * run. The other helpers map between BoardDirection values, angles, unit vectors and neighbouring
 * cells, with y+1 as UP and x+1 as RIGHT.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardHelper : MonoBehaviour {
  private static BoardHelper  _instance;


  [SerializeField]
  private Transform           board;

  private Vector3             boardPivot;
  private Vector3             cellSize;


  public static Vector3 CellSize
      { get { return _instance.cellSize; } }

  public static Vector3 BoardPivot
      { get { return _instance.boardPivot; } }

  public static Vector3 GridToWorldPosition(int x, int y) {
    return GridToWorldPosition(new Vector2((float)x, (float)y));
  }
  /// <summary>
  /// Scales the cell coordinates and adds the pivot, so with unit cells and pivot (-4.5, 0, -4.5),
  /// cell (2,3) maps to (-2.5, 0.2, -1.5).
  /// </summary>
  public static Vector3 GridToWorldPosition(Vector2 _gridPosition) {
    Vector3 result  = new Vector3( _gridPosition.x * _instance.cellSize.x,
                                  _instance.cellSize.y + 0.1f,
                                  _gridPosition.y * _instance.cellSize.z) + _instance.boardPivot;

    return result;
  }

  /// <summary>
  /// Inverse of GridToWorldPosition: it removes the pivot, adds half a world unit and truncates
  /// toward zero, so with unit cells (-2.5, y, -1.5) maps back to (2,3).
  /// </summary>
  public static Vector2 WorldToGridPosition(Vector3 _worldPosition) {
    _worldPosition -= _instance.boardPivot;
    _worldPosition += new Vector3(0.5f, 0, 0.5f);
    Vector2   result = (Vector2)new Vector3((int)(_worldPosition.x / _instance.cellSize.x),
                                                 (int)(_worldPosition.z / _instance.cellSize.z));
    return result;
  }

  public static List<BoardDirection> GetSideDirections(BoardDirection _frontDirection) {
    if (_frontDirection == BoardDirection.UP || _frontDirection == BoardDirection.DOWN) {
      return new List<BoardDirection>() { BoardDirection.LEFT, BoardDirection.RIGHT };
    }

    return new List<BoardDirection>() { BoardDirection.UP, BoardDirection.DOWN };
  }

  public static List<Vector2> GetSidePositions(BoardDirection _direction, Vector2 position) {
    if (_direction == BoardDirection.UP || _direction == BoardDirection.DOWN) {
      return new List<Vector2>() { new Vector2(position.x - 1, position.y), new Vector2(position.x + 1, position.y) };
    }

    return new List<Vector2>() { new Vector2(position.x, position.y - 1), new Vector2(position.x, position.y + 1) };
  }

  /// <summary>
  /// Returns null for diagonal or identical nodes, because only a difference along exactly one axis
  /// gives a direction.
  /// </summary>
  public static BoardDirection? TryGetDirectionBetweenNodes(Vector2 _nodeA, Vector2 _nodeB) {
    Vector2   diff = _nodeB - _nodeA;
    if (diff.x != 0 && diff.y != 0) {
      return null;
    }

    BoardDirection?   result  = null;
    if (diff.x > 0) {
      result = BoardDirection.RIGHT;
    } else if (diff.x < 0) {
      result = BoardDirection.LEFT;
    } else if (diff.y < 0) {
      result = BoardDirection.DOWN;
    } else if (diff.y > 0) {
      result = BoardDirection.UP;
    }
    return result;
  }

  /// <summary>
  /// LEFT is 0, and the angle grows by 90 through UP, RIGHT and DOWN; any other value also gives 0.
  /// </summary>
  public static float DirectionToAngle(BoardDirection _direction) {
    if (_direction == BoardDirection.DOWN) {
      return 270;
    } else if (_direction == BoardDirection.LEFT) {
      return 0;
    } else if (_direction == BoardDirection.RIGHT) {
      return 180;
    } else if (_direction == BoardDirection.UP) {
      return 90;
    }

    return 0;
  }

  public static Vector2?  TryGetVectorFromDirection(BoardDirection _direction) {
    if (_direction == BoardDirection.DOWN) {
      return new Vector2(0, -1);
    } else if (_direction == BoardDirection.LEFT) {
      return new Vector2(-1, 0);
    } else if (_direction == BoardDirection.RIGHT) {
      return new Vector2(1, 0);
    } else if (_direction == BoardDirection.UP) {
      return new Vector2(0, 1);
    }

    return null;
  }

  void Start() {
    // The pivot is the board's lower corner shifted by half a world unit, so a board at the origin
    // scaled 10 by 10 gives (-4.5, 0, -4.5).
    _instance.boardPivot  = new Vector3(board.position.x - board.localScale.x / 2,
                                        board.position.y,
                                        board.position.z - board.localScale.z / 2) + new Vector3(0.5f, 0, 0.5f);
    // Cell y is fixed at 0.1, so GridToWorldPosition places points 0.2 above the pivot height.
    _instance.cellSize = new Vector3(board.localScale.x / BattleSettings.Instance.size.x,
                                     0.1f,
                                     board.localScale.z / BattleSettings.Instance.size.y);
  }

  void Awake() {
    _instance = this;
  }
}
