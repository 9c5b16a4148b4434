/*
 * Base for queued actions: stores the owning entity and a real-time creation stamp, and by default
 * treats the owner as ready once its animation is idle.
 */
using UnityEngine;

public abstract class QueuedAction  : IQueuedAction {
  protected   BoardEntity owner;
  private     float       startTime;

  public QueuedAction(BoardEntity _owner) {
    owner       = _owner;
    startTime   = Time.realtimeSinceStartup;
  }

  public BoardEntity Owner        { get { return owner; } }
  public float StartTime          { get { return startTime; } }

  public virtual void performAction() {
    // do nothing
  }

  public virtual bool isOwnerReady() {
    // With a null owner, the action removes itself from ActionsQueuer and reports not ready.
    if (owner == null) {
      ActionsQueuer.Instance.removeAction(this);
      return false;
    }
    return owner.AnimationController.isInIdle();
  }
}
