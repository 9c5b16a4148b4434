/*
 * Base dialogue outcome: processOutcome does nothing here, and setOwner keeps the holding element
 * for subclasses.
 */
using UnityEngine;

[System.Serializable]
public class DialogueOutcome : ScriptableObject, IDialogueOutcome, IDialogueSubelement {

    protected DialogueElement owner;

	public virtual void processOutcome(){
	}

    public virtual string GetName()
    {
        return "Outcome";
    }

    public void setOwner(DialogueElement _owner){
		owner = _owner;
	}

}
