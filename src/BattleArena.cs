/*
 * Holds the serialized battle scene references (camera, arena centre, world map and arena root
 * objects) and a list of battle terrains. On Awake it registers its camera with CameraManager as
 * the battle camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleArena : MonoBehaviour {
  [SerializeField]
  private Camera                  battleCamera;
  [SerializeField]
  private GameObject              arenaCenter;
  [SerializeField]
  private GameObject              worldMapObject;
  [SerializeField]
  private GameObject              battleArenaObject;
  [SerializeField]
  private List<BattleTerrain>     arenas;

  public GameObject WorldMapObject
    { get { return worldMapObject; } }

  public GameObject BattleArenaObject
    { get { return battleArenaObject; } }

  public Transform BattleArenaCenter
    { get { return arenaCenter.transform; } }


  /// <summary>
  /// The index wraps with modulo over the arena list, so with 3 arenas index 4 returns arenas[1];
  /// getArena below wraps the same way.
  /// </summary>
  public GameObject getArenaObject(int _index) {
    return arenas[_index % arenas.Count].gameObject;
  }

  public BattleTerrain getArena(int _index) {
    return arenas[_index % arenas.Count];
  }


  void Awake() {
    CameraManager.Instance.BattleCamera = battleCamera;
  }
} // end of BattleArena class
