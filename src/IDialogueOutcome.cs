/*
 * A named dialogue outcome that applies its effect when processed.
 */
using UnityEngine;

public interface IDialogueOutcome 
{
	void processOutcome();
	
	string GetName();
}
