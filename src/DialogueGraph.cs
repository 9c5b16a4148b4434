/*
 * Editor-side view of a dialogue's graph: a serialized scroll offset and a node list derived from
 * the owning Dialogue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DialogueGraph {

    #region Properties
    public Vector2 PositionOffset {
        get { return positionOffset; }
        set { positionOffset = value; }
    }

    /// <summary>
    /// Builds a new list on every read, taking each element's GraphNode in list order; SetOwner
    /// must have been called first.
    /// </summary>
    public List<DialogueGraphNode> Nodes {
        get
        {
            List<DialogueGraphNode> nodes = new List<DialogueGraphNode>();
            if (nodes.Count != owner.DialogueElements.Count)
            {
                nodes.Clear();
                foreach (DialogueElement element in owner.DialogueElements)
                {
                    nodes.Add(element.GraphNode);
                }
            }
            return nodes;
        }
    }
    #endregion

    #region Attributes
    [SerializeField]
    private Vector2 positionOffset;
    private Dialogue owner;
    #endregion

    public void SetOwner(Dialogue _owner)
    {
        owner = _owner;
    }
}
