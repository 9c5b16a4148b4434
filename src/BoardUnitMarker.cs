/*
 * Holds a serialized marker object and stores the last awakened instance in a static field.
 */
using UnityEngine;

public class BoardUnitMarker : MonoBehaviour {
  private static BoardUnitMarker _instance = null;

  [SerializeField]
  private GameObject    marker;

  public static void MarkEntity(Transform _entity) {
  }

  public static void RemoveMark() {
  }

  void Awake() {
    _instance = this;
  }
}
