/// <summary>
/// Hover transitions of a finger: none, entering or leaving.
/// </summary>
public enum FingerHoverPhase
{
	None,
	Enter,
	Exit
}
