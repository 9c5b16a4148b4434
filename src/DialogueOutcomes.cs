/*
 * Holds a serialized list of outcomes, runs them in list order and hands each one its owning
 * dialogue element.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueOutcomes : IDialogueSubelement {

	#region Properties
	public List<DialogueOutcome> Elements{
		get{return outcomes;}
		set{outcomes = value;}
	}
    #endregion

    [SerializeField]
    private List<DialogueOutcome> outcomes = new List<DialogueOutcome>();


	#region PublicMethods
	public void processAllOutcomes(){
		// Outcomes run in list order.
		for(int i=0; i<outcomes.Count; i++)
		{
			outcomes[i].processOutcome();
		}
	}
	/// <summary>
	/// Null entries are dropped while the owner is passed on; i steps back so the entry shifted
	/// into the freed slot is checked too.
	/// </summary>
	public void setOwner(DialogueElement _owner){
		for(int i = 0; i < outcomes.Count; i++){
			if(null == outcomes[i]){
				outcomes.RemoveAt(i);
				i--;
			}else{
				outcomes[i].setOwner(_owner);
			}
		}
	}
    #endregion
}
