/// <summary>
/// Kinds of dialogue element: continue, choice, condition check, outcome, or end.
/// </summary>
public enum DialogueElementType : int
{
	CONTINUE = 0,
	CHOICE = 1,
	CONDITION = 2,
	OUTCOME = 3,
	END = 4
}
