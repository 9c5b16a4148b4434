/*
 * Editor node for one dialogue element. Only its rectangle is serialized; selection, the draw flag
 * and the owner reference are runtime state.
 */
using UnityEngine;

[System.Serializable]
public class DialogueGraphNode {

    #region Attributes
    [SerializeField]
    private Rect area;
    private bool selected;

    private DialogueElement owner;
    #endregion

    private bool drawInEditor = true;

    public bool IsSelected()
    {
        return selected;
    }

    public void Select()
    {
        selected = true;
    }

    public void Deselect()
    {
        selected = false;
    }

    #region Properties
    public Rect Area {
        get { return area; }
        set { area = value; }
    }

    public DialogueElement Owner {
        get { return owner; }
    }

    public bool DrawInEditor {
        get { return drawInEditor; }
        set { drawInEditor = value; }
    }
    #endregion

    /// <summary>
    /// Called from DialogueElement.setOwner, which restores the back reference after loading.
    /// </summary>
    public void SetOwner(DialogueElement _element)
    {
        owner = _element;
    }
}
