/*
 * A group of conditions combined by an operator, with the element indices to jump to when the
 * total holds or fails.
 */
using System.Collections.Generic;

public interface IDialogueConditions
{
	int NextElementIfTrue { get; set; }
	int NextElementIfFalse { get; set; }
	
	DialogueConditionsOperator CheckType { get; set; }

	List<DialogueCondition> Elements { get; set; }

	int getTotalConditionsOutcome();	
}
