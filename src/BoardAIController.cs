/*
 * Runs an AI turn for one board entity through a chain of event callbacks. entityTakeAction stores
 * the entity and asks InfluenceMaps to refresh; that event starts the AIStrategic refresh
 * coroutine, and its own event runs performAction. initialize, called from OnEnable, adds the
 * components and wires the events, and flushData destroys them again. setWalkNodes must run before
 * getPenaltyMap, which reads the walk grid it builds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardAIController : MonoBehaviour {
  private AITactics     aiTactics;
  private AIStrategic   aiStrategic;
  private InfluenceMaps influenceMap;
  private bool          aiInitialized = false;
  private bool[,]       currentWalkMap;
  private int           width;
  private int           height;
  private BoardEntity   currentEntity;


  /// <summary>
  /// Writes into the influence map's own PenaltyMap array and returns that same array, giving 1000
  /// to every cell that is not marked walkable.
  /// </summary>
  public float[,] getPenaltyMap() {
    for (int y = 0; y < height; ++y) {
      for (int x = 0; x < width; ++x) {
        if (!currentWalkMap[x,y]) {
          influenceMap.PenaltyMap[x, y] = 1000;
        }
      }
    }

    return influenceMap.PenaltyMap;
  }

  public void setWalkNodes(List<BoardNode> _walkNodes) {
    width = (ushort)BattleSettings.Instance.size.x;
    height  = (ushort)BattleSettings.Instance.size.y;

    // The grid is rebuilt from the battle size on each call, so every node's X and Y must fall
    // inside that size or the indexing throws.
    currentWalkMap  = new bool[width, height];
    for (int y = 0; y < height; ++y) {
      for (int x = 0; x < width; ++x) {
        currentWalkMap[x, y]  = false;
      }
    }
    
    for (int i = 0; i < _walkNodes.Count; ++i) {
      currentWalkMap[_walkNodes[i].X, _walkNodes[i].Y] = true;
    }   
  }

  public void flushData() {
    Destroy(aiTactics);
    aiTactics = null;

    Destroy(influenceMap);
    influenceMap = null;

    aiStrategic    = null;

    aiInitialized = false;
  }

  public void initialize() {
    aiTactics = gameObject.AddComponent<AITactics>();
    influenceMap = gameObject.AddComponent<InfluenceMaps>();
    aiStrategic     = new AIStrategic();

    influenceMap.OnDataRefreshed += refreshingMapsEnded;
    aiStrategic.OnDataRefreshed += performAction;
  }

	public void entityTakeAction(BoardEntity _current) {
    currentEntity = _current;
    influenceMap.refreshMaps();
	}

  private void refreshingMapsEnded() {
    StartCoroutine(aiStrategic.refreshData());
  }

  void performAction() {
    if (currentEntity.isEnemyUnitMage()) {
      currentEntity.AiGoal.performMageAction();
    } else {
      StartCoroutine(aiTactics.performBestActionForEntity(currentEntity));
    }
  }

  void OnEnable() {
    initialize();
  }
}
