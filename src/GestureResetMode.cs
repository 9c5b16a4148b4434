/// <summary>
/// When a gesture resets: default timing, the next frame, or the end of the touch sequence.
/// </summary>
public enum GestureResetMode {
    Default,
    NextFrame,
    EndOfTouchSequence
}
