/// <summary>
/// How a set of dialogue conditions combine: all must hold, or at least one.
/// </summary>
public enum DialogueConditionsOperator : int
{
	ALL_VALID = 0,
	AT_LEAST_ONE = 1
}
