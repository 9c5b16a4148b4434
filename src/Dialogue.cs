/*
 * Runs a dialogue as a graph of indexed elements stored in one serialized list. begin loads the
 * list and enters element 0, and callers then advance with nextElement or makeChoice. Each move
 * looks up the next element by its Index, not its list position. checkDialogType resolves
 * condition and outcome elements at once, so control rests only on CONTINUE, CHOICE and END
 * elements. The component's enabled flag marks a running dialogue, and end() clears it while
 * setting the ended flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialogue : MonoBehaviour, IDialogue {

    #region Properties
    public DialogueGraph Graph {
        get { return graph; }
    }

    public string DialogueFileName {
        get { return dialogueFileName; }
    }

    public List<DialogueElement> DialogueElements {
        get { return dialogueElements; }
        set { dialogueElements = value; }
    }

    public DialogueCharacters Characters{
        get{return characters;}
        set{characters = value;}

    }

    public bool HasCustomBackground {
        get { return null != customBackground; }
    }

    public Texture2D CustomBackground {
        get{return customBackground;}
        set{customBackground = value;}
    }

    public DialogueElement CurrentElement {
        get{return currentElement;}
    }
    #endregion

    #region Attributes
    [SerializeField]
	private string dialogueFileName = string.Empty;

    [SerializeField]
    private Texture2D customBackground;

    [SerializeField]
	private DialogueCharacters characters = new DialogueCharacters();

    private DialogueElement currentElement;

	private int currentIndex;

	[SerializeField]
    private List<DialogueElement> dialogueElements = new List<DialogueElement>();
    [SerializeField]
    private DialogueGraph graph = new DialogueGraph();
    private bool ended;
    #endregion

    #region Delegates
    public delegate void DialogueEndHandler();
    public event DialogueEndHandler DialogueEnd;
    /// <summary>
    /// Invokes the subscribers and then drops them all, so each subscription is notified at most
    /// once; a second call with no new subscribers does nothing.
    /// </summary>
    public void notifyDialogueEnd(){
		if(DialogueEnd != null){
			DialogueEnd();
			DialogueEnd = null;
		}
	}
    #endregion

    #region PublicMethods

    public void SetDialogueFileName(string _filename)
    {
        dialogueFileName = _filename;
    }

    /// <summary>
    /// Attaches every element to this dialogue and gives each element still at -1 the lowest free
    /// index, in list order. For example, with indexes 0 and 2 taken, two new elements get 1 and
    /// then 3.
    /// </summary>
    public void UpdateElements(){
        for (int i = 0; i < dialogueElements.Count; i++)
        {
            dialogueElements[i].setOwner(this);
            if (dialogueElements[i].Index == -1)
            {
                dialogueElements[i].SetIndex(GetNextIndex());
            }
        }
    }

	/// <summary>
	/// Linear search by Index rather than list position; returns null when no element carries that
	/// index.
	/// </summary>
	public DialogueElement GetElementFromIndex(int index){
		for(int i=0; i<dialogueElements.Count; i++){
			if(dialogueElements[i].Index == index){
				return dialogueElements[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the smallest index in 0..999 that no element uses, or -1 when all 1000 are taken;
	/// for example, indexes {0,1,3} give 2.
	/// </summary>
	public int GetNextIndex(){
		for(int i = 0; i < 1000; i++){
			bool found = false;
			for(int j = 0; j < dialogueElements.Count; j++){
				if(i == dialogueElements[j].Index){
					found = true;
					break;
				}
			}
			if(!found){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Asks each element to reset to 0 any link that points at the deleted index or past the
	/// element count.
	/// </summary>
	public void UpdateElementIndexes(int itemDeleted){
		foreach(DialogueElement element in dialogueElements){
			element.UpdateIncorrectIndex(itemDeleted);
		}
	}
    /// <summary>
    /// Starts at the element whose Index is 0, not the first list entry. When the list is empty,
    /// currentElement keeps its previous value.
    /// </summary>
    public void LoadDialogue()
    {
        UpdateElements();

        currentIndex = 0;
        if (dialogueElements.Count > 0)
        {
            currentElement = GetElementFromIndex(currentIndex);
        }
    }

    #endregion

    #region PrivateMethods
    /// <summary>
    /// The conditions pick the true or false link, and the chosen element is dispatched again, so
    /// chained conditions and outcomes resolve in one call.
    /// </summary>
    private void checkCondition(){
		if(currentElement.Conditions != null){
			int index = currentElement.Conditions.getTotalConditionsOutcome();
			currentIndex = index;
			currentElement = GetElementFromIndex(currentIndex);
			checkDialogType();
		}else{
			Debug.LogWarning("Condition does not exists at [" + currentIndex + "]");
		}
	}
	
	/// <summary>
	/// CONTINUE and CHOICE elements get no action here, so the dialogue waits on them for input.
	/// </summary>
	private void checkDialogType(){
		if(currentElement.ElementType == DialogueElementType.END){
			end();
		}else if(currentElement.ElementType == DialogueElementType.CONDITION){
			checkCondition();
		}else if(currentElement.ElementType == DialogueElementType.OUTCOME){
			currentElement.Outcomes.processAllOutcomes();
			nextElement();
		}
	}
	#endregion

	#region MonoBehaviour
	/// <summary>
	/// The elements are loaded first; enabling the component is what later lets nextElement run.
	/// </summary>
	public void begin(){
        LoadDialogue();
		ended = false;
		this.enabled = true;
		Debug.Log("Dialogue begin");
	}
	
	public void end(){
		ended = true;
		this.enabled = false;
		Debug.Log("Dialogue end");
	}
	
	public bool hasEnded(){
		return ended;
	}
	
	/// <summary>
	/// Ignored while the component is disabled, which is the case after end() or before begin().
	/// </summary>
	public void nextElement(){

		if(!this.enabled) return;

		currentIndex = currentElement.NextElement;
		currentElement = GetElementFromIndex(currentIndex);
		checkDialogType();
	}


	/// <summary>
	/// Out-of-range choice numbers are ignored. The chosen link is then followed like a normal
	/// advance, but without the enabled check.
	/// </summary>
	public void makeChoice(int _choiceIndex){
		if(_choiceIndex < 0 || _choiceIndex >= currentElement.Choices.Count) return;

		currentIndex = currentElement.Choices[_choiceIndex].NextElement;
		currentElement = GetElementFromIndex(currentIndex);
        checkDialogType();
	}

	public string getCurrentText(){
		return currentElement.DialogueName;
	}

	/// <summary>
	/// Each choice's text is fetched from LanguageManager under the key
	/// fileName_elementName_choiceIndex, for example "intro_q1_0". Non-choice elements give an
	/// empty array.
	/// </summary>
	public string[] getCurrentChoices(){
		List<string> returnList = new List<string>();
		if(currentElement != null && currentElement.ElementType == DialogueElementType.CHOICE){
			for(int i=0; i<currentElement.Choices.Count; i++){
				returnList.Add(LanguageManager.Instance.getValue(dialogueFileName + "_" + currentElement.DialogueName + "_" + currentElement.Choices[i].ChoiceIndex));
			}
		}
		return returnList.ToArray();
	}

	/// <summary>
	/// An out-of-range OwnerCharacter gives the placeholder text "Name not set".
	/// </summary>
	public string getCurrentCharacter(){
		return characters.getCharacterName(currentElement.OwnerCharacter);
	}
	#endregion
}
