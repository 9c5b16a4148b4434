/// <summary>
/// A named dialogue condition that evaluates to true or false.
/// </summary>
public interface IDialogueCondition
{
	bool getConditionOutcome();
	
	string GetName();
}
