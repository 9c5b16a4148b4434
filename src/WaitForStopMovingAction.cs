/*
 * Becomes ready once the owner has stopped moving, and removes itself from the queue if the owner
 * is null or has no HP left.
 */
using UnityEngine;

public class WaitForStopMovingAction : QueuedAction {
  private bool    startedMoving;

  public WaitForStopMovingAction(BoardEntity _owner) : base(_owner) {
  }

  public override bool isOwnerReady() {
    if (owner == null || owner.Properties.HP <= 0) {
      ActionsQueuer.Instance.removeAction(this);
      return false;
    }
    // The first poll that sees movement only records it, so an owner that never moves is ready at
    // once.
    if (!startedMoving && owner.IsMoving()) {
      startedMoving = true;
      return false;
    }
    return !owner.IsMoving();
  }

  public override string ToString() {
    return string.Format("[{0}] {1}", "WaitForStopMovingAction", owner);
  }
}
