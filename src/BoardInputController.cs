/*
 * Turns the first touch into board actions by raycasting from the main camera. processSelection
 * selects a unit or a board tile, depending on what BattleFSM requires. processSelectionInfo shows
 * a unit's description and, for enemy units, their walkable area. After a successful unit
 * selection, further selection input is ignored until one second of frame time has built up in
 * Update.
 */
using UnityEngine;
using UnityExtentions;

public class BoardInputController : MonoBehaviour {
  private static BoardInputController _instance;
  public static BoardInputController Instance
    { get { return _instance; } }

  /// <summary>
  /// Layer masks for layer 9 (board tiles) and layer 10 (units), used by the raycasts.
  /// </summary>
  private const int               BOARD_LAYER_BITMASK = 1 << 9;
  private const int               UNIT_LAYER_BITMASK  = 1 << 10;

  private RaycastHit              rayHitInfo;
  /// <summary>
  /// Starts at zero, so selection input is also ignored during the first second.
  /// </summary>
  private float                   inputDelay;
  private float                   inputDelayTime = 1.0f;
  private bool                    blockSelectingBoardTile = false;

  public void processSelection() {
    if (Input.touches.Length > 0) {
      processInput(new Vector3(Input.touches [0].position.x, Input.touches [0].position.y, 0));
    }
  }

  public void processSelectionInfo() {
    if (Input.touches.Length > 0) {
      processInputInfo(new Vector3(Input.touches [0].position.x, Input.touches [0].position.y, 0));
    }
  }

  public void StartBlockSelectingBoardTile() {
    blockSelectingBoardTile = true;
  }

  public void StopBlockSelectingBoardTile() {
    blockSelectingBoardTile = false;
  }

  private void processInput(Vector3 _touchPoint) {
    if (GameMaster.Instance.IsPaused || inputDelay < inputDelayTime) {
      return;
    }

    // Read before the unit attempt and checked again after it, so a tile is selected only when
    // field selection is required both before and after.
    bool fieldSelectionRequested  = BattleMaster.Instance.BattleFSM.isFieldSelectionRequired();
    
    if (BattleMaster.Instance.BattleFSM.isUnitSelectionRequired()) {
      if (trySelectingUnit(_touchPoint)) {
        inputDelay = 0;
        return;
      }
    }

    if (fieldSelectionRequested && BattleMaster.Instance.BattleFSM.isFieldSelectionRequired()) {
      if (!blockSelectingBoardTile) {
        trySelectingBoardTile(_touchPoint);
      }
    }
  }

  private void processInputInfo(Vector3 _touchPoint) {
    // Also hits layer 0 through the bit value 1, and looks the entity up on the hit collider's
    // parent, so colliders without a parent are ignored.
    if (Physics.Raycast(CameraManager.Instance.MainCamera.ScreenPointToRay(_touchPoint), out rayHitInfo, 100, UNIT_LAYER_BITMASK | 1)) {
      if (rayHitInfo.collider.transform.parent == null) {
        return;
      }
      BoardEntity   entity  = rayHitInfo.collider.transform.parent.gameObject.GetComponent<BoardEntity>();
      bool hasEntity = (entity != null);
      bool isMageInfo = true;
      if (hasEntity) {
        isMageInfo = this.Not(entity is Mage);
      }

      if (hasEntity && isMageInfo) {
        showInfoAboutEntityOnInfoBar(entity);
        if (BattleMaster.Instance.BattleFSM.isEnemyUnit(entity)) {
          BattleMaster.Instance.BattleFSM.showWalkableArea(entity);
        }
      }
    }
  }

  /// <summary>
  /// Returns true only when a BoardEntity was found and passed to BattleFSM.selectUnit, and that
  /// result is what resets the input delay.
  /// </summary>
  private bool trySelectingUnit(Vector3 _screenPoint) {
    if (Physics.Raycast(CameraManager.Instance.MainCamera.ScreenPointToRay(_screenPoint), out rayHitInfo, 100, UNIT_LAYER_BITMASK)) {
      if (rayHitInfo.collider.transform.parent == null) {
        return false;
      }
      BoardEntity   entity  = rayHitInfo.collider.transform.parent.gameObject.GetComponent<BoardEntity>();
      if (entity != null) {
        BattleMaster.Instance.BattleFSM.selectUnit(entity);
        return true;
      }
      return false;
    }
    return false;
  }
  private void trySelectingBoardTile(Vector3 _screenPoint) {
    if (Physics.Raycast(CameraManager.Instance.MainCamera.ScreenPointToRay(_screenPoint), out rayHitInfo, 100, BOARD_LAYER_BITMASK)) {
      BattleMaster.Instance.BattleFSM.selectPosition(rayHitInfo.point);
    }
  }

  private void showInfoAboutEntityOnInfoBar(BoardEntity _entity) {
    string   unitInfo  = _entity.GetEntityDescription();
    GameGUIController.Instance.BattleGUI.setMessage(unitInfo);
  }

  void Awake() {
    _instance = this;
  }

  void Update() {
    inputDelay += Time.deltaTime;
  }
}
