/// <summary>
/// Phases of a finger's motion: none, started, updated while moving, and ended.
/// </summary>
public enum FingerMotionPhase
{
    None,
    Started,
    Updated,
    Ended
}
