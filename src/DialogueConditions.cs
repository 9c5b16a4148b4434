/*
 * Combines a list of conditions into one branch decision. getTotalConditionsOutcome evaluates them
 * with the chosen operator and returns the Index of the element to go to next.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueConditions : IDialogueConditions, IDialogueSubelement {

	[SerializeField]
	protected int nextElementIfTrue;
	[SerializeField]
	protected int nextElementIfFalse;
	
	[SerializeField]
	protected DialogueConditionsOperator checkType;
	
	#region Properties
	public List<DialogueCondition> Elements{
		get{return conditions;}
		set{conditions = value;}
	}
	public int NextElementIfTrue{
		get{return nextElementIfTrue;}
		set{nextElementIfTrue = value;}
	}
	public int NextElementIfFalse{
		get{return nextElementIfFalse;}
		set{nextElementIfFalse = value;}
	}
	public DialogueConditionsOperator CheckType{
		get{return checkType;}
		set{checkType = value;}
	}
    #endregion

    [SerializeField]
    private List<DialogueCondition> conditions = new List<DialogueCondition>();


	#region PublicMethods
	/// <summary>
	/// ALL_VALID stops at the first false and AT_LEAST_ONE at the first true, so later conditions
	/// are not evaluated. With an empty list, ALL_VALID gives the true link and AT_LEAST_ONE the
	/// false link. Any other operator gives the false link.
	/// </summary>
	public int getTotalConditionsOutcome(){
		int returnInt = nextElementIfFalse;
		
		switch(checkType)
		{
		case DialogueConditionsOperator.ALL_VALID:
			for(int i=0; i<conditions.Count; i++)
			{
				if(!conditions[i].getConditionOutcome())
				{
					return nextElementIfFalse;
				}
			}
			returnInt = nextElementIfTrue;
			break;
		case DialogueConditionsOperator.AT_LEAST_ONE:
			for(int i=0; i<conditions.Count; i++)
			{
				if(conditions[i].getConditionOutcome())
				{
					return nextElementIfTrue;
				}
			}
			returnInt = nextElementIfFalse;
			break;
        default:
            break;
		}
		return returnInt;
	}
	/// <summary>
	/// Also removes null entries, stepping i back after each removal so the entry that shifts into
	/// that slot is not skipped.
	/// </summary>
	public void setOwner(DialogueElement _owner){
		for(int i = 0; i < conditions.Count; i++){
			if(null == conditions[i]){
				conditions.RemoveAt(i);
				i--;
			}else{
				conditions[i].setOwner(_owner);
			}
		}
	}
    #endregion
}
