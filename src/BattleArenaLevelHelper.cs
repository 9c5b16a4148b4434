/*
 * Exposes the most recently awakened instance through a static accessor, so other code can reach
 * its BattleArena reference.
 */
using UnityEngine;


public class BattleArenaLevelHelper : MonoBehaviour {
    public static BattleArenaLevelHelper Instance
      { get { return _instance; } }

    public BattleArena Arena;

    private static BattleArenaLevelHelper _instance;

    void Awake() {
      _instance = this;
    }
} // end of BattleArenaLevelHelper class
