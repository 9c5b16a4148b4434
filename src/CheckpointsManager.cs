/*
 * Remembers the latest checkpoint and reactivates the previous one whenever a new one is set, so
 * only the current checkpoint stays unactivated.
 */
using UnityEngine;

public class CheckpointsManager
{
    private Checkpoint lastCheckpoint;
    public Checkpoint LastCheckpoint { get { return lastCheckpoint; } }

    public void setCurrentCheckpoint(Checkpoint _newCheckpoint)
    {
        restoreLastCheckpoint();
        lastCheckpoint = _newCheckpoint;
    }

    private void restoreLastCheckpoint()
    {
        if (lastCheckpoint != null)
        {
            lastCheckpoint.activate();
        }
    }
}
