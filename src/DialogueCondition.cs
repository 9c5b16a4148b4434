/*
 * Base condition asset whose default outcome is false and whose label is "Condition". Subclasses
 * override both, and the owning element is injected through setOwner.
 */
using UnityEngine;

[System.Serializable]
public class DialogueCondition : ScriptableObject, IDialogueCondition, IDialogueSubelement {

    protected DialogueElement owner;

	public virtual bool getConditionOutcome(){
		return false;
	}

    public virtual string GetName()
    {
        return "Condition";
    }

    public void setOwner(DialogueElement _owner){
		owner = _owner;
	}

}
