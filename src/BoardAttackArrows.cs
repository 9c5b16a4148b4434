/*
 * Shows up to four attack arrows around a board cell, one for each orthogonal neighbour that is
 * FREE on BoardField and is also listed in the given area. The four arrow objects are created in
 * Start, so showing arrows needs Start to have run, and every show call hides all four first.
 * Arrow indices map to directions: 0 is y+1, 1 is x+1, 2 is y-1 and 3 is x-1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardAttackArrows : MonoBehaviour {
  private static BoardAttackArrows _instance   = null;
  public static BoardAttackArrows Instance
    { get { return _instance; } }

  [SerializeField]
  private GameObject      attackArrowObject;

  private GameObject[]    arrows;


  public void showArrowsForField(Vector2 _boardPosition, List<BoardNode> _area) {
    showArrowsForField((int)_boardPosition.x, (int)_boardPosition.y, _area);
  }

  /// <summary>
  /// Compares the grid position of all four arrow objects against the given cell, whether each
  /// arrow is currently active or hidden.
  /// </summary>
  public bool tileHasArrow(int _x, int _y) {
    for (int i = 0; i < 4; ++i) {
      Vector2     pos = BoardHelper.WorldToGridPosition(arrows[i].transform.position);
      if (pos.x == _x && pos.y == _y) {
        return true;
      }
    }
    return false;
  }
  public void showArrowsForField(int _x, int _y, List<BoardNode> _area) {
    hideArrows();

    if (BoardField.Instance.GetNodeState(_x, _y + 1) == BoardNodeState.FREE) {
      showArrowIfWithinArea(_area, arrows[0], _x, _y + 1);
    }
    if (BoardField.Instance.GetNodeState(_x + 1, _y) == BoardNodeState.FREE) {
      showArrowIfWithinArea(_area, arrows[1], _x + 1, _y);
    }
    if (BoardField.Instance.GetNodeState(_x, _y - 1) == BoardNodeState.FREE) {
      showArrowIfWithinArea(_area, arrows[2], _x, _y - 1);
    }
    if (BoardField.Instance.GetNodeState(_x - 1, _y) == BoardNodeState.FREE) {
      showArrowIfWithinArea(_area, arrows[3], _x - 1, _y);
    }
  }

  /// <summary>
  /// Counts the area nodes orthogonally adjacent to the position without checking node state, so
  /// for position (3,3) an area holding (3,4) and (2,3) yields 2.
  /// </summary>
  public int getNumberOfPossibleAttacks(Vector2 _boardPosition, List<BoardNode> _area) {
    int   x = (int)_boardPosition.x;
    int   y = (int)_boardPosition.y;
    int   counter = 0;

    for (int i = 0; i < _area.Count; ++i) {
      if (_area[i].X == x && _area[i].Y == y + 1 ||
          _area[i].X == x + 1 && _area[i].Y == y ||
          _area[i].X == x && _area[i].Y == y - 1 ||
          _area[i].X == x - 1 && _area[i].Y == y) {
        counter++;
      }
    }
    return counter;
  }

  public void hideArrows() {
    if (arrows != null) {
      for (int i = 0; i < arrows.Length; ++i) {
        arrows[i].SetActive(false);
      }
    }
  }

  private void showArrowIfWithinArea(List<BoardNode> _area, GameObject _arrow, int _x, int _y) {
    for (int i = 0; i < _area.Count; ++i) {
      if (_area[i].X == _x && _area[i].Y == _y) {
        setArrowPosition(_arrow, _x, _y);
        _arrow.SetActive(true);
        break;
      }
    }
  }

  private void setArrowPosition(GameObject _arrow, int _x, int _y) {
    Vector3         pos     = BoardHelper.GridToWorldPosition(_x, _y);
    // Lifts the arrow 0.2 units above the grid position returned by BoardHelper.
    pos                     += Vector3.up * 0.2f;

    _arrow.transform.position = pos;
  }

  void Awake() {
    _instance = this;
  }

  void Start() {
    arrows = new GameObject[4];
    for (int i = 0; i < 4; ++i) {
      arrows[i] = (GameObject)Instantiate(attackArrowObject);
      // The 90 degree X tilt lays each arrow flat, then it turns by 0, 90, 180 or 270 degrees
      // around Y to match indices 0 to 3.
      arrows[i].transform.rotation = Quaternion.Euler(90, i * 90, 0);
    }
  }

  void OnDisable() {
    for (int i=0; i < arrows.Length; ++i) {
      if (arrows[i] != null) {
        // Parks each arrow at (-1000, -1000, -1000) instead of deactivating it.
        arrows[i].transform.position = Vector3.one * -1000;
      }
    }
  }
} // end of BoardAttackArrow class
