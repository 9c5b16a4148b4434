/*
 * One node of a dialogue: its text key, speaking character, element type and outgoing links, plus
 * its editor graph node. CONTINUE and OUTCOME elements follow nextElement, and a CHOICE element
 * follows each choice's link. A CONDITION element follows the true or false link of its
 * conditions. Links hold element Index values, and 0 serves as the fallback target. Owner
 * references are not serialized; setOwner rebuilds them and passes them down to the graph node,
 * conditions and outcomes.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueElement {
    [SerializeField]
    private string dialogueName;

    #region Properties

    public DialogueGraphNode GraphNode {
        get { return graphNode; }
    }
    
    public Dialogue Owner{
        get{return owner;}
    }

    public int Index {
        get { return index; }
    }

    public bool FileNameSet {
        get { return nameSet; }
        set { nameSet = value; }
    }

    public string DialogueName{
        get { return dialogueName; }
        set { dialogueName = value; }
    }

    public int OwnerCharacter {
        get { return ownerCharacter; }
        set { ownerCharacter = value; }
    }

    public int NextElement {
        get { return nextElement; }
        set { nextElement = value; }
    }

    public DialogueElementType ElementType {
        get { return elementType; }
        set { elementType = value; }
    }

    public List<DialogueChoice> Choices {
        get { return choices; }
        set { choices = value; }
    }

    public DialogueConditions Conditions {
        get { return conditions; }
        set { conditions = value; }
    }

    public DialogueOutcomes Outcomes {
        get { return outcomes; }
        set { outcomes = value; }
    }
    #endregion
    #region Attributes
    [SerializeField]
	private int ownerCharacter;
	[SerializeField]
	private int nextElement;

    [SerializeField]
	private DialogueElementType elementType;

	protected Dialogue owner;
    [SerializeField]
	private bool nameSet;

    [SerializeField]
	private List<DialogueChoice> choices = new List<DialogueChoice>();
    [SerializeField]
	private DialogueConditions conditions = new DialogueConditions();
    [SerializeField]
	private DialogueOutcomes outcomes = new DialogueOutcomes();
    [SerializeField]
    private DialogueGraphNode graphNode = new DialogueGraphNode();
    /// <summary>
    /// -1 means not yet numbered; Dialogue.UpdateElements replaces it with a free index.
    /// </summary>
    [SerializeField]
    private int index = -1;
    #endregion

    #region Constructors
    public DialogueElement(){
		this.dialogueName = string.Empty;
		this.ownerCharacter = 0;
		this.nextElement = 0;
	}
    #endregion
    #region PublicMethods

    /// <summary>
    /// Picks the smallest ChoiceIndex no existing choice uses, so numbers freed by deleting a
    /// choice are reused. For example, with 0 and 2 present, the new choice gets 1.
    /// </summary>
    public void AddChoice()
    {
        int choiceIndex = 0;
        while(true){
            bool found = false;
            for (int i = 0; i < choices.Count; i++)
            {
                if (choices[i].ChoiceIndex == choiceIndex)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                break;
            }
            choiceIndex++;
        }
        DialogueChoice newChoice = new DialogueChoice();
        newChoice.ChoiceIndex = choiceIndex;
        choices.Add(newChoice);
    }

    public void SetIndex(int _index)
    {
        index = _index;
    }

    public void setOwner(Dialogue _owner){
		owner = _owner;
        graphNode.SetOwner(this);
        setElementsOwner();
    }
	
	/// <summary>
	/// Falls back to the raw key when no LanguageManager instance exists.
	/// </summary>
	public string GetText(){
		if(LanguageManager.Instance != null){
			return LanguageManager.Instance.getValue(dialogueName);
		}
		return dialogueName;
	}

	public string GetOwnerCharacterName(){
		return owner.Characters.getCharacterName(ownerCharacter);
	}

	/// <summary>
	/// Resets each link to 0 when it equals the given index or is not below the element count. For
	/// example, with 5 elements, a link to 5 becomes 0.
	/// </summary>
	public void UpdateIncorrectIndex(int index){
		if(nextElement >= owner.DialogueElements.Count || nextElement == index){
			nextElement = 0;
		}
		
		if(conditions.NextElementIfFalse >= owner.DialogueElements.Count || conditions.NextElementIfFalse == index){
			conditions.NextElementIfFalse = 0;
		}
		if(conditions.NextElementIfTrue >= owner.DialogueElements.Count || conditions.NextElementIfTrue == index){
			conditions.NextElementIfTrue = 0;
		}
		
		for(int i=0; i<choices.Count; i++){
			if(choices[i].NextElement >= owner.DialogueElements.Count || choices[i].NextElement == index){
				choices[i].NextElement = 0;
			}
		}
	}

	/// <summary>
	/// Writes the link into the field the element type uses. For CHOICE, choiceIndex selects the
	/// entry and out-of-range values are ignored. For CONDITION, 0 sets the true link and any other
	/// value, including the default -1, sets the false link. END ignores the call.
	/// </summary>
	public void SetNextElement(int index, int choiceIndex = -1){
		switch(elementType){
		case DialogueElementType.CHOICE:
			if(choiceIndex >= 0 && choices.Count > 0 && choices.Count > choiceIndex){
				choices[choiceIndex].NextElement = index;
			}
			break;
		case DialogueElementType.END:
			break;
		case DialogueElementType.OUTCOME:
			nextElement = index;
			break;
		case DialogueElementType.CONDITION:
			if(choiceIndex == 0){
				conditions.NextElementIfTrue = index;
			}else{
				conditions.NextElementIfFalse = index;
			}
			break;
		case DialogueElementType.CONTINUE:
			nextElement = index;
			break;
		}
	}
		
    #endregion

    #region PrivateMethods
    private void setElementsOwner(){
        conditions.setOwner(this);
        outcomes.setOwner(this);
    }
    #endregion
}
