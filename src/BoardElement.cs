/*
 * Places a board obstacle prefab on the grid and marks the cells it covers as INACCESSIBLE in
 * BoardField.
 */
using UnityEngine;

[System.Serializable]
public class BoardElement : MonoBehaviour {
  [SerializeField]
  private Vector2   size;

  public Vector2 Size
      { get { return size; } }

  public void PlaceElement(Vector2 _position, Vector2 _size, ElementRotation _rotation) {

    // Shifts the origin from the first cell to the middle of the footprint, so a 3 by 1 element
    // moves one cell along x and none along z.
    Vector3 positionOffset  = new Vector3(BoardHelper.CellSize.x * (_size.x - 1) / 2, 0, BoardHelper.CellSize.z * (_size.y - 1) / 2);
    transform.localRotation = Quaternion.Euler(transform.localRotation.x, (int)_rotation * 90, transform.localRotation.z);
    transform.position = BoardHelper.GridToWorldPosition(new Vector2(_position.x, _position.y)) + positionOffset;
    
    BoardField.Instance.SetNodes(_position, _size, BoardNodeState.INACCESSIBLE, false);
  }

  public enum ElementRotation {
    NONE  = 0,
    R90   = 1
  }
}
