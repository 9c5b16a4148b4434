/*
 * Serialized branch of a choice element: the index of the element it leads to, plus the choice's
 * own number, which goes into its text key.
 */
using UnityEngine;

[System.Serializable]
public class DialogueChoice {

    #region Properties
    public int NextElement {
        get { return nextElement; }
        set { nextElement = value; }
    }

    public int ChoiceIndex {
        get { return choiceIndex; }
        set { choiceIndex = value; }
    }
    #endregion

    #region Attributes
    [SerializeField]
	private int nextElement;

    [SerializeField]
    private int choiceIndex;
    #endregion

    #region Constructors
    /// <summary>
    /// ChoiceIndex -1 marks a choice not yet numbered; DialogueElement.AddChoice assigns a real
    /// number.
    /// </summary>
    public DialogueChoice(){
		this.nextElement = 0;
        this.choiceIndex = -1;
    }
    #endregion
}
