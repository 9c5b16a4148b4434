/*
 * Holds a cinematic-mode flag and raises OnCinematicStateChanged with the new value only when
 * SetCinematicMode actually changes the flag. Calls that repeat the current value raise nothing.
 */
using System;

public class CinematicModeController
{
    private bool isInCinematicMode;
    public bool IsInCinematicMode { get { return isInCinematicMode; } }

    public Action<bool> OnCinematicStateChanged;

    private void NotifyCinematicStateChanged(bool newlySetState)
    {
        if (OnCinematicStateChanged != null)
        {
            OnCinematicStateChanged(newlySetState);
        }
    }

    public void SetCinematicMode(bool active = true)
    {
        if (isInCinematicMode != active)
        {
            isInCinematicMode = active;
            NotifyCinematicStateChanged(isInCinematicMode);
        }
    }
}
