/// <summary>
/// Recognition states of a gesture; Recognized is an alias for Ended's value, so the two compare
/// equal.
/// </summary>
public enum GestureRecognitionState	{
	Ready,
	Started,
	InProgress,
	Failed,
	Ended,
	Recognized = Ended	
}
